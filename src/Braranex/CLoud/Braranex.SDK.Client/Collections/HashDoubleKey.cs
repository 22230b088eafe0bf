/*
 * Builds a key from two values of one type whose identity is a single int hash. Both values are
 * turned into strings, each has any KEY_SEP inside it doubled, and the two are joined with
 * KEY_SEP. The joined string is hashed once, in the constructor, with GetMurmur2IntHashCode.
 */
using System;

namespace Braranex.SDK.Collections
{
    public class HashDoubleKey<KEY_TYPE> : IEquatable<HashDoubleKey<KEY_TYPE>>
    {
        
        private const string KEY_SEP = "§#\\!/#§";
        private int hash;

        private KEY_TYPE _KeyOne;
        private KEY_TYPE _KeyTwo;
        
        public KEY_TYPE KeyOne
        {
            get { return this._KeyOne; }
        }
        public KEY_TYPE KeyTwo
        {
            get { return this._KeyTwo; }
        }
        

        public HashDoubleKey(KEY_TYPE keyOne,KEY_TYPE keyTwo)
        {
            // For a value-type KEY_TYPE this check never fires.
            if (keyOne == null || keyTwo == null)
                throw new ArgumentException("A key parameter cannot be null");

            this._KeyOne = keyOne;
            this._KeyTwo = keyTwo;
            #region Hashage
            hash = (keyOne.ToString().Replace(KEY_SEP, KEY_SEP + KEY_SEP) + KEY_SEP + keyTwo.ToString().Replace(KEY_SEP, KEY_SEP + KEY_SEP)).GetMurmur2IntHashCode();
            #endregion
        }

        public bool Equals(HashDoubleKey<KEY_TYPE> other)
        {
            // Equality is hash equality only, so two different pairs whose hashes collide count as
            // equal. Equals(object) is not overridden.
            return this.GetHashCode() == other.GetHashCode();
        }

        public override int GetHashCode()
        {
            return hash;
        }
    }
}
