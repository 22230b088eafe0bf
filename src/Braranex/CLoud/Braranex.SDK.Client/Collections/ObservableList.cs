/*
 * Wraps a private List<T> and raises ListChanged synchronously after each change made through it,
 * so handlers already see the updated contents. Add and Insert report the new item and its index,
 * and removals report the removed item and its former index. Index assignment reports both the new
 * and the replaced item at the same index, while Clear reports only a Reset. The non-generic IList
 * members cast to T and forward to the generic ones, so both paths raise the same events.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Braranex.SDK.Collections
{
    [TypeDescriptionProvider(typeof(System.Collections.IList))]
    [System.Serializable]
    public class ObservableList<T> : IList<T>, IList
    {
        public event ListChangedEventHandler<T> ListChanged;
        private List<T> _internallist = new List<T>();

        public ObservableList()
        {
        }

        /// <summary>
        /// Copies the collection into a new list without raising an event, so later changes to the
        /// source are not seen. A null argument makes ToList throw ArgumentNullException.
        /// </summary>
        public ObservableList(ICollection<T> innerCollection)
        {
            _internallist = innerCollection.ToList();
        }

        #region IList<T> Members

        public int IndexOf(T item)
        {
            return _internallist.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            _internallist.Insert(index, item);
            RaiseListChangedEvent(ListChangedAction.Add, item, index);
        }

        public void RemoveAt(int index)
        {
            T value;
            // The item is read before removal so the event can carry it.
            value = _internallist[index];
            _internallist.RemoveAt(index);
            RaiseListChangedEvent(ListChangedAction.Remove, value, index);
        }
        
        public T this[int index]
        {
            get
            {
                return _internallist[index];
            }
            set
            {
                T before=_internallist[index];
                _internallist[index] = value;
                // A Replace event holds the new item in NewItems and the old one in OldItems, both
                // at the same index.
                RaiseListChangedEvent(ListChangedAction.Replace, value, index,before,index);
            }
        }

        #endregion

        #region ICollection<T> Members

        public void Add(T item)
        {
            _internallist.Add(item);
            // After Add, the new item sits at Count - 1.
            RaiseListChangedEvent(ListChangedAction.Add, item, _internallist.Count - 1);
        }

        public void Clear()
        {
            _internallist.Clear();
            // A Reset event leaves NewItems and OldItems null and both indexes at 0.
            RaiseListChangedEvent(ListChangedAction.Reset);
        }

        public bool Contains(T item)
        {
            return _internallist.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _internallist.CopyTo(array,arrayIndex);
        }

        public int Count
        {
            get { return _internallist.Count; }
        }

        public bool IsReadOnly
        {
            get {return false; }
        }

        public bool Remove(T item)
        {
            // The index is taken before removal. List.Remove drops the first equal item, which is
            // the one IndexOf found, and no event is raised when the item is absent.
            var index = _internallist.IndexOf(item);
            var removed = _internallist.Remove(item);
            if (removed)
                RaiseListChangedEvent(ListChangedAction.Remove, item, index);
            return removed;
        }

        #endregion

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            // Returns the inner list's enumerator, so changing the list during a foreach throws
            // InvalidOperationException.
            return _internallist.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _internallist.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// The optional parameters let each caller pass only what its action needs. Actions other
        /// than Add, Remove and Replace set only Action.
        /// </summary>
        private void RaiseListChangedEvent(ListChangedAction action, T item = default(T), int baseindex = default(int), T item2 = default(T), int index2 = default(int))
        {
            ListChangedEventArgs<T> e = new ListChangedEventArgs<T>
            {
                Action=action
            };
            switch(action)
            {
                case ListChangedAction.Add:
                    e.NewItems = new[] { item };
                    e.NewItemsIndex = baseindex;
                    break;
                case ListChangedAction.Remove:
                    e.OldItems = new[] { item };
                    e.OldItemsIndex = baseindex;
                    break;
                case ListChangedAction.Replace:
                    e.NewItems = new[] { item };
                    e.NewItemsIndex = baseindex;
                    e.OldItems = new[] { item2 };
                    e.OldItemsIndex = index2;
                    break;
            }
            this.RaiseListChangedEvent(e);
        }

        private void RaiseListChangedEvent(ListChangedEventArgs<T> e)
        {
            // Copying the handler to a local means a handler removed on another thread between the
            // check and the call cannot cause a null invocation.
            var handler = ListChanged;
            if (handler != null)
                handler(this, e);
        }

        #region IList Members

        int System.Collections.IList.Add(object value)
        {
            // A value that is not a T throws InvalidCastException, and null for a value-type T
            // throws NullReferenceException, before anything is added; the return value is the new
            // item's index.
            this.Add((T)value);
            return this._internallist.Count - 1;
        }

        void System.Collections.IList.Clear()
        {
            this.Clear();
        }

        bool System.Collections.IList.Contains(object value)
        {
            return this.Contains((T)value);
        }

        int System.Collections.IList.IndexOf(object value)
        {
            return this.IndexOf((T)value);
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            this.Insert(index, (T)value);
        }

        bool System.Collections.IList.IsFixedSize
        {
            get { return ((IList)_internallist).IsFixedSize; }
        }

        bool System.Collections.IList.IsReadOnly
        {
            get { return ((IList)_internallist).IsReadOnly; }
        }

        void System.Collections.IList.Remove(object value)
        {
            this.Remove((T)value);
        }

        void System.Collections.IList.RemoveAt(int index)
        {
            this.RemoveAt(index);
        }

        object System.Collections.IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (T)value;
            }
        }

        #endregion

        #region ICollection Members

        void System.Collections.ICollection.CopyTo(System.Array array, int index)
        {
            ((IList)_internallist).CopyTo(array, index);
        }

        int System.Collections.ICollection.Count
        {
            get { return this.Count; }
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            get { return ((IList)_internallist).IsSynchronized; }
        }

        object System.Collections.ICollection.SyncRoot
        {
            // Returns the inner list's sync root, not this wrapper.
            get { return ((IList)_internallist).SyncRoot; }
        }

        #endregion

    }
}
