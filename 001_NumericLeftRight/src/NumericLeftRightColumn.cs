/*
 * Provides a column whose cell template is a NumericLeftRightCell, so the limits of every cell can
 * be set from the column. Reading MaxValue or MinValue returns the template's limit. Setting one
 * changes the template, then each row's cell through ApplyMaximum or ApplyMinimum, which clamp
 * stored values into the new range, and then repaints the column once. A missing template makes
 * both properties throw, and the CellTemplate setter accepts only this cell type or null.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace NumericLeftRight
{
    public class NumericLeftRightColumn : DataGridViewColumn
    {
        #region Constructor
        public NumericLeftRightColumn() : base(new NumericLeftRightCell())
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// RefreshProperties.All makes the designer reread every property, because setting one
        /// limit can move the other: with MinValue 10, setting MaxValue to 5 also makes MinValue 5.
        /// </summary>
        [Category("Data")]
        [Description("Indicates the maximum value for the numeric left-right cells.")]
        [RefreshProperties(RefreshProperties.All)]
        public int MaxValue
        {
            get
            {
                if (LeftRightCellTemplate == null)
                    throw new InvalidOperationException("Operation cannot be completed because this DataGridViewColumn does not have a CellTemplate.");
                return LeftRightCellTemplate.Maximum;
            }
            set
            {
                if (LeftRightCellTemplate == null)
                    throw new InvalidOperationException("Operation cannot be completed because this DataGridViewColumn does not have a CellTemplate.");
                // The template's Maximum also lowers its Minimum when needed; rows created later
                // copy these limits through the cell's Clone.
                LeftRightCellTemplate.Maximum = value;
                if (DataGridView != null)
                {
                    DataGridViewRowCollection rowCollection = DataGridView.Rows;
                    int rowCount = rowCollection.Count;
                    for (int row = 0; row < rowCount; row++)
                    {
                        // SharedRow avoids unsharing rows. A shared row's cell has no row index of
                        // its own, so the loop's index is passed to ApplyMaximum so that it reads
                        // and writes the right value.
                        DataGridViewRow dataGridViewRow = rowCollection.SharedRow(row);
                        NumericLeftRightCell cell = dataGridViewRow.Cells[Index] as NumericLeftRightCell;
                        // ApplyMaximum sets the field directly rather than going through the
                        // property, so there is no refresh for each row. A stored 120 under a new
                        // maximum of 100 is rewritten as 100.
                        cell?.ApplyMaximum(row, value);
                    }

                    // A single invalidation after the loop repaints every cell with the new
                    // limits.
                    DataGridView.InvalidateColumn(Index);
                }
            }
        }
        /// <summary>
        /// The designer writes MaxValue only when it differs from NumericLeftRightCell.DefaultMaximum.
        /// </summary>
        private bool ShouldSerializeMaxValue() => !MaxValue.Equals(NumericLeftRightCell.DefaultMaximum);

        [Category("Data")]
        [Description("Indicates the minimum value for the numeric left-right cells.")]
        [RefreshProperties(RefreshProperties.All)]
        public int MinValue
        {
            get
            {
                if (LeftRightCellTemplate == null)
                    throw new InvalidOperationException("Operation cannot be completed because this DataGridViewColumn does not have a CellTemplate.");
                return LeftRightCellTemplate.Minimum;
            }
            set
            {
                if (LeftRightCellTemplate == null)
                    throw new InvalidOperationException("Operation cannot be completed because this DataGridViewColumn does not have a CellTemplate.");
                LeftRightCellTemplate.Minimum = value;
                if (DataGridView != null)
                {
                    DataGridViewRowCollection rowCollection = DataGridView.Rows;
                    int rowCount = rowCollection.Count;
                    for (int row = 0; row < rowCount; row++)
                    {
                        DataGridViewRow dataGridViewRow = rowCollection.SharedRow(row);
                        NumericLeftRightCell cell = dataGridViewRow.Cells[Index] as NumericLeftRightCell;
                        // Works the same way as MaxValue: raising the minimum to 20 lifts a stored
                        // 5 to 20 and, if the maximum was below 20, raises the maximum to 20 too.
                        cell?.ApplyMinimum(row, value);
                    }

                    DataGridView.InvalidateColumn(Index);
                }
            }
        }
        /// <summary>
        /// The designer writes MinValue only when it differs from NumericLeftRightCell.DefaultMinimum.
        /// </summary>
        private bool ShouldSerializeMinValue() => !MinValue.Equals(NumericLeftRightCell.DefaultMinimum);

        /// <summary>Returns or sets the cell template.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Null is accepted. Any other type is rejected so that the cast in
                // LeftRightCellTemplate cannot fail.
                if ((value != null) && !(value is NumericLeftRightCell))
                    throw new InvalidCastException("Value provided for CellTemplate must be of type " +
                        "NumericLeftRight.NumericLeftRightCell or derive from it.");

                base.CellTemplate = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The cast cannot fail because the CellTemplate setter admits only this type; a null
        /// template comes back as null, which the limit properties check before use.
        /// </summary>
        NumericLeftRightCell LeftRightCellTemplate
        {
            get
            {
                return (NumericLeftRightCell)CellTemplate;
            }
        }

        /// <summary>Returns a string representation of the column.</summary>
        public override string ToString() => $"NumericLeftRightColumn {{ Name={Name}, Index={Index} }}";
        #endregion
    }
}
