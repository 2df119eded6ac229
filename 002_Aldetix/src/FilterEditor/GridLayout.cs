/*
 * Sizes a bounded layout as a rough square grid: the column count is the rounded square root of
 * the item count, and together with the average item width and the spacing it gives the width
 * passed to the base ComputeSize.
 */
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
        public override Size ComputeSize(List<IUnitRecord> items, int width)
        {
            double columns = System.Math.Round(System.Math.Sqrt(items.Count));
            int averageWidth = AverageWidth(items);

            // The incoming width is replaced. Example: 10 items round to 3 columns, and an average
            // width of 60 with spacing 10 gives (60+10)*3-10 = 200.
            width = (int)((averageWidth + spacing.Width) * columns - spacing.Width);

            return base.ComputeSize(items, width);
        }

        /// <summary>
        /// Integer average of item widths; 0 for an empty list.
        /// </summary>
        int AverageWidth(List<IUnitRecord> items)
        {
            int sum = 0, count = 0;
            foreach (IUnitRecord item in items)
            {
                sum += item.Width();
                count++;
            }
            return count == 0 ? 0 : sum/count;
        }
    }
}
