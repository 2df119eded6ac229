/*
 * Lays out units by sliding each one, in sorted order, toward whichever unit already placed is
 * nearest to it, not toward the centre unit as the base layout does.
 */
namespace FilterEditor
{
    /// <summary>
    /// Schiebt jede Brigade an die nächste bereits platzierte Brigade heran.
    /// </summary>
    class AdjacentLayout : LayoutBase
    {
        protected override void PlaceUnits()
        {
            placedUnits.Add(centerUnit);
            for (int i = 1; i < units.Count; ++i)
            {
                // Nearest by top-left corner, searched among placed units only.
                IUnitRecord nextPoint = FindNearestUnit(units[i], placedUnits);

                double dX, dY;
                ComputeDirection(units[i].OffsetX(), units[i].OffsetY(),
                    nextPoint.OffsetX(), nextPoint.OffsetY(), out dX, out dY);

                SlideUnit(units[i], dX, dY, spacing.Width, true);
                SlideUnit(units[i], dX, dY, spacing.Width, false);

                placedUnits.Add(units[i]);
            }
        }
    }
}
