/*
 * Presents a remote or large data set as a read-only, bindable list that loads items page by page
 * on demand through two caller-supplied delegates: one for the total count and one for the items
 * of a page. The indexer maps an index to a page, loads that page into a cache if it is missing,
 * and then evicts other cached pages not touched within the timeout. Sorting empties the cache,
 * records the sort keys that later fetch requests carry, and raises a Reset ListChanged so bound
 * views read the items again. The count is fetched lazily and kept until a derived class sets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ComponentModel;

namespace Braranex.SDK.Collections
{
    /// <summary>
    /// Describes one page request handed to the fetch delegate: how many items to skip, how many to
    /// take, and the sort keys in priority order.
    /// </summary>
    public class ItemsRequestInfos
    {
        private int _skip;
        private int _take;
        private OrderListInfo[] _orderInfos;

        public int Skip { get { return _skip; } }
        public int Take { get { return _take; } }
        public OrderListInfo[] OrderInfos { get { return _orderInfos; } }
        public ItemsRequestInfos(int skip, int take, OrderListInfo[] orderInfos)
        {
            _skip = skip;
            _take = take;
            // A null order array becomes an empty one, so the fetch delegate can always iterate
            // OrderInfos without a null check.
            if (orderInfos == null)
            {
                _orderInfos = new OrderListInfo[0];
            }
            else
            {
                _orderInfos = orderInfos;
            }
        }
    }

    /// <summary>
    /// One sort key. Direction is settable so ApplySortCore can flip an existing key in place
    /// instead of adding a duplicate.
    /// </summary>
    public class OrderListInfo
    {
        public PropertyDescriptor Property { get; set; }
        public ListSortDirection Direction { get; set; }
        public OrderListInfo(PropertyDescriptor property, ListSortDirection direction)
        {
            Property = property;
            Direction = direction;
        }
    }

    public class DataPagedList : IBindingList, IMultipleOrder, IRaiseItemChangedEvents, ISortingNotify
    {
        /// <summary>
        /// CleanUpPages drops any cached page whose last touch is older than this many
        /// milliseconds, except the page being read.
        /// </summary>
        private readonly long _pageTimeout = 10000; //ms

        /// <summary>
        /// Cached pages keyed by page index, with their last access times in _pageTouchTimes.
        /// RequestPage, CleanUpPages, RemoveSort and ApplySortCore add or remove entries in both
        /// dictionaries together.
        /// </summary>
        private readonly Dictionary<int, IList> _pages = new Dictionary<int, IList>();
        private readonly Dictionary<int, DateTime> _pageTouchTimes = new Dictionary<int, DateTime>();

        private bool _multipleOrder;

        private ListSortDirection _sortingdirection = ListSortDirection.Descending;
        private PropertyDescriptor _sortingproperty;
        /// <summary>
        /// Active sort keys, first entry primary. IsSorted reads this list, and FetchPage sends a
        /// copy with every request.
        /// </summary>
        private List<OrderListInfo> _orderlist = new List<OrderListInfo>();

        private Func<int> _doCountDelegate;
        private Func<ItemsRequestInfos, IList> _fetchDataDelegate;
        private int _pageSize;
        /// <summary>
        /// -1 means the count has not been loaded yet. If the count delegate itself returns -1, it
        /// is called again on every read of Count.
        /// </summary>
        private int _count = -1;

        /// <summary>
        /// Either delegate may be null: FetchCount then yields 0, and FetchPage yields null, which
        /// LoadPage turns into an empty page. pageSize must not be zero, because the indexer
        /// divides by it.
        /// </summary>
        public DataPagedList(int pageSize, Func<int> doCountDelegate, Func<ItemsRequestInfos, IList> fetchDataDelegate)
        {
            _pageSize = pageSize;
            _doCountDelegate = doCountDelegate;
            _fetchDataDelegate = fetchDataDelegate;
        }

        public int PageSize
        {
            get { return _pageSize; }
        }

        public long PageTimeout
        {
            get { return _pageTimeout; }
        }

        /// <summary>
        /// The current page is never evicted; if its touch time is older than the timeout, only the
        /// time is reset. Example with a 10000 ms timeout: reading page 0 while page 2 was last
        /// touched 12 s ago removes page 2, and its next read fetches it again.
        /// </summary>
        public void CleanUpPages(int currentPageIndex)
        {
            // taking a copy of the keys so we can modify the dictionary while iterating
            var keys = new List<int>(_pageTouchTimes.Keys);

            foreach (var key in keys)
            {
                if (key == currentPageIndex)
                {
                    // refresh page if it's open for too long
                    TimeSpan timeOpen = DateTime.Now - _pageTouchTimes[key];

                    if (timeOpen.TotalMilliseconds > PageTimeout)
                    {
                        _pageTouchTimes[key] = DateTime.Now;
                        continue;
                    }
                }

                if (key != currentPageIndex)
                {
                    if ((DateTime.Now - _pageTouchTimes[key]).TotalMilliseconds > PageTimeout)
                    {
                        _pages.Remove(key);
                        _pageTouchTimes.Remove(key);
                        Trace.WriteLine("Removed Page: " + key);
                    }
                }
            }
        }

        /// <summary>
        /// Enumeration goes through the indexer, so walking the whole list fetches each page in
        /// turn and may evict earlier pages along the way.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        #region IList Members

        public virtual int Count
        {
            get
            {
                if (_count == -1)
                {
                    LoadCount();
                }
                return _count;
            }

            protected set
            {
                _count = value;
            }
        }

        /// <summary>
        /// Example with PageSize 50: index 123 gives page 2 and position 23. The fetched list's own
        /// indexer decides what happens when the page holds fewer items than that position.
        /// </summary>
        public object this[int index]
        {
            get
            {
                int page = index / PageSize;
                int indexInPage = index % PageSize;

                // RequestPage must come first: it adds the page and refreshes its touch time
                // before the cleanup compares ages.
                RequestPage(page);
                CleanUpPages(page);

                if (_pages[page] == null)
                {
                    return null;
                }
                else
                {
                    return _pages[page][indexInPage];
                }
            }
            // Writes only into the cached page, never to the data source. The page must already be
            // cached, otherwise the dictionary lookup throws KeyNotFoundException.
            set
            {
                if (!IsCompatibleObject(value))
                {
                    throw new ArgumentException(
                    string.Format("Cannot use element of type {0} with a collection of type {1}", value.GetType(), typeof(DataPagedList)));
                }

                int page = index / PageSize;
                int indexInPage = index % PageSize;

                _pages[page][indexInPage] = value;
            }
        }
               
        /// <summary>
        /// Every mutating IList member below throws NotSupportedException, which matches these
        /// flags.
        /// </summary>
        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        bool IList.Contains(object value)
        {
            throw new NotSupportedException();
        }

        void IList.Clear()
        {
            throw new NotSupportedException();
        }

        int IList.IndexOf(object value)
        {
            throw new NotSupportedException();
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException();
        }

        void IList.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region ICollection implementation

        object ICollection.SyncRoot
        {
            get { return this; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IBindingList implementation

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

        /// <summary>
        /// Public entry point that forwards to the virtual ApplySortCore, so derived classes can
        /// change sorting behaviour.
        /// </summary>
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
            get { return _orderlist.Count > 0; }
        }

        public event ListChangedEventHandler ListChanged;

        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Drops all cached pages and sort keys, so the next read fetches unsorted data. The cached
        /// count is kept. The Reset event makes bound controls read the list again.
        /// </summary>
        public virtual void RemoveSort()
        {
            _sortingdirection = ListSortDirection.Ascending;
            _sortingproperty = null;
            _pages.Clear();
            _pageTouchTimes.Clear();
            _orderlist.Clear();
            if (ListChanged != null)
            {
                ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, 0));
            }
        }

        public virtual ListSortDirection SortDirection
        {
            get { return _sortingdirection; }
        }

        public virtual PropertyDescriptor SortProperty
        {
            get { return _sortingproperty; }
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

        #region Page Handling Methods

        /// <summary>
        /// Replaces the page only if its placeholder is still cached. If the page was evicted or
        /// cleared while it was loading, the result is discarded.
        /// </summary>
        protected void PopulatePage(int pageIndex, IList page)
        {
            Trace.WriteLine("Page populated: " + pageIndex);
            if (_pages.ContainsKey(pageIndex))
            {
                _pages[pageIndex] = page;
            }
        }

        /// <summary>
        /// A placeholder and a touch time are registered before LoadPage runs, so PopulatePage
        /// finds the key and stores the fetched page under it. An already cached page only has its
        /// touch time refreshed.
        /// </summary>
        protected void RequestPage(int pageIndex)
        {
            if (!_pages.ContainsKey(pageIndex))
            {
                _pages.Add(pageIndex, new ArrayList());
                _pageTouchTimes.Add(pageIndex, DateTime.Now);
                Trace.WriteLine("Added page: " + pageIndex);

                LoadPage(pageIndex);
            }
            else
            {
                _pageTouchTimes[pageIndex] = DateTime.Now;
            }
        }
        #endregion

        #region Virtual Methods for Data Access
        protected void LoadCount()
        {
            _count = FetchCount();
        }

        /// <summary>
        /// A null fetch result is stored as an empty page. Reads from that page then fail on
        /// position rather than on null.
        /// </summary>
        protected virtual void LoadPage(int pageIndex)
        {
            IList page = FetchPage(pageIndex);
            if (page == null)
            {
                Trace.WriteLine(string.Format("Fatch page '{0}' is null", pageIndex));
                page = new ArrayList();
            }
            PopulatePage(pageIndex, page);
        }

        /// <summary>
        /// Example: page 2 with PageSize 50 requests skip 100 and take 50, along with the current
        /// sort keys.
        /// </summary>
        protected virtual IList FetchPage(int pageIndex)
        {
            if (_fetchDataDelegate != null)
            {
                return _fetchDataDelegate(new ItemsRequestInfos(pageIndex * PageSize, PageSize, _orderlist.ToArray()));
            }
            return null;
        }

        protected virtual int FetchCount()
        {
            if (_doCountDelegate != null)
                return _doCountDelegate();

            else return 0;
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// For non-negative indexes this gives the same result as the integer division the indexer
        /// uses: 123 / 50 gives 2.
        /// </summary>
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
            _pages.Add(_pages.Count, new ArrayList());
            return _pages.Count - 1;
        }

        private static bool IsCompatibleObject(object value)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// The cache is always emptied, because pages fetched under the old order are no longer
        /// valid. The key list is emptied only when multiple ordering is off.
        /// </summary>
        protected virtual void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            // Clearing Sorting shall NOT be done in case of MultipleOrdering Used
            _pages.Clear();
            _pageTouchTimes.Clear();
            if (!_multipleOrder)
            {
                _orderlist.Clear();
            }
            // Handlers of SortingRequest run before anything is recorded. The property is then
            // read back from the arguments, so whatever they hold after the handlers ran becomes
            // the sort key.
            var args = new SortingRequestEventArgs(property, direction);
            if (SortingRequest != null)
            {
                SortingRequest(this, args);
            }
            _sortingdirection = direction;
            _sortingproperty = args.Property;
            // Keys match by property name. Sorting again on a column already in the list changes
            // only its direction and keeps its priority. With multiple ordering on, sorting by A
            // and then B gives A as primary and B as secondary.
            var existOrder = _orderlist.FirstOrDefault(i => i.Property.Name == args.Property.Name);
            if (existOrder == null)
            {
                _orderlist.Add(new OrderListInfo(args.Property, direction));
            }
            else
            {
                existOrder.Direction = direction;
            }

            // Reset tells bound views to read every item again, which triggers fresh page fetches
            // under the new order.
            if (ListChanged != null)
            {
                ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, 0));
            }
        }

        #region IMultipleOrder Members

        /// <summary>
        /// Explicit implementation, so multiple ordering can be switched only through an
        /// IMultipleOrder reference.
        /// </summary>
        bool IMultipleOrder.MultipleOrder
        {
            get { return _multipleOrder; }
            set { _multipleOrder = value; }
        }

        #endregion

        #region IRaiseItemChangedEvents Members

        public bool RaisesItemChangedEvents
        {
            get { return false; }
        }        

        #endregion

        #region ISortingNotify Members

        /// <summary>
        /// Raised from ApplySortCore before the sort key is stored, with the requested property and
        /// direction.
        /// </summary>
        public event EventHandler<SortingRequestEventArgs> SortingRequest;

        #endregion
    }
}
