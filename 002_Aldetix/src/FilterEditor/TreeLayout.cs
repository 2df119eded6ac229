/*
 * Like the chain layout, but each unit's anchor is fixed before any move: the nearest among the
 * units ahead of it in the sorted order, measured at the saved positions. The unit is then placed
 * on that anchor and pushed outward.
 */
using System.Collections.Generic;

namespace FilterEditor
{
    class TreeLayout : LayoutBase
    {
        private List<int> predecessors;

        protected override void SortUnits()
        {
            if (positions != null)
                RestorePositions();
            base.SortUnits();
            SavePositions();
        }

        protected override void PlaceUnits()
        {
            // Builds the predecessor table; the base NormalizeOrigin call in FitSize still shifts
            // coordinates afterwards.
            FindPredecessors();

            placedUnits.Add(centerUnit);

            for (int i = 1; i < units.Count; ++i)
            {
                int second = predecessors[i];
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
        protected void FindPredecessors()
        {
            // Entry 0 belongs to the centre unit and is never used; every other entry is below i,
            // so its unit is already placed when i comes up.
            predecessors = new List<int>();
            predecessors.Add(0);
            for (int i = 1; i < units.Count; ++i)
                predecessors.Add(FindNearestIndex(units[i], units, i - 1));
        }
    }
}
