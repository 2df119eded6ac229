using System;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    /// <summary>
    /// A small slider on a tool strip (the main window's layout ratio): a track of a set length
    /// with a thumb, whose value runs from 0 at the left end to 1 at the right end. Pressing or
    /// dragging on the item moves the thumb; the value-changed handlers run once the mouse is
    /// released on another value. SetValue moves the thumb without running them.
    /// </summary>
    internal class OutlinerFilter : ToolStripItem
    {
        private const int TrackHeight = 6;
        private const int ThumbWidth = 5;
        private const int ThumbHeight = 16;

        private float value;
        private float valueAtPress;
        private bool dragging;
        private int trackLength = 25;
        private Color barColor = Color.DodgerBlue;
        private Color highlightColor = Color.DeepSkyBlue;
        private Color trackColor = SystemColors.ControlLight;
        private Color selectedTrackColor = SystemColors.ControlDark;
        private event EventHandler valueChanged;
        private static readonly bool OnMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// The item keeps the size it is given (its text is not shown).
        /// </summary>
        internal OutlinerFilter()
        {
            AutoSize = false;
        }

        /// <summary>The colour of the thumb.</summary>
        internal void SetBarColor(Color color)
        {
            barColor = color;
            Invalidate();
        }

        /// <summary>The colour of the thumb while the mouse is over the item or drags it.</summary>
        internal void SetHighlightColor(Color color)
        {
            highlightColor = color;
            Invalidate();
        }

        /// <summary>The colour of the track.</summary>
        internal void SetBackColor(Color color)
        {
            trackColor = color;
            Invalidate();
        }

        /// <summary>The colour of the track while the mouse is over the item.</summary>
        internal void SetSelectedBackColor(Color color)
        {
            selectedTrackColor = color;
            Invalidate();
        }

        /// <summary>The length of the track in pixels; the thumb's centre moves along it.</summary>
        internal void SetTrackLength(int length)
        {
            trackLength = Math.Max(length, 1);
            Invalidate();
        }

        /// <summary>Moves the thumb to the value (kept within 0 and 1).</summary>
        internal void SetValue(float newValue)
        {
            value = Math.Max(0f, Math.Min(1f, newValue));
            Invalidate();
        }

        /// <summary>The value the slider stands at.</summary>
        internal float GetValue()
        {
            return value;
        }

        internal void AddValueChanged(EventHandler handler)
        {
            valueChanged += handler;
        }

        /// <summary>The track, centred in the item.</summary>
        private Rectangle Track()
        {
            return new Rectangle((Width - trackLength) / 2, (Height - TrackHeight) / 2, trackLength, TrackHeight);
        }

        private float ValueAt(int x)
        {
            // Mono's ToolStrip hands its items the mouse in the strip's coordinates, not the item's.
            if (OnMono)
            {
                x -= Bounds.Left;
            }
            return Math.Max(0f, Math.Min(1f, (x - Track().Left) / (float)trackLength));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (Enabled && e.Button == MouseButtons.Left)
            {
                dragging = true;
                valueAtPress = value;
                SetValue(ValueAt(e.X));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging)
            {
                SetValue(ValueAt(e.X));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (dragging)
            {
                dragging = false;
                SetValue(ValueAt(e.X));
                if (value != valueAtPress && valueChanged != null)
                {
                    valueChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Mono's ToolStrip hands the rest of a drag that leaves the item to no item, and the
        /// leave carries that move's mouse (in the strip's coordinates): the drag ends there.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (dragging && e is MouseEventArgs)
            {
                OnMouseUp((MouseEventArgs)e);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle track = Track();
            using (Brush brush = new SolidBrush(Selected ? selectedTrackColor : trackColor))
            {
                e.Graphics.FillRectangle(brush, track);
            }
            e.Graphics.DrawRectangle(SystemPens.ControlDark, track);
            int x = track.Left + (int)Math.Round(value * trackLength) - ThumbWidth / 2;
            Rectangle thumb = new Rectangle(x, (Height - ThumbHeight) / 2, ThumbWidth, ThumbHeight);
            Color thumbColor = !Enabled ? SystemColors.ControlDark : (Selected || dragging ? highlightColor : barColor);
            using (Brush brush = new SolidBrush(thumbColor))
            {
                e.Graphics.FillRectangle(brush, thumb);
            }
            e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, thumb);
        }
    }
}
