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
                    units[i].Experience(), units[i].Morale(),
                    nextPoint.Experience(), nextPoint.Morale(),
                    out dX, out dY);

                // The icon starts exactly on its nearest neighbour and is only pushed outward, so
                // it ends at the smallest gap that clears every icon.
                units[i].SetLevel(nextPoint.Experience());
                units[i].SetMorale(nextPoint.Morale());
                SlideUnit(units[i], dX, dY, spacing.Width, false);
                
                placedUnits.Add(units[i]);
            }
        }
    }
}
