using System.Drawing;
using System.Collections.Generic;

namespace FilterEditor
{
    internal class GridLayout : BoundedLayoutBase
    {
        public GridLayout(Rectangle rectangle)
            : base(rectangle)
        {
        }
        public GridLayout()
            : base()
        {
        }
        /// <summary>
        /// Aims at a roughly square grid: the column count is the rounded square root of the item
        /// count. Example: 10 items give 3 columns of average width plus gaps, minus one trailing
        /// gap.
        /// </summary>
        public override Size ComputeSize(List<IUnitRecord> items, int width)
        {
            double squares = System.Math.Round(System.Math.Sqrt(items.Count));
            int avarageSize = AverageWidth(items);

            width = (int)((avarageSize + spacing.Width) * squares - spacing.Width);

            return base.ComputeSize(items, width);
        }

        /// <summary>
        /// Integer average of item widths; 0 for an empty list.
        /// </summary>
        int AverageWidth(List<IUnitRecord> items)
        {
            int i = 0, j = 0;
            foreach (IUnitRecord item in items)
            {
                i += item.Width();
                j++;
            }
            return j == 0 ? 0 : i/j;
        }
    }
}
