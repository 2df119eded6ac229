using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace NumericLeftRight
{
    /// <summary>DataGridView cell that shows a numeric left-right control.</summary>
    public class NumericLeftRightCell : DataGridViewTextBoxCell
    {
        #region Constants
        internal const Int32 DefaultMaximum = 100;
        internal const Int32 DefaultMinimum = 0;
        const Int32 DefaultColumnWidth = 100;
        const Int32 ButtonHeight = 22;
        /// <summary>
        /// One bitmap and one spinner per UI thread, shared by every cell on that thread and used
        /// only for painting. Editing uses a separate LeftRightEditingControl.
        /// </summary>
        [ThreadStatic]
        private static Bitmap _cellImage;
        [ThreadStatic]
        private static NumericSpinner _paintingSpinner;
        private Int32 _minimum;
        private Int32 _maximum;
        /// <summary>Mono's grid lacks the editing panel and some of the cell plumbing.</summary>
        internal static readonly Boolean OnMono = Type.GetType("Mono.Runtime") != null;
        private static readonly DataGridViewContentAlignment AnyRightAlignment = DataGridViewContentAlignment.TopRight | DataGridViewContentAlignment.MiddleRight | DataGridViewContentAlignment.BottomRight;
        private static readonly DataGridViewContentAlignment AnyCenterAlignment = DataGridViewContentAlignment.TopCenter | DataGridViewContentAlignment.MiddleCenter | DataGridViewContentAlignment.BottomCenter;
        #endregion

        #region Constructor
        /// <summary>Initializes a new instance of the <see cref="NumericLeftRightCell"/> class.</summary>
        public NumericLeftRightCell()
        {
            // Only created the first time on each thread. Paint later replaces the bitmap with a
            // larger one when a cell needs more room.
            if (_cellImage == null)
            {
                // Since the spin control (which is a composite control) takes care of displaying itself,
                // we need to find a way to obtain its appearance so that we can provide it to the
                // DataGridView. By telling the spin to draw itself into this off-screen bitmap,
                // we can retrieve an image of the control, which we can then provide to the DataGridView
                // for the cell itself to display.
                _cellImage = new Bitmap(DefaultColumnWidth, ButtonHeight);
            }

            if (_paintingSpinner == null)
            {
                _paintingSpinner = new NumericSpinner();
                _paintingSpinner.Maximum = DefaultMaximum;
                _paintingSpinner.Minimum = DefaultMinimum;
            }

            _minimum = DefaultMinimum;
            _maximum = DefaultMaximum;
        }
        #endregion

        #region Methods
        LeftRightEditingControl CurrentEditingControl => DataGridView?.EditingControl as LeftRightEditingControl;

        /// <inheritdoc/>
        public override Type EditType => typeof(LeftRightEditingControl);

        /// <inheritdoc/>
        public override Type ValueType
        {
            // Falls back to Int32 when no value type has been set on the cell.
            get => base.ValueType ?? typeof(Int32);
        }

        /// <summary>Clones the cell, copying its minimum and maximum values.</summary>
        /// <returns>A cloned NumericLeftRightCell.</returns>
        public override object Clone()
        {
            // Bounds are copied through the property setters. Each setter drags the other bound
            // along if they cross, so the clone ends with the same pair in either order.
            if (!(base.Clone() is NumericLeftRightCell cell))
                return null;

            cell.Maximum = Maximum;
            cell.Minimum = Minimum;

            return cell;
        }

        /// <summary>Detaches the editing control.</summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void DetachEditingControl()
        {
            DataGridView dataGridView = DataGridView;
            if (dataGridView?.EditingControl == null)
                throw new InvalidOperationException("Cell is detached or its grid has no editing control.");

            base.DetachEditingControl();
        }

        #region Maximum
        /// <summary>Gets or sets the maximum integer value for the left-right cell.</summary>
        public Int32 Maximum
        {
            get => _maximum;
            set
            {
                // Setting the same value does nothing: no clamping and no repaint.
                if (_maximum != value)
                {
                    ApplyMaximum(RowIndex, value);
                    UpdateCell();
                }
            }
        }
        #endregion

        #region Minimum
        /// <summary>Gets or sets the minimum integer value for the left-right cell.</summary>
        public Int32 Minimum
        {
            get => _minimum;
            set
            {
                if (_minimum != value)
                {
                    ApplyMinimum(RowIndex, value);
                    UpdateCell();
                }
            }
        }
        #endregion

        /// <summary>
        /// Expects _minimum &lt;= _maximum, which ApplyMinimum and ApplyMaximum keep. With 0..100,
        /// -5 becomes 0 and 120 becomes 100.
        /// </summary>
        Int32 ConstrainValueWithinRange(Int32 value)
        {
            if (value < _minimum)
                value = _minimum;

            if (value > _maximum)
                value = _maximum;

            return value;
        }

        /// <summary>
        /// Moves the rectangle up 2 px. If a text line (font height + 3) fits, it then shifts the
        /// rectangle down by the vertical alignment; the height is kept. With height 30 and font
        /// height 13 (h = 16), Middle adds 7 and Bottom adds 14; Top adds nothing.
        /// </summary>
        Rectangle GetAdjustedRectangle(Rectangle r, DataGridViewCellStyle dataGridViewCellStyle)
        {
            r.Y -= 2;
            r.Width = Math.Max(0, r.Width);
            r.Height = Math.Max(0, r.Height);
            var h = dataGridViewCellStyle.Font.Height + 3;
            if (h < r.Height)
                switch (dataGridViewCellStyle.Alignment)
                {
                    case DataGridViewContentAlignment.MiddleLeft:
                    case DataGridViewContentAlignment.MiddleCenter:
                    case DataGridViewContentAlignment.MiddleRight:
                        r.Y += (r.Height - h) / 2;
                        break;
                    case DataGridViewContentAlignment.BottomLeft:
                    case DataGridViewContentAlignment.BottomCenter:
                    case DataGridViewContentAlignment.BottomRight:
                        r.Y += r.Height - h;
                        break;
                }

            return r;
        }

        /// <inheritdoc/>
        protected override Rectangle GetErrorIconBounds(Graphics graphics, DataGridViewCellStyle cellStyle, Int32 rowIndex)
        {
            var rectangle = base.GetErrorIconBounds(graphics, cellStyle, rowIndex);
            // Moves the error icon 16 px to the right in right-to-left layouts and 16 px to the
            // left otherwise.
            if (DataGridView.RightToLeft == RightToLeft.Yes)
                rectangle.X = rectangle.Left + 16;
            else
                rectangle.X = rectangle.Left - 16;

            return rectangle;
        }

        /// <inheritdoc/>
        protected override object GetFormattedValue(object value, Int32 rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
            => base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);

        /// <inheritdoc/>
        protected override Size GetPreferredSize(Graphics graphics, DataGridViewCellStyle cellStyle, Int32 rowIndex, Size constraintSize)
        {
            // Reports no preferred size (-1, -1) unless this grid is editing with a
            // LeftRightEditingControl. Otherwise it returns the shared painting spinner's client
            // size.
            if (DataGridView == null || CurrentEditingControl == null)
                return new Size(-1, -1);

            return _paintingSpinner.ClientSize;
        }

        /// <inheritdoc/>
        public override void InitializeEditingControl(Int32 rowIndex, Object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Mono's text box cell puts a text box in place of the cell's own editing control, so
            // there the base is skipped and the control is joined to the grid here.
            if (!OnMono)
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            else if (DataGridView.EditingControl is IDataGridViewEditingControl editor)
            {
                editor.EditingControlDataGridView = DataGridView;
                editor.EditingControlRowIndex = rowIndex;
            }

            var ctl = DataGridView.EditingControl as NumericSpinner;
            if (ctl != null)
            {
                // Limits go to the control before the value, so the Value setter below clamps
                // against this cell's range.
                ctl.BorderStyle = BorderStyle.None;
                ctl.Maximum = Maximum;
                ctl.Minimum = Minimum;

                if (initialFormattedValue is string initialFormattedStringValue
                    && initialFormattedStringValue.Length > 0)
                {
                    // The formatted value must be an integer string, because Int32.Parse throws on
                    // anything else. An empty or non-string value starts at 0, which the setter
                    // then clamps into range.
                    ctl.Value = Int32.Parse(initialFormattedStringValue);
                    return;
                }

                ctl.Value = 0;
            }
        }

        /// <inheritdoc/>
        public override bool KeyEntersEditMode(KeyEventArgs e) => false;

        void UpdateCell()
        {
            if (DataGridView != null && !DataGridView.IsDisposed && !DataGridView.Disposing)
            {
                // RowIndex is -1 for template or shared cells, so the whole column is repainted
                // instead of a single cell.
                if (RowIndex == -1)
                {
                    DataGridView.InvalidateColumn(ColumnIndex);
                }
                else
                {
                    DataGridView.UpdateCellValue(ColumnIndex, RowIndex);
                }
            }
        }

        /// <summary>
        /// True only when the grid's editing control is a LeftRightEditingControl whose
        /// EditingControlRowIndex equals rowIndex.
        /// </summary>
        Boolean CellCurrentlyInEditMode(Int32 rowIndex)
        {
            if (rowIndex == -1 || DataGridView == null)
            {
                return false;
            }

            var dataGridViewEditingControl = DataGridView.EditingControl as LeftRightEditingControl;

            if ((dataGridViewEditingControl == null) || (rowIndex != dataGridViewEditingControl.EditingControlRowIndex))
                return false;

            return true;
        }

        /// <inheritdoc/>
        protected override void Paint(
            Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, Int32 rowIndex, DataGridViewElementStates elementState,
            Object value, Object formattedValue, String errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts
        )
        {
            // Nothing can be painted without a grid, because the shared spinner is parented to it.
            if (DataGridView == null)
                return;

            // The DataGridViewCell's Paint implementation will paint the border and background of the cell for us
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
                cellStyle, advancedBorderStyle, paintParts & ~(DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.ErrorIcon));

            var cellCurrent = DataGridView.CurrentCellAddress;
            var cellSelected = (cellCurrent.X == ColumnIndex) && (cellCurrent.Y == rowIndex);

            // The current cell with a live editing control is covered by that control, so no image
            // is drawn under it.
            var inEditMode = cellSelected && DataGridView.EditingControl != null;

            // If the cell is in edit mode, there is nothing to paint
            if (!inEditMode)
            {
                if (PaintPart(paintParts, DataGridViewPaintParts.ContentForeground))
                {
                    var borderWidths = BorderWidths(advancedBorderStyle);
                    var valBounds = cellBounds;

                    valBounds.Offset(borderWidths.X, borderWidths.Y);
                    valBounds.Width -= borderWidths.Right;
                    valBounds.Height -= borderWidths.Bottom;

                    // If the cell has a style Padding set on it, we have to position the
                    // image a bit more to the interior of the cell.
                    if (cellStyle.Padding != Padding.Empty)
                    {
                        // In right-to-left layouts the content starts after the right padding
                        // instead of the left.
                        if (DataGridView.RightToLeft == RightToLeft.Yes)
                            valBounds.Offset(cellStyle.Padding.Right, cellStyle.Padding.Top);
                        else
                            valBounds.Offset(cellStyle.Padding.Left, cellStyle.Padding.Top);

                        valBounds.Width -= cellStyle.Padding.Horizontal;
                        valBounds.Height -= cellStyle.Padding.Vertical;
                    }

                    // Find out where the buttons would be written
                    valBounds = GetAdjustedRectangle(valBounds, cellStyle);

                    // Ensure that the cell image is large enough to draw the spin buttons
                    if (_cellImage.Width < valBounds.Width || _cellImage.Height < valBounds.Height)
                    {
                        _cellImage.Dispose();
                        _cellImage = new Bitmap(valBounds.Width, valBounds.Height);
                    }

                    // We need to get around the fact that the SpinControl only provides painting for itself;
                    // it doesn't give us a way to paint just the spin buttons in the cell's appearance.
                    // To get around this limitation, we temporarily parent the cell spin in the grid's
                    // control area off-screen, so that we can draw it using 100% of its visuals, then
                    // bring in the bitmap, and update the parent. Disposing that grid disposes the spinner
                    // too, so the next grid to paint takes a new one.
                    if (_paintingSpinner.IsDisposed)
                        _paintingSpinner = new NumericSpinner();
                    if (_paintingSpinner.Parent == null || !_paintingSpinner.Parent.Visible)
                        _paintingSpinner.Parent = DataGridView;

                    _paintingSpinner.Width = valBounds.Width; // Make the cell width and height the same as the spin width and height,
                    _paintingSpinner.Height = valBounds.Height;
                    _paintingSpinner.RightToLeft = DataGridView.RightToLeft;
                    // With a height of 20 the spinner sits at Y = -120, above the grid's visible
                    // area.
                    _paintingSpinner.Location = new Point(0, -_paintingSpinner.Height - 100); // Put it far enough off screen that it won't accidentally flash in the corner.

                    // Same integer-string rule as InitializeEditingControl. The shared spinner
                    // takes this cell's limits first, so its Value setter clamps to them.
                    _paintingSpinner.Minimum = Minimum;
                    _paintingSpinner.Maximum = Maximum;
                    if (formattedValue is string formattedSpinValue && formattedSpinValue.Length > 0)
                        _paintingSpinner.Value = Int32.Parse(formattedSpinValue);
                    else
                        _paintingSpinner.Value = 0;

                    var controlImageRectangle = new Rectangle(0, 0, valBounds.Width, valBounds.Height);

                    // Guard against the cell or control's dimensions ending up zero.
                    if (controlImageRectangle.Width > 0 && controlImageRectangle.Height > 0)
                    {
                        // Tell our control to draw itself into an off-screen bitmap that we can use as the cell's visuals
                        _paintingSpinner.DrawToBitmap(_cellImage, controlImageRectangle);

                        // Draw that bitmap as our own visuals
                        graphics.DrawImage(_cellImage, new Rectangle(valBounds.Location, valBounds.Size), controlImageRectangle, GraphicsUnit.Pixel);
                    }
                }

                // If the cell is supposed to draw the error icon, ask the base class to do that painting.
                if (PaintPart(paintParts, DataGridViewPaintParts.ErrorIcon))
                {
                    base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
                          cellStyle, advancedBorderStyle, DataGridViewPaintParts.ErrorIcon);
                }
            }
        }

        /// <summary>
        /// True when any bit of part is set in paintParts.
        /// </summary>
        static Boolean PaintPart(DataGridViewPaintParts paintParts, DataGridViewPaintParts part) => (paintParts & part) != 0;

        /// <inheritdoc/>
        public override void PositionEditingControl(
            Boolean setLocation, Boolean setSize,
            Rectangle cellBounds, Rectangle cellClip,
            DataGridViewCellStyle cellStyle,
            Boolean singleVerticalBorderAdded, Boolean singleHorizontalBorderAdded, Boolean isFirstDisplayedColumn, Boolean isFirstDisplayedRow)
        {
            // Mono has no editing panel: there the control sits on the grid itself, over the cell.
            var editingControlRect = OnMono ? cellBounds : PositionEditingPanel(cellBounds, cellClip, cellStyle, singleVerticalBorderAdded, singleHorizontalBorderAdded, isFirstDisplayedColumn, isFirstDisplayedRow);
            // Uses the same adjustment as Paint, so the live control covers exactly the painted
            // image.
            editingControlRect = GetAdjustedRectangle(editingControlRect, cellStyle);

            DataGridView.EditingControl.Location = new Point(editingControlRect.X, editingControlRect.Y);
            DataGridView.EditingControl.Size = new Size(editingControlRect.Width, editingControlRect.Height);
        }

        /// <summary>Changes the maximum integer value of the cell at the row position specified.</summary>
        /// <param name="rowIndex">The row position.</param>
        /// <param name="integerMaxValue">The maximum integer value.</param>
        internal void ApplyMaximum(Int32 rowIndex, Int32 integerMaxValue)
        {
            _maximum = integerMaxValue;
            if (_minimum > _maximum)
                _minimum = _maximum;

            // Ensure that the value of the cell is still within the allowable range of values. If not,
            // we need to change the value and repaint the cell.
            var value = GetValue(rowIndex);
            // A null value is left as it is. Any other value must convert to Int32, or
            // Convert.ToInt32 throws.
            if (value != null)
            {
                var intValue = Convert.ToInt32(value);
                var fitValue = ConstrainValueWithinRange(intValue);
                if (fitValue != intValue)
                    SetValue(rowIndex, fitValue);
            }

            // If the cell is in edit mode, the editing control must be updated as well, since it
            // contains a property with its own maximum value.
            if (CellCurrentlyInEditMode(rowIndex))
                CurrentEditingControl.Maximum = integerMaxValue;
        }

        /// <summary>Changes the minumum integer value of the cell at the row position specified.</summary>
        /// <param name="rowIndex">The row position.</param>
        /// <param name="integerMinValue">The minimum integer value.</param>
        internal void ApplyMinimum(Int32 rowIndex, Int32 integerMinValue)
        {
            _minimum = integerMinValue;
            if (_minimum > _maximum)
                _maximum = integerMinValue;

            // Ensure that the value of the cell is still within the allowable range of values. If not,
            // we need to change the value and repaint the cell.
            var value = GetValue(rowIndex);
            if (value != null)
            {
                var intValue = Convert.ToInt32(value);
                var fitValue = ConstrainValueWithinRange(intValue);
                if (fitValue != intValue)
                    SetValue(rowIndex, fitValue);
            }

            // If the cell is in edit mode, the editing control must be updated as well, since it
            // contains a property with its own minimum value.
            if (CellCurrentlyInEditMode(rowIndex))
                CurrentEditingControl.Minimum = integerMinValue;
        }

        /// <summary>Returns a string representation of the cell.</summary>
        public override String ToString() => $"NumericLeftRightCell {{ ColumnIndex={ColumnIndex}, RowIndex={RowIndex} }}";
        #endregion

        #region Event Handlers
        /// <summary>
        /// Right is tested before Center. Any Top, Middle or Bottom right alignment gives Right,
        /// and anything that is neither right nor center gives Left.
        /// </summary>
        internal static HorizontalAlignment GetHorizontalAlignment(DataGridViewContentAlignment align)
        {
            if ((align & AnyRightAlignment) != 0)
                return HorizontalAlignment.Right;
            if ((align & AnyCenterAlignment) != 0)
                return HorizontalAlignment.Center;

            return HorizontalAlignment.Left;
        }

        /// <inheritdoc/>
        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseClick(e);
            // While the editing control is shown but not focused, a click is forwarded to the
            // button under the point, so one click both reaches the cell and presses the button.
            if (CurrentEditingControl != null && !CurrentEditingControl.Focused)
            {
                if (CurrentEditingControl.GetChildAtPoint(e.Location) is Button ctl)
                {
                    // Just perform the click event.
                    ctl.PerformClick();
                }
            }
        }
        #endregion
    }

    /// <summary>Represents a numeric left-right control with decrement and increment buttons.</summary>
    [DefaultEvent(nameof(ValueChanged))]
    public class NumericSpinner : UserControl
    {
        #region Declarations
        private int _minimum;
        private int _maximum;
        private int _value;

        // Represents the method that handles the ValueChanged event.
        public delegate void ValueChangedHandler(Object sender, EventArgs e);
        ValueChangedHandler _valueChanged;

        private IContainer components;

        #region Designer
        private Button btnDec;
        private Button btnInc;
        private Label lValue;
        #endregion
        #endregion

        #region Constructor
        /// <summary>Initializes a new instance of the <see cref="NumericSpinner"/> class.</summary>
        public NumericSpinner()
        {
            InitializeComponent();

            lValue.Text = _value.ToString();
            _maximum = NumericLeftRightCell.DefaultMaximum;

            btnDec.Click += BtnDec_Click;
            btnInc.Click += BtnInc_Click;
        }
        #endregion

        #region Events
        void BtnDec_Click(Object sender, EventArgs e) => Value = Value - GetStep();
        void BtnInc_Click(Object sender, EventArgs e) => Value = Value + GetStep();

        /// <summary>
        /// Shift gives 5 and Control gives 25; Shift wins when both are held. Value clamps the
        /// result, so 98 plus 5 stops at 100.
        /// </summary>
        private static Int32 GetStep()
        {
            if ((ModifierKeys & Keys.Shift).Equals(Keys.Shift))
                return 5;

            if ((ModifierKeys & Keys.Control).Equals(Keys.Control))
                return 25;

            return 1;
        }
        #endregion

        #region Methods
        /// <inheritdoc/>
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);

            // The font is sized to the control height, with a floor of 6 px; a 22 px client height
            // gives 17 px. Mono draws no text whose line does not fit whole, so there it is 15 px.
            var fontHeight = NumericLeftRightCell.OnMono ? (ClientSize.Height - 4) * 5 / 6 : ClientSize.Height - 5;
            var font = new Font(Font.FontFamily, Math.Max(6, fontHeight), GraphicsUnit.Pixel);
            SizeF size;
            using (var graphics = CreateGraphics())
            {
                size = graphics.MeasureString(new string('9', _maximum.ToString().Length), font);
            }

            var oldFont = lValue.Font;
            lValue.Font = font;
            btnDec.Font = font;
            btnInc.Font = font;
            // The font replaced is released; a control that keeps a font equal to the new one
            // keeps its own, and the new one is released instead.
            if (lValue.Font == font)
                oldFont.Dispose();
            else
                font.Dispose();

            // The buttons are square with a side equal to the client height, one at each end. The
            // label fills the gap: a 100x22 client gives buttons of 22 and a 56 px label at X =
            // 22.
            btnDec.Width = ClientSize.Height;
            btnDec.Height = ClientSize.Height;

            btnInc.Width = ClientSize.Height;
            btnInc.Height = ClientSize.Height;

            size.Width *= 1.2F;
            lValue.Width = ClientSize.Width - (btnInc.Width * 2);
            lValue.Height = ClientSize.Height;

            btnDec.Location = new Point(0, 0);
            btnInc.Location = new Point(ClientSize.Width - btnInc.Width, 0);
            lValue.Location = new Point((ClientSize.Width - lValue.Width) / 2, 0);
        }

        #region Value
        /// <summary>Gets or sets the current left-right control integer value.</summary>
        public Int32 Value
        {
            get => _value;
            set
            {
                // The maximum is tested first. ValueChanged is raised only when the stored value
                // actually changes.
                if (value > _maximum)
                {
                    value = _maximum;
                }
                else if (value < _minimum)
                {
                    value = _minimum;
                }

                if (_value != value)
                {
                    _value = value;
                    lValue.Text = value.ToString();

                    RaiseValueChanged();
                }
            }
        }
        #endregion

        #region Maximum
        /// <summary>Gets or sets the maximum integer value for the left-right control.</summary>
        public Int32 Maximum
        {
            get => _maximum;
            set
            {
                if (_maximum != value)
                {
                    _maximum = value;
                    // Lowering the maximum below the current value clamps the value and so raises
                    // ValueChanged.
                    if (_value > _maximum)
                        Value = _maximum;

                    // Layout is redone after a maximum change. Changing the minimum does not redo
                    // it.
                    OnResize(new EventArgs());
                }
            }
        }
        #endregion

        #region Minimum
        /// <summary>Gets or sets the minimum integer value for the left-right control.</summary>
        public Int32 Minimum
        {
            get => _minimum;
            set
            {
                if (_minimum != value)
                {
                    _minimum = value;
                    if (_value < _minimum)
                        Value = _minimum;
                }
            }
        }
        #endregion

        #region ValueChanged
        /// <summary>Occurs when the value changes.</summary>
        public event ValueChangedHandler ValueChanged
        {
            add => _valueChanged += value;
            remove => _valueChanged -= value;
        }

        /// <summary>Raises the ValueChanged event.</summary>
        protected virtual void OnValueChanged(EventArgs e) => _valueChanged?.Invoke(this, e);

        void RaiseValueChanged() => OnValueChanged(new EventArgs());
        #endregion

        #region Component Designer generated code
        /// <inheritdoc/>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Design-time sizes and fonts. OnResize replaces them as soon as the control is resized.
        /// </summary>
        void InitializeComponent()
        {
            btnDec = new Button();
            btnInc = new Button();
            lValue = new Label();

            SuspendLayout();

            btnDec.FlatStyle = FlatStyle.System;
            btnDec.Location = new Point(0, 0);
            btnDec.Name = "BtnDec";
            btnDec.Size = new Size(43, 53);
            btnDec.TabIndex = 0;
            btnDec.Text = "-";
            btnDec.UseVisualStyleBackColor = true;

            btnInc.FlatStyle = FlatStyle.System;
            btnInc.Font = new Font("Microsoft Sans Serif", 6.792453F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnInc.Location = new Point(87, 0);
            btnInc.Name = "BtnInc";
            btnInc.Size = new Size(42, 53);
            btnInc.TabIndex = 1;
            btnInc.Text = "+";
            btnInc.UseVisualStyleBackColor = true;

            lValue.BackColor = SystemColors.Control;
            lValue.Font = new Font("Microsoft Sans Serif", 7.471698F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lValue.Location = new Point(49, 1);
            lValue.Name = "lValue";
            lValue.Padding = new Padding(2);
            lValue.Size = new Size(32, 51);
            lValue.TabIndex = 3;
            lValue.Text = "0";
            lValue.TextAlign = ContentAlignment.MiddleCenter;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lValue);

            Controls.Add(btnInc);
            Controls.Add(btnDec);

            Name = "NumericLeftRight";
            Padding = new Padding(1);
            Size = new Size(129, 53);

            ResumeLayout(false);
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// List box that, on mouse enter, shows a copy of itself on the host form, at least as wide as
    /// itself. The copy's drawing and mouse events are re-raised on this control.
    /// </summary>
    public class PopupListBox : ListBox
    {
        #region Declarations
        private int _popupWidth;
        private bool _popupEnabled;
        private Form _hostForm;
        private PopupList lbPopup = new PopupList();
        #endregion

        #region Constructor
        /// <summary>
        /// The overlay's draw, measure and mouse events are forwarded to this control's own
        /// handlers, so subscribers only need to attach here. Mouse coordinates stay relative to
        /// the overlay.
        /// </summary>
        public PopupListBox()
        {
            lbPopup.Visible = false;
            lbPopup.DrawItem += LbPopup_DrawItem;
            lbPopup.MeasureItem += LbPopup_MeasureItem;
            lbPopup.HideRequested += LbPopup_HideRequested;
            lbPopup.MouseDown += LbPopup_MouseDown;
            lbPopup.MouseMove += LbPopup_MouseMove;
            lbPopup.MouseUp += LbPopup_MouseUp;
            lbPopup.MouseClick += LbPopup_MouseClick;
        }
        #endregion

        #region Event Handlers
        private void LbPopup_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            OnMeasureItem(e);
        }

        private void LbPopup_MouseClick(object sender, MouseEventArgs e)
        {
            OnMouseClick(e);
        }

        private void LbPopup_MouseUp(object sender, MouseEventArgs e)
        {
            OnMouseUp(e);
        }

        private void LbPopup_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(e);
        }

        private void LbPopup_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        private void LbPopup_HideRequested(object sender, EventArgs e)
        {
            // The scroll position is copied back before hiding, so this list shows where the
            // overlay was left.
            TopIndex = lbPopup.TopIndex;
            lbPopup.Visible = false;
        }

        private void LbPopup_DrawItem(object sender, DrawItemEventArgs e)
        {
            OnDrawItem(e);
        }
        #endregion

        #region Properties
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // BackColor and DrawMode are mirrored onto the overlay so both draw alike.
                base.BackColor = value;
                lbPopup.BackColor = value;
            }
        } //end Backcolor

        protected override void OnGotFocus(EventArgs e)
        {
            //Make the text box to get focus and let the listbox get mouse events
            if (lbPopup.Visible)
            {
                lbPopup.Focus();
            }
            else
            {
                base.OnGotFocus(e);
            }
        } //end OnGotFocus

        public int GetItemIndexAt(Point pt)
        {
            int i;
            // The point must be in the coordinates of whichever list is currently visible. 65535
            // is treated like -1.
            if (lbPopup.Visible)
            {
                i = lbPopup.IndexFromPoint(pt);
            }
            else
            {
                i = IndexFromPoint(pt);
            }

            if (i == -1 || i == 65535)
            {
                return -1;
            }
            else
            {
                return i;
            }
        } //end GetItemIndexAt

        /// <summary>
        /// Returns the overlay while it is visible, otherwise this list.
        /// </summary>
        public ListBox GetActiveListBox()
        {
            if (lbPopup.Visible == false)
            {
                return this;
            }
            else
            {
                return lbPopup;
            }
        } //end GetActiveListBox

        public Form HostForm
        {
            get
            {
                return _hostForm;
            }
            set
            {
                _hostForm = value;
                if (_hostForm != null)
                {
                    // The overlay must live on the form to be drawn above sibling controls.
                    // HostForm must be set before PopupEnabled has a visible effect.
                    _hostForm.Controls.Add(lbPopup);
                    lbPopup.BringToFront();
                }
            }
        } //end HostForm

        /// <summary>
        /// Adds the offsets of every ancestor below the form. A list at (10,20) inside a panel at
        /// (100,50) ends at (110,70) in form coordinates.
        /// </summary>
        private Point FindLocationOnForm(Control c, int x, int y)
        {
            while (!(c.Parent == null))
            {
                if (!(c.Parent is Form))
                {
                    c = c.Parent;
                    x = x + c.Left;
                    y = y + c.Top;
                }
                else
                {
                    break;
                }
            }

            return new Point(x, y);
        } //end FindLocationOnForm

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (PopupEnabled)
            {
                lbPopup.SuspendLayout();
                lbPopup.Location = FindLocationOnForm(this, Left, Top);
                //Make sure the drop down list is wider than the textbox
                if (_popupWidth < this.Width)
                {
                    _popupWidth = this.Width;
                }
                lbPopup.Size = new Size(_popupWidth, this.Height);
                // Items are recopied on every mouse enter, so changes made to this list since the
                // last show appear in the overlay.
                lbPopup.Items.Clear();
                lbPopup.Items.AddRange(this.Items);
                lbPopup.TopIndex = this.TopIndex;
                lbPopup.ResumeLayout();
                lbPopup.Visible = true;
                lbPopup.Focus();
            }
        } //end OnMouseEnter

        //Overrides Windows.Forms.ListBox DrawMode to use this control.
        public override DrawMode DrawMode
        {
            get
            {
                return base.DrawMode;
            }
            set
            {
                base.DrawMode = value;
                lbPopup.DrawMode = value;
            }
        } //end DrawMode

        public int PopupWidth
        {
            get
            {
                return _popupWidth;
            }
            set
            {
                _popupWidth = value;
            }
        } //end PopupWidth

        public bool PopupEnabled
        {
            get
            {
                return _popupEnabled;
            }
            set
            {
                _popupEnabled = value;
            }
        } //end PopupEnabled
        #endregion
    }
}
