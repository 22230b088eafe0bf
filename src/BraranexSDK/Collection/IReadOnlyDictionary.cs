/*
 * Declares a read-only dictionary: lookup by key, a key test, a non-throwing lookup and separate
 * key and value sequences, over a countable, enumerable collection of key/value pairs.
 */
using System.Collections;
using System.Collections.Generic;

namespace Braranex.SDK.Collections
{
    public interface IReadOnlyDictionary<TKey, TValue> : IReadOnlyCollection<KeyValuePair<TKey, TValue>>, IEnumerable<KeyValuePair<TKey, TValue>>, IEnumerable
    {
        bool ContainsKey(TKey key);
        IEnumerable<TKey> Keys { get; }
        bool TryGetValue(TKey key, out TValue value);
        TValue this[TKey key] { get; }
        IEnumerable<TValue> Values { get; }
    }
}
