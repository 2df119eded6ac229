/*
 * Keeps a FilterTable in step with the filter list held by FilterManager. Each edit first changes
 * that shared list, saves it, then updates the table, either by refilling every row from the list
 * or by writing one row. The constructor builds and fills the table once, and Refresh rebuilds it
 * from scratch.
 */
namespace App
{
    using System;
    using Aldetix.Hoi3.Art.Filters2;
    using FilterEditor;
    using System.Data;

    public class FilterGrid
    {
        private FilterTable table;

        public FilterGrid()
        {
            this.table = new FilterTable();
            this.Refresh();
        }

        public FilterTable Table
        {
            get
            {
                return this.table;
            }
        }

        /// <summary>
        /// Clearing first and then adding one row per filter makes the row count match the list
        /// before FillRows writes the values.
        /// </summary>
        public void Refresh()
        {
            this.table.Clear();
            this.table.AddRows(FilterManager.Filters.Count);
            this.table.FillRows(FilterManager.Filters);
        }

        internal void SwapFilters(Filter first, Filter second)
        {
            FilterManager.exchangeFilters(first, second);
            FilterManager.save();
            this.table.FillRows(FilterManager.Filters);
        }

        internal void AddFilter(Filter filter)
        {
            FilterManager.addFilter(filter);
            FilterManager.save();
            // The list appends, so the new row goes last; with 5 rows the index is 5.
            int index = this.table.Rows.Count;
            DataRow row = this.table.NewRow();
            this.table.FillRow(row, index, filter);
            this.table.Rows.InsertAt(row, index);
        }

        internal void InsertFilterBefore(Filter existing, Filter filter)
        {
            // The index is read before insertFilter so the new row takes the existing filter's
            // place. For example, if the existing filter is at 2, the new row goes to 2 and the
            // old one shifts to 3.
            int index = FilterManager.Filters.IndexOf(existing);
            DataRow row = this.table.NewRow();
            this.table.FillRow(row, index, filter);
            this.table.Rows.InsertAt(row, index);
            FilterManager.insertFilter(existing, filter);
            FilterManager.save();
            this.table.FillRows(FilterManager.Filters);
        }

        internal void ApplyRevision()
        {
            // The revision is changed before validation, and both happen before the save.
            FilterManager.changeRevision();
            FilterManager.validateFilters();
            FilterManager.save();
            this.table.FillRows(FilterManager.Filters);
        }

        internal void RemoveFilter(Filter filter)
        {
            // The row index is looked up before removeFilter, while the filter can still be found
            // in the list.
            this.table.RemoveRow(FilterManager.Filters.IndexOf(filter));
            FilterManager.removeFilter(filter);
            FilterManager.save();
            this.table.FillRows(FilterManager.Filters);
        }

        internal void ReplaceFilter(Filter existing, Filter replacement)
        {
            // The index is read before the replacement, since the existing filter may not be
            // findable afterwards. Only that one row is rewritten.
            int index = FilterManager.Filters.IndexOf(existing);
            FilterManager.replaceFilter(existing, replacement);
            FilterManager.save();
            this.table.FillRow(this.table.Rows[index], index, replacement);
        }

        internal void SearchRows(string text)
        {
            // Only the table view changes; the filter list is neither changed nor saved.
            this.table.ShowTemplatesFor(text);
        }
    }
}
