using System.Collections.Generic;

namespace FilterEditor
{
    class TreeLayout : LayoutBase
    {
        private List<int> order;

        protected override void SortUnits()
        {
            if (positions != null)
                RestorePositions();
            base.SortUnits();
            SavePositions();
        }

        protected override void PlaceUnits()
        {
            // This hides the base NormalizeOrigin. Here it builds the predecessor table, and the
            // base call in FitSize still shifts coordinates afterwards.
            NormalizeOrigin();

            placedUnits.Add(centerUnit);

            for (int i = 1; i < units.Count; ++i)
            {
                int second = order[i];
                double dX, dY;
                ComputeDirection(positions[i].X, positions[i].Y,
                    positions[second].X, positions[second].Y,
                    out dX, out dY);
                units[i].SetOffsetX(units[second].OffsetX());
                units[i].SetOffsetY(units[second].OffsetY());
                SlideUnit(units[i], dX, dY, spacing.Width, false);
                placedUnits.Add(units[i]);
            }
        }

        // determines for every brigade the nearest of its predecessors
        protected new void NormalizeOrigin()
        {
            order = new List<int>();
            order.Add(0);
            for (int i = 1; i < units.Count; ++i)
                order.Add(FindNearestIndex(units[i], units, i - 1));
        }
    }
}
