using System.Collections.Generic;
using System.Drawing;
using App;

namespace FilterEditor
{
    /// <summary>
    /// Rows inside a padded box: items go left to right and wrap to a new row when the next one
    /// would pass the width. The size is the area the items use plus the padding.
    /// </summary>
    internal class BoundedLayoutBase : DisplaySizeProvider
    {
        private Size size;
        /// <summary>
        /// Margins around the items, read through Left, Top, Right and Bottom (as made by
        /// Rectangle.FromLTRB).
        /// </summary>
        private Rectangle padding;
        /// <summary>
        /// Width is the gap between items in a row; height is the gap between rows.
        /// </summary>
        internal Size spacing = DefaultSpacing;

        public static Size DefaultSpacing = new Size(10, 10);

        public BoundedLayoutBase()
            : this(Rectangle.Empty)
        {
        }

        public BoundedLayoutBase(Rectangle padding)
        {
            this.padding = padding;
        }

        public override Size FitSize(List<IUnitRecord> items, int width)
        {
            size = ComputeSize(items, width);
            return size;
        }

        /// <summary>
        /// Places the items in rows no wider than width (the room for the items, padding left out);
        /// a row always takes at least one item, so an item wider than width overflows its row.
        /// </summary>
        public virtual Size ComputeSize(List<IUnitRecord> items, int width)
        {
            int x = 0, y = 0, rowHeight = 0, right = 0, bottom = 0;
            foreach (IUnitRecord item in items)
            {
                if (x > 0 && x + item.Width() > width)
                {
                    x = 0;
                    y += rowHeight + spacing.Height;
                    rowHeight = 0;
                }
                item.SetOffsetX(padding.Left + x);
                item.SetOffsetY(padding.Top + y);
                x += item.Width() + spacing.Width;
                rowHeight = System.Math.Max(rowHeight, item.Height());
                right = System.Math.Max(right, x - spacing.Width);
                bottom = System.Math.Max(bottom, y + item.Height());
            }
            return new Size(padding.Left + right + padding.Right, padding.Top + bottom + padding.Bottom);
        }

        public override Size GetSize()
        {
            return size;
        }

        public override bool IsAutoSize()
        {
            return false;
        }

        public override Size GetDefaultSize()
        {
            return spacing;
        }

        public override void SetSize(Size spacing)
        {
            this.spacing = spacing;
        }
    }
}
