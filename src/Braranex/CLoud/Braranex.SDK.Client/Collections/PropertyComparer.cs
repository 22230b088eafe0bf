/*
 * Orders objects by a prioritised list of member names read through reflection.
 * PropertyCompareInfo pairs a name with a direction. Compare walks the list in order, reading each
 * name as a public property or, failing that, a public field on both objects. It returns the first
 * non-zero comparison, negated for descending keys. With an empty list every pair compares equal.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System;

namespace Braranex.SDK.Collections
{
    public class PropertyCompareInfo
    {
        
        private string _property;
        public string PropertyName
        {
            get { return this._property; }
        }
        public ListSortDirection Direction { get; set; }

        public PropertyCompareInfo(string property)
        {
            this._property = property;
            // The direction defaults to Descending when none is given.
            this.Direction = ListSortDirection.Descending;
        }
        public PropertyCompareInfo(string property,ListSortDirection direction)
        {
            this._property = property;
            this.Direction = direction;
        }
    }

    public class PropertyComparer<T> : IBindingComparer<T>, System.Collections.IComparer
    {
        
        /// <summary>
        /// Keeps the list passed in by reference without copying it, so edits made through
        /// Properties or the caller's own reference change later comparisons.
        /// </summary>
        protected IList<PropertyCompareInfo> _properties;

        public int MyProperty { get; set; }

        public PropertyComparer()
            : this((IList<PropertyCompareInfo>)null)
        {

        }

        public PropertyComparer(IList<PropertyCompareInfo> properties)
        {
            if (properties == null)
                properties = new List<PropertyCompareInfo>();

            this._properties = properties;
        }

        public int Compare(T x, T y)
        {
            // Both objects must have the same runtime type or ArgumentException is thrown; a null
            // argument fails at GetType with NullReferenceException.
            if (x.GetType() != y.GetType())
                throw new ArgumentException("Can't compare " + x.GetType() + " with " + y.GetType()); ;

            int result = 0;
            for(int i=0;i<this._properties.Count;i++)
            {
                var property = this._properties[i].PropertyName;
                var descending = this._properties[i].Direction == ListSortDirection.Descending;


                object lValue = null;
                object rValue = null;

                // The member lookup is repeated for each object and each key on every call. A name
                // that matches neither a property nor a field throws a plain Exception.
                PropertyInfo pInfo = x.GetType().GetProperty(property);
                FieldInfo fInfo;

                if (pInfo != null)
                    lValue = pInfo.GetValue(x, null);
                else
                {
                    fInfo = x.GetType().GetField(property);
                    if (fInfo != null)
                        lValue = fInfo.GetValue(x);
                    else
                        throw new Exception("Field or Property " + property + " not found in " + x.GetType().ToString());
                }

                pInfo = y.GetType().GetProperty(property);
                if (pInfo != null)
                    rValue = pInfo.GetValue(y, null);
                else
                {
                    fInfo = y.GetType().GetField(property);
                    if (fInfo != null)
                        rValue = fInfo.GetValue(y);
                    else
                        throw new Exception("Field or Property " + property + " not found in " + y.GetType().ToString());
                }

                //treat nulls as empty string; against a value that isn't a string a null comes first
                if ((lValue == null) != (rValue == null) && !((lValue ?? rValue) is string))
                    return (lValue == null ? -1 : 1) * ( descending ? -1 : 1 );
                // Reached when both values are null, which become empty strings and compare equal,
                // or when the non-null value is a string. Example: null against 5 returns -1 above
                // when ascending and 1 when descending.
                lValue = lValue ?? string.Empty;
                rValue = rValue ?? string.Empty;

                var lValue2 = lValue as IComparable;
                var rValue2 = rValue as IComparable;
                
                if( lValue2 == null )
                    throw new ArgumentException("Property '" + property + "' of type " + lValue.GetType() + " is not IComparable");
                
                if( rValue2 == null )
                    throw new ArgumentException("Property '" + property + "' of type " + rValue.GetType() + " is not IComparable");

                // Example: keys [Name ascending, Age descending], equal names, ages 30 and 20.
                // CompareTo gives 1, times -1 is -1, so the object with 30 sorts first.
                result = lValue2.CompareTo(rValue) * ( descending ? -1 : 1 );

                if( result != 0 )
                    return result;

            }


            // Returns 0 when all keys are equal or there are no keys.
            return result;
        }

        public bool Equals(T xVal, T yVal)
        {
            // Equality and hashing ignore the configured keys and defer to the objects' own Equals
            // and GetHashCode.
            return xVal.Equals(yVal);
        }

        public int GetHashCode(T obj)
        {
            return obj.GetHashCode();
        }

        int System.Collections.IComparer.Compare(object x, object y)
        {
            // Objects that are not assignable to T compare as equal instead of throwing.
            if (typeof(T).IsAssignableFrom(x.GetType()) && typeof(T).IsAssignableFrom(y.GetType()))
                return Compare((T)x, (T)y);

            return 0;
        }

        public IList<PropertyCompareInfo> Properties { get { return this._properties; } }

    }
}
