using System.Windows.Forms;

namespace NumericLeftRight
{
    /// <summary>Radio button that raises an event when it is double-clicked.</summary>
    public class DoubleClickRadioButton : RadioButton
    {
        /// <summary>Occurs when the radio button is double-clicked with the mouse.</summary>
        public event MouseEventHandler MouseDoubleClicked;

        public DoubleClickRadioButton()
        {
            // Both styles are switched on so that RadioButton raises double-click events at all.
            SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
        }

        /// <inheritdoc/>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Raised after the base, so MouseDoubleClick handlers run first.
            MouseDoubleClicked?.Invoke(this, e);
        }
    }
}
