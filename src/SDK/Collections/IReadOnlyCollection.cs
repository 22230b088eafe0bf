/*
 * Adds a Count to IEnumerable; out T makes the interface covariant.
 */
using System.Collections.Generic;

namespace Braranex.SDK.Collections
{
    public interface IReadOnlyCollection<out T> : IEnumerable<T>
    {
        int Count { get; }
    }
}
