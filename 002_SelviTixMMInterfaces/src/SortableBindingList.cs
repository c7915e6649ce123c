/*
 * Adds in-place sorting to BindingList so a bound control can request it through IBindingList, and
 * code can sort by property name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SelviTix.GeoData
{
    /// <summary>
    /// A binding list that a grid can sort by a property of its items.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool isSorted;
        private PropertyDescriptor sortProperty;
        private ListSortDirection sortDirection;

        /// <summary>
        /// Sorts the list ascending by the named property of its items.
        /// </summary>
        public void Sort(string propertyName)
        {
            ApplySortCore(TypeDescriptor.GetProperties(typeof(T))[propertyName], ListSortDirection.Ascending);
        }

        protected override bool SupportsSortingCore => true;

        protected override bool IsSortedCore => isSorted;

        protected override PropertyDescriptor SortPropertyCore => sortProperty;

        protected override ListSortDirection SortDirectionCore => sortDirection;

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // Sorting the underlying List<T> directly raises no change event per item.
            var items = (List<T>)Items;
            var sign = direction == ListSortDirection.Ascending ? 1 : -1;
            // Values are compared through Comparer<object>.Default, so they must implement
            // IComparable; the sign flips the result for descending, so 3, 1, 2 becomes 3, 2, 1.
            items.Sort((x, y) => sign * Comparer<object>.Default.Compare(prop.GetValue(x), prop.GetValue(y)));
            sortProperty = prop;
            sortDirection = direction;
            isSorted = true;
            // A single Reset tells bound controls to redraw every row.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // Items keep their sorted order; only the sort state is cleared.
            isSorted = false;
            sortProperty = null;
        }
    }
}
