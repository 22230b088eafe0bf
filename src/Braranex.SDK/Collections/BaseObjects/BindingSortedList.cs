using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Linq;

namespace Braranex.SDK.Collections
{
    /// <summary>
    /// Represents a dynamic data list (with multiple sort) that provides notifications when items get added, removed, as well refresh the entire list
    /// </summary>
    /// <typeparam name="T">Type of the data source for the list</typeparam>
    public class BindingSortedList<T> : BindingList<T>, IMultipleOrder
    {
        private bool _multipleOrder;
        private ListSortDirection _sortDirection;
        private PropertyDescriptor _sortProperty;
        private bool _isSorted;
        private IBindingComparer<T> _comparer;

        /// <summary>
        /// Gets the current comparer
        /// </summary>
        public IBindingComparer<T> Comparer
        {
            get { return _comparer; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref = "BindingSortedList" /> class
        /// </summary>
        public BindingSortedList()
            : this(new List<T>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref = "BindingSortedList" /> class with the specified list.
        /// </summary>
        /// <param name="list">The list to wrap.</param>
        public BindingSortedList(IList<T> list)
            : this(list, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref = "BindingSortedList" /> class with the specified list.
        /// </summary>
        /// <param name="list">The list to wrap.</param>
        /// <param name="comparer">Comparer to use for the sorting mechanism</param>
        public BindingSortedList(IList<T> list, IBindingComparer<T> comparer)
            : base(list)
        {
            if (comparer != null && comparer.Properties == null)
            {
                throw new ArgumentException("Property Properties of class cannot be null", "comparer");
            }
            if (comparer == null)
            {
                comparer = new PropertyComparer<T>();
            }
            _comparer = comparer;
        }

        /// <summary>
        /// Applies the sorting to the list
        /// </summary>
        /// <param name="prop">The property that shall be sorted on</param>
        /// <param name="direction">Direction of the sort</param>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            if (!MultipleOrder)
            {
                _comparer.Properties.Clear();
            }

            var existentOrder = _comparer.Properties
                .Where(i => i.PropertyName == prop.Name).FirstOrDefault();
            if (existentOrder == null)
            {
                _comparer.Properties.Add(new PropertyCompareInfo(prop.Name, direction));
            }
            else
            {
                existentOrder.Direction = direction;
            }

            ApplySort(_comparer);
            _sortDirection = direction;
            _sortProperty = prop;
            _isSorted = true;
            ResetBindings();
        }

        /// <summary>
        /// Searches the list for the match
        /// </summary>
        /// <param name="prop">Target property to search</param>
        /// <param name="key">The key to find</param>
        /// <returns>The index, -1 if not found</returns>
        protected override int FindCore(PropertyDescriptor prop, object key)
        {
            for (int i = 0; i < Count; i++)
            {
                if (object.Equals(prop.GetValue(this[i]), key))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Removes sorting on the list
        /// </summary>
        protected override void RemoveSortCore()
        {
            _comparer.Properties.Clear();
            _sortProperty = null;
            _isSorted = false;
            ResetBindings();
        }

        /// <summary>
        /// Gets a value indicating whether the list supports sorting.
        /// </summary>
        protected override bool SupportsSortingCore
        {
            get { return typeof(List<T>).IsAssignableFrom(Items.GetType()); }
        }

        /// <summary>
        /// Gets a value indicating whether the list is sorted.
        /// </summary>
        protected override bool IsSortedCore
        {
            get { return _isSorted; }
        }

        /// <summary>
        /// Gets the property the list is sorted on.
        /// </summary>
        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _sortProperty; }
        }

        /// <summary>
        /// Gets the direction the list is sorted in.
        /// </summary>
        protected override ListSortDirection SortDirectionCore
        {
            get { return _sortDirection; }
        }

        /// <summary>
        /// Sorts the items of the list.
        /// </summary>
        public void Sort()
        {
            ApplySort(_comparer);
        }

        /// <summary>
        /// Sorts the items of the list.
        /// </summary>
        public void Sort(IComparer<T> comparer)
        {
            ApplySort(comparer);
        }

        /// <summary>
        /// Performs the sorting process
        /// </summary>
        /// <param name="comparer">Object used to sort items</param>
        private void ApplySort(IComparer<T> comparer)
        {
            ((List<T>)Items).Sort(comparer);
        }

        /// <summary>
        /// Static/public method to create a typed instance from a type object.
        /// Typically used when you only know a type at runtime
        /// </summary>
        /// <param name="type">Type of this list</param>
        public static IList CreateSortedBindingList(Type type)
        {
            Type classType = typeof (BindingSortedList<>);
            return (IList)Activator.CreateInstance(classType.MakeGenericType(new Type[] {type}));
        }

        public bool MultipleOrder
        {
            get { return _multipleOrder; }
            set { _multipleOrder = value; }
        }
    }
}
