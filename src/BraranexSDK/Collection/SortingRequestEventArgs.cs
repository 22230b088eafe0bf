using System;
using System.ComponentModel;

namespace Braranex.SDK.Collections
{
    /// <summary>
    /// Arguments of ISortingNotify.SortingRequest: the property asked for (a handler may change it) and the direction
    /// </summary>
    public class SortingRequestEventArgs : EventArgs
    {
        private ListSortDirection _Direction;

        public PropertyDescriptor Property { get; set; }

        public ListSortDirection Direction
        {
            get { return _Direction; }
        }

        public SortingRequestEventArgs(PropertyDescriptor property, ListSortDirection direction)
        {
            Property = property;
            _Direction = direction;
        }
    }
}
