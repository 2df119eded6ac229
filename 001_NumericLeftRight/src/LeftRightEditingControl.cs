/*
 * Lets the user edit one grid cell with the spinner. The cell's EditType names this class, the
 * grid passes in the grid and row through the interface properties, and the cell sets Minimum,
 * Maximum and Value in InitializeEditingControl. Each value change, from a button click or a set
 * value, goes through OnValueChanged, which marks the grid's current cell dirty once per edit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NumericLeftRight
{
    /// <summary>Hosting control for the DataGridView cell contained within a DataGridView.</summary>
    internal class LeftRightEditingControl : NumericSpinner, IDataGridViewEditingControl
    {
        #region Declarations
        DataGridView _dataGridView;
        /// <summary>
        /// Set by the first value change so the grid is told only once; it stays set until
        /// something sets EditingControlValueChanged back to false.
        /// </summary>
        Boolean _valueChanged;
        Int32 _rowIndex;
        #endregion

        #region Constructor
        /// <summary>Initializes a new instance of the <see cref="LeftRightEditingControl"/>.</summary>
        public LeftRightEditingControl() => TabStop = false;
        #endregion

        #region Methods

        /// <inheritdoc/>
        public virtual DataGridView EditingControlDataGridView
        {
            get => _dataGridView;
            set => _dataGridView = value;
        }

        /// <inheritdoc/>
        public virtual Object EditingControlFormattedValue
        {
            get => GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting);
            // The incoming value is converted to an integer and the Value setter clamps it, so
            // "150" with Maximum 100 stores 100.
            set => Value = Convert.ToInt32(value);
        }

        /// <inheritdoc/>
        public virtual Int32 EditingControlRowIndex
        {
            get => _rowIndex;
            set => _rowIndex = value;
        }

        /// <inheritdoc/>
        public virtual Boolean EditingControlValueChanged
        {
            get => _valueChanged;
            set => _valueChanged = value;
        }

        /// <inheritdoc/>
        public virtual Cursor EditingPanelCursor => Cursors.Default;

        /// <inheritdoc/>
        public virtual Boolean RepositionEditingControlOnValueChange => false;

        /// <inheritdoc/>
        public virtual void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            // The cell style's colours are not used. The control, and the editing panel behind it
            // when not on Mono, both take the system Control colour.
            var controlColor = Color.FromKnownColor(KnownColor.Control);

            this.BackColor = controlColor;
            if (!NumericLeftRightCell.OnMono)
                _dataGridView.EditingPanel.BackColor = controlColor;
        }

        /// <inheritdoc/>
        public virtual Boolean EditingControlWantsInputKey(Keys key, Boolean dataGridViewWantsInputKey) => false;

        /// <inheritdoc/>
        public virtual Object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) => Value.ToString();

        /// <inheritdoc/>
        public virtual void PrepareEditingControlForEdit(Boolean selectAll) { }

        void NotifyDataGridViewOfValueChange()
        {
            if (_valueChanged)
                return;

            _valueChanged = true;
            _dataGridView.NotifyCurrentCellDirty(true);
        }

        /// <inheritdoc/>
        protected override void OnValueChanged(EventArgs eventargs)
        {
            // ValueChanged subscribers run before the grid is marked dirty.
            base.OnValueChanged(eventargs);
            NotifyDataGridViewOfValueChange();
        }
        #endregion
    }
}
