/*
 * Lets a type tell subscribers that sorting is requested, through one event that carries
 * SortingRequestEventArgs.
 */
using System;

namespace Braranex.SDK.Collections
{
    public interface ISortingNotify
    {
        event EventHandler<SortingRequestEventArgs> SortingRequest;
    }
}
