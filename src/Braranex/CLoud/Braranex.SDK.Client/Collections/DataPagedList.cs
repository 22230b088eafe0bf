/*
 * Presents a remote data set as a read-only, bindable list whose items are fetched lazily in
 * fixed-size pages. The count delegate supplies Count, which is then cached. The fetch delegate
 * receives a start offset, the page size and the current sort keys. Reading an item maps its index
 * to a page, loads that page on first use and records when it was touched. Other pages left
 * untouched longer than PageTimeout are dropped. Applying or removing a sort empties the page
 * cache and raises a Reset ListChanged so bound views read the items again.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System;
using System.Linq;

namespace Braranex.SDK.Collections
{
    /// <summary>
    /// Supports reading by index, enumeration, counting and sorting; every add, remove, search,
    /// copy and clear member throws NotSupportedException.
    /// </summary>
    public class DataPagedList<T> :
    IList<T>,
    IList,
    IBindingList,
    IMultipleOrder,
    IRaiseItemChangedEvents,
    ISortingNotify
    {

        // global args
        private bool _multipleOrder;
        /// <summary>
        /// Holds the property taken from the SortingRequest event args during the last sort; it is
        /// null before any sort and after RemoveSort.
        /// </summary>
        private PropertyDescriptor _sortingproperty;
        /// <summary>
        /// Starts as Descending; RemoveSort sets it to the enum default, which is Ascending.
        /// </summary>
        private ListSortDirection    _sortingdirection = ListSortDirection.Descending;
        /// <summary>
        /// pageSize must be above zero, because the indexer divides by it and zero throws
        /// DivideByZeroException on the first read. Either delegate may be null: then Count reads 0
        /// and every fetched page is empty.
        /// </summary>
        public DataPagedList(int pageSize,Func<int> doCountDelegate,Func<ItemsRequestInfos,IList<T>>  fetchDataDelegate)
        {
            _pageSize = pageSize;

            _doCountDelegate    = doCountDelegate;
            _fetchDataDelegate  = fetchDataDelegate;
        }

        /// <summary>
        /// Counted in milliseconds, so 10000 lets a page sit untouched for ten seconds before
        /// CleanUpPages may drop it.
        /// </summary>
        private readonly long _pageTimeout = 10000L;

        public long PageTimeout
        {
            get { return this._pageTimeout; }
        }

        
        private Func<int>       _doCountDelegate;
        private Func<ItemsRequestInfos,IList<T>>  _fetchDataDelegate;
        
        
        // per page variables
        private int                  _pageSize;
        /// <summary>
        /// The value -1 marks the count as not yet fetched. Once loaded it is kept, so a sort does
        /// not fetch it again; subclasses can set it back to -1 through the protected setter to
        /// force a reload.
        /// </summary>
        private int                  _count = -1;
        /// <summary>
        /// Holds the sort keys in priority order and is sent with every fetch. It has at most one
        /// entry unless multiple ordering is switched on.
        /// </summary>
        private List<OrderListInfo>  _orderlist = new List<OrderListInfo>();
        /// <summary>
        /// Maps a page index to its items. A page gets an empty list as a placeholder before its
        /// fetch runs.
        /// </summary>
        private readonly Dictionary<int, IList<T>> _pages = new Dictionary<int, IList<T>>();
        /// <summary>
        /// Records the last access time of each cached page and uses the same keys as _pages;
        /// CleanUpPages compares these times with PageTimeout.
        /// </summary>
        private readonly Dictionary<int, DateTime> _pageTouchTimes = new Dictionary<int, DateTime>();

        public int PageSize
        {
            get { return this._pageSize; }
        }

        public virtual int Count
        {
            get
            {
                if (_count == -1)
                    LoadCount();
                return _count;
            }
            protected set
            {
                _count = value;
            }
        }

        public T this[int index]
        {
            get
            {
                // Example with PageSize 20: index 45 gives page 2 and offset 5, so if page 2 is
                // not cached it is fetched starting at offset 40.
                var page = index / PageSize;
                var offset = index % PageSize;
                RequestPage(page);
                // CleanUpPages never removes the page passed to it, so the page just requested is
                // still cached for the read below.
                this.CleanUpPages(page);
                if (_pages[page] == null)
                    return default(T);
                // If the fetch returned too few items for this offset, the page list's own indexer
                // fails.
                return _pages[page][offset];
            }
            set
            {
                if (!IsCompatibleObject(value))
                {
                    throw new ArgumentException(string.Format(
                        "Cannot use element of type {0} with a collection of type {1}",
                        value.GetType(),
                        typeof(DataPagedList<T>)));
                }

                var page = index / PageSize;
                var offset = index % PageSize;
                // Writes only into a page that is already cached and fetches nothing. An uncached
                // page makes the dictionary throw KeyNotFoundException, and a written value is
                // lost once its page is evicted or a sort clears the cache.
                _pages[page][offset] = value;
            }
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                // The type is checked before the cast, so a wrong type raises ArgumentException
                // rather than InvalidCastException.
                if (!IsCompatibleObject(value))
                {
                    throw new ArgumentException(string.Format(
                        "Cannot use element of type {0} with a collection of type {1}",
                        value.GetType(), 
                        typeof(DataPagedList<T>))
                        );
                }

                this[index] = (T)value;
            }
        }
        public IEnumerator<T> GetEnumerator()
        {
            // Count is read again on each step and every item goes through the indexer, so
            // enumerating the whole list fetches page after page and may evict earlier pages along
            // the way.
            for(int i=0; i<Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void ICollection<T>.Add(T item)
        {
            throw new NotSupportedException();
        }

        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        bool IList.Contains(object value)
        {
            throw new NotSupportedException();
        }
        bool ICollection<T>.Contains(T item)
        {
            throw new NotSupportedException();
        }

        void IList.Clear()
        {
            throw new NotSupportedException();
        }

        void ICollection<T>.Clear()
        {
            throw new NotSupportedException();
        }
        
        int IList.IndexOf(object value)
        {
            throw new NotSupportedException();
        }

        int IList<T>.IndexOf(T item)
        {
            throw new NotSupportedException();
        }

        void IList<T>.Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        void IList.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        void IList<T>.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException();
        }

        bool ICollection<T>.Remove(T item)
        {
            throw new NotSupportedException();
        }

        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        void ICollection.CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        #region ICollection

        public object SyncRoot
        {
            get { return this; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }
        #endregion

        /// <summary>
        /// Public, so callers can trim the cache without reading an item.
        /// </summary>
        public void CleanUpPages(int currentPageIndex)
        {
            // The keys are copied first because entries are removed from both dictionaries inside
            // the loop, which would break a live enumeration of the keys.
            var keys = new List<int>(_pageTouchTimes.Keys);

            foreach (var key in keys)
            {
                if (key == currentPageIndex)
                {
                    // The current page is never removed; its touch time is refreshed here only if
                    // it had already expired.
                    TimeSpan touchInterval = ( DateTime.Now - this._pageTouchTimes[key] );
                    if (touchInterval.TotalMilliseconds > this.PageTimeout)
                    {
                        _pageTouchTimes[key] = DateTime.Now;

                    }
                }
                else
                {
                    // Example: with the 10000 ms timeout, a page last touched 12 seconds ago is
                    // removed, and a later read fetches it again.
                    if ((DateTime.Now - _pageTouchTimes[key]).TotalMilliseconds > this.PageTimeout)
                    {
                        _pages.Remove(key);
                        _pageTouchTimes.Remove(key);
                        Trace.WriteLine("Removed Page: " + key);
                    }
                }
            }
        }
        
        protected void PopulatePage(int pageIndex, IList<T> page)
        {
            Trace.WriteLine("Page populated: " + pageIndex);

            // A fetched page is stored only while its slot is still in the cache; if the slot has
            // been removed, the result is discarded.
            if (_pages.ContainsKey(pageIndex))
            {
                _pages[pageIndex] = page;
            }
        }

        protected void RequestPage(int pageIndex)
        {
            if (!_pages.ContainsKey(pageIndex))
            {
                // The placeholder and touch time are added before LoadPage, so the page counts as
                // cached while it loads. A page that is already cached only has its touch time
                // refreshed.
                _pages.Add(pageIndex,new List<T>());
                _pageTouchTimes.Add(pageIndex,DateTime.Now);
                Trace.WriteLine("Added page: " + pageIndex);
                LoadPage(pageIndex);
            }
            else
            {
                _pageTouchTimes[pageIndex] = DateTime.Now;
            }
        }

        private int GetPage(int index)
        {
            return (int)Math.Floor((double)index / PageSize);
        }

        private bool PageIsFull(int page)
        {
            return _pages[page].Count >= PageSize;
        }

        private int AppendNewPage()
        {
            _pages.Add(_pages.Count, new List<T>());
            return _pages.Count - 1;
        }

        protected void LoadCount()
        {
            _count = FetchCount();
        }
        protected virtual void LoadPage(int pageIndex)
        {
            var page = FetchPage(pageIndex);
            
            // A null fetch result becomes an empty list, so a loaded page never holds null.
            if(page == null)
            {
                Trace.WriteLine(string.Format("Fatch page '{0}' is null", pageIndex.ToString()));
                page = new List<T>();
            }
            PopulatePage(pageIndex, page);
        }
        protected virtual IList<T> FetchPage(int pageIndex)
        {
            if (_fetchDataDelegate != null)
                return _fetchDataDelegate(new ItemsRequestInfos(pageIndex * PageSize, PageSize,this._orderlist.ToArray()));
            return null;
        }
        protected virtual int FetchCount()
        {
            if (_doCountDelegate != null)
                return _doCountDelegate();
            // Without a count delegate the count is 0, and that value is cached like any fetched
            // count.
            return default(int);
        }

        protected static bool IsCompatibleObject(object value)
        {
            // Returns true for any instance of T, and for null only when T is not a value type.
            if (!(value is T))
            {
                if ((value != null) || (typeof(T).IsValueType))
                    return false;
            }
            return true;
        }

        protected virtual void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {

            // clear page
            _pages.Clear();
            _pageTouchTimes.Clear();
            
            // add new order info
            if (!this._multipleOrder)
            {
                // Without multiple ordering, a new sort replaces all existing keys. With it, keys
                // accumulate in the order they were first applied.
                this._orderlist.Clear();
            }

            var eArgs = new SortingRequestEventArgs(property, direction);

            if (this.SortingRequest != null)
            {
                // Handlers run after the cache is cleared and before the order list is updated.
                this.SortingRequest(this, eArgs);
            }

            this._sortingdirection = direction;
            // The property is read back from the event args after the handlers have run, not taken
            // from the parameter.
            this._sortingproperty = eArgs.Property;

            // Entries match by property name, so sorting again on an existing key changes only its
            // direction and keeps its priority. Example with multiple ordering: sorting by Name,
            // then Date, then Name descending leaves [Name descending, Date].
            var entry = this._orderlist.FirstOrDefault(i => i.Property.Name == eArgs.Property.Name);
            if (entry == null)
            {
                this._orderlist.Add(new OrderListInfo(eArgs.Property, direction));
            }
            else
            {
                entry.Direction = direction;
            }
                

            // message boundlist
            if(this.ListChanged!=null)
                this.ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, 0));
        }

        #region IBindingList

        public virtual void AddIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        public virtual object AddNew()
        {
            throw new NotSupportedException();
        }

        public virtual bool AllowEdit
        {
            get { return false; }
        }

        public virtual bool AllowNew
        {
            get { return false; }
        }

        public virtual bool AllowRemove
        {
            get { return false; }
        }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            ApplySortCore(property, direction);
        }

        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        public virtual bool IsSorted
        {
            get { return this._orderlist.Count > 0; }
        }

        public event ListChangedEventHandler ListChanged;

        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike a sort, this clears every key whether or not multiple ordering is on.
        /// </summary>
        public virtual void RemoveSort()
        {
            this._sortingdirection = default(ListSortDirection);
            this._sortingproperty = null;
            this._pages.Clear();
            this._pageTouchTimes.Clear();
            this._orderlist.Clear();

            if (this.ListChanged != null)
                this.ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, 0));

        }

        public virtual ListSortDirection SortDirection
        {
            get { return this._sortingdirection; }
        }

        public virtual PropertyDescriptor SortProperty
        {
            get { return this._sortingproperty; }
        }

        public virtual bool SupportsChangeNotification
        {
            get { return true; }
        }

        public virtual bool SupportsSearching
        {
            get { return false; }
        }

        public virtual bool SupportsSorting
        {
            get { return true; }
        }

        #endregion


        #region IMultipleOrder
        
        /// <summary>
        /// Explicit, so multiple ordering can only be switched through an IMultipleOrder reference.
        /// It takes effect at the next ApplySort.
        /// </summary>
        bool IMultipleOrder.MultipleOrder
        {
            get { return this._multipleOrder; }
            set { this._multipleOrder = value; }
        }

        #endregion

        #region IRaiseItemChangedEvents

        public bool RaisesItemChangedEvents
        {
            get { return false; }
        }

        #endregion

        #region ISortingNotify

        public event EventHandler<SortingRequestEventArgs> SortingRequest;

        #endregion
    }
}
