/*
 * Vertical stack layout: FitSize puts each item whose IsReserve() is true below the previous one,
 * separated by the height of itemSpacing and optionally centred in the given width, and returns
 * the bounding size, which GetSize() then reports.
 */
using System.Drawing;
using System.Collections.Generic;
using App;

namespace FilterEditor
{
    internal class StackLayout : DisplaySizeProvider
    {
        Size size;
        internal bool centerItems;
        internal Size itemSpacing = defaultSpacing;

        public StackLayout(bool center)
            : base()
        {
            this.centerItems = center;
        }

        public StackLayout(bool center, int height)
            : base()
        {
            this.centerItems = center;
            this.itemSpacing = new Size(0, height);
        }

        static Size defaultSpacing = new Size(0, 80);

        public override Size GetSize()
        {
            return size;
        }
        public override Size FitSize(List<IUnitRecord> items, int width)
        {
            size = new Size();
            int y = 0;
            foreach (IUnitRecord item in items)
            {
                // Items that fail IsReserve() are skipped and keep whatever offsets they had.
                if (item.IsReserve())
                {
                    // Example: width 200, spacing height 80, and two centred items 100 wide and 30
                    // and 20 high go to (50,0) and (50,110), giving a size of 150 by 130. An item
                    // at least as wide as the width sits at 0.
                    item.SetOffsetX(item.Width() < width ? (centerItems ? (width - item.Width()) / 2 : 0) : 0);
                    item.SetOffsetY(y);

                    y += item.Height() + itemSpacing.Height;

                    if (item.OffsetX() + item.Width() > size.Width)
                    {
                        size.Width = item.OffsetX() + item.Width();
                    }
                    if (item.OffsetY() + item.Height() > size.Height)
                    {
                        size.Height = item.OffsetY() + item.Height();
                    }
                }
            }
            return size;
        }

        public override bool IsAutoSize()
        {
            return false;
        }
        public override Size GetDefaultSize()
        {
            return itemSpacing;
        }
        public override void SetSize(Size spacing)
        {
            itemSpacing = spacing;
        }
    }
}
