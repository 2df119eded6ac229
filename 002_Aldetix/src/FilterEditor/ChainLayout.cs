/*
 * Places each unit onto the nearest unit already placed and pushes it outward until it no longer
 * touches any placed unit. The push direction comes from the positions saved before placement, so
 * repeated layouts of the same items start from the same arrangement.
 */
namespace FilterEditor
{
    class ChainLayout : LayoutBase
    {
        protected override void SortUnits()
        {
            // Positions is null after the item set changes; otherwise units first return to their
            // saved spots.
            if (positions != null)
                RestorePositions();
            base.SortUnits();
            SavePositions();
        }

        protected override void PlaceUnits()
        {
            placedUnits.Add(centerUnit);

            // loop through remaining points
            for (int i = 1; i < units.Count; ++i)
            {
                // nearest already placed brigade
                int secondPoint = FindNearestIndex(units[i], placedUnits, placedUnits.Count - 1);
                double dX, dY;
                ComputeDirection(
                    positions[i].X, positions[i].Y,
                    positions[secondPoint].X, positions[secondPoint].Y,
                    out dX, out dY);

                units[i].SetOffsetX(units[secondPoint].OffsetX());
                units[i].SetOffsetY(units[secondPoint].OffsetY());
                SlideUnit(units[i], dX, dY, spacing.Width, false);
                placedUnits.Add(units[i]);
            }
        }
    }
}
