/*
 * Describes one change to an ObservableList: the action, plus the added and removed items and
 * their indexes, which only this assembly can set.
 */
using System;
using System.Collections.Generic;

namespace Braranex.SDK.Collections
{

    public class ListChangedEventArgs<T> : EventArgs
    {
        public ListChangedAction Action { get; internal set; }
        public IEnumerable<T> NewItems { get; internal set; }
        public int NewItemsIndex { get; internal set; }
        public IEnumerable<T> OldItems { get; internal set; }
        public int OldItemsIndex { get; internal set; }
    }
}
