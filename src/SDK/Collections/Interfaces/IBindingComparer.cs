/*
 * Extends IComparer with a list of PropertyCompareInfo entries.
 */
using System.Collections.Generic;

namespace Braranex.SDK.Collections
{
    public interface IBindingComparer<T> :IComparer<T>    {
        IList<PropertyCompareInfo> Properties { get; }
    }
}
