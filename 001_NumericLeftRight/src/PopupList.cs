using System;
using System.Windows.Forms;

namespace NumericLeftRight
{
    /// <summary>
    /// The overlay list that PopupListBox shows on its host form. It asks to be hidden when the
    /// mouse leaves it or it loses the focus; PopupListBox does the hiding.
    /// </summary>
    public class PopupList : ListBox
    {
        /// <summary>Occurs when the overlay should be hidden.</summary>
        public event EventHandler HideRequested;

        /// <inheritdoc/>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Mono raises a MouseLeave as the overlay appears under the pointer: only a pointer
            // outside the overlay hides it.
            if (!ClientRectangle.Contains(PointToClient(MousePosition)))
                RequestHide();
        }

        /// <inheritdoc/>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            RequestHide();
        }

        void RequestHide()
        {
            if (Visible)
                HideRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
