/*
 * Wraps a DataRow that holds "Available" and "Needed" integer columns and boolean flag columns
 * starting at index 5. SetFlag keeps SelectedCount in step with the flags it changes. Every write
 * calls AcceptChanges, so the row never stays in a modified state. Entries is a separate list of
 * units held alongside the row.
 */
#region Using

using System.Collections.Generic;
using System.Data;
using App;

#endregion

namespace FilterEditor
{
    internal class FlaggedRow
    {
        /// <summary>
        /// Counts only the changes made through SetFlag: it starts at zero, whatever flags the row
        /// already holds.
        /// </summary>
        internal int SelectedCount;
        const int FlagOffset = 5;
        DataRow row;
        internal List<Unit> Entries = new List<Unit>();

        internal FlaggedRow(DataRow row)
        {
            this.row = row;
        }

        #region Properties

        public int Available
        {
            get { return (int)this.row["Available"]; }
            set
            {
                this.row["Available"] = value;
                this.row.AcceptChanges();
            }
        }
        public int Needed
        {
            get { return (int)this.row["Needed"]; }
            set
            {
                this.row["Needed"] = value;
                this.row.AcceptChanges();
            }
        }

        internal DataRow Row
        {
            get { return this.row; }
        }

        #endregion

        /// <summary>
        /// Flag index i maps to column 5 + i. The method returns true and adjusts the count only
        /// when the value actually changes. For example, calling SetFlag(2, true) on a false flag
        /// writes column 7, increments SelectedCount and returns true. Calling it again returns
        /// false and leaves the count as it is.
        /// </summary>
        internal bool SetFlag(int index, bool val)
        {
            if ((bool) this.row[FlagOffset + index] != val)
            {
                this.row[FlagOffset + index] = val;
                this.row.AcceptChanges();
                if (val)
                {
                    SelectedCount++;
                }
                else
                {
                    SelectedCount--;
                }
                return true;
            }
            return false;
        }

        internal bool GetFlag(int index)
        {
            return (bool) this.row[FlagOffset + index];
        }
    }
}
