namespace FilterEditor
{
    /// <summary>
    /// Versucht die Divisionsdarstellung ausreichend übersichtlich zu layouten, indem
    /// die Brigadesymbole in einem gleichbleibenden kleinstmögliche Abstand "gesaugt" werden.
    /// </summary>
    class SnapLayout : LayoutBase 
    {
        protected override void PlaceUnits()
        {
            placedUnits.Add(centerUnit);
            for (int i = 1; i < units.Count; ++i)
            {
                IUnitRecord nextPoint = FindNearestUnit(units[i], placedUnits);
                double dX, dY;
                ComputeDirection(
                    units[i].OffsetX(), units[i].OffsetY(),
                    nextPoint.OffsetX(), nextPoint.OffsetY(),
                    out dX, out dY);

                // The icon starts exactly on its nearest neighbour and is only pushed outward, so
                // it ends at the smallest gap that clears every icon.
                units[i].SetOffsetX(nextPoint.OffsetX());
                units[i].SetOffsetY(nextPoint.OffsetY());
                SlideUnit(units[i], dX, dY, spacing.Width, false);
                
                placedUnits.Add(units[i]);
            }
        }
    }
}
