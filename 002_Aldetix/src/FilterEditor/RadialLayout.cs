/*
 * Centre-based variant of the base layout: the central unit, the sort order and the slide
 * direction all use icon centres instead of top-left corners, so units of different sizes are
 * arranged around the middle of the central icon.
 */
using System.Collections.Generic;
using System.Drawing;
using System;

namespace FilterEditor
{
    /// <summary>
    /// Ordnet die Brigaden um die mittigste Brigade an, gemessen an den Symbolmittelpunkten.
    /// </summary>
    class RadialLayout : LayoutBase 
    {
        protected override void PlaceUnits()
        {
            placedUnits.Add(centerUnit);
            for (int i = 1; i < units.Count; i++)
            {
                IUnitRecord unit = units[i];
                double dX, dY;
                // The direction runs from the centre unit's middle to this unit's middle, using
                // integer halves of the sizes.
                ComputeDirection(
                    unit.OffsetX() + unit.Width() / 2, unit.OffsetY() + unit.Height() / 2,
                    centerUnit.OffsetX() + centerUnit.Width() / 2, centerUnit.OffsetY() + centerUnit.Height() / 2,
                    out dX, out dY);
                SlideUnit(units[i], dX, dY, spacing.Width, true);
                SlideUnit(units[i], dX, dY, spacing.Width, false);
                placedUnits.Add(units[i]);
            }
        }

        /// <summary>
        /// Averages icon centres, e.g. centres at X 10, 20 and 60 give 30, then picks the unit
        /// whose centre is nearest to that point.
        /// </summary>
        protected override IUnitRecord FindCentralUnit()
        {
            float X = 0, Y = 0;

            foreach (IUnitRecord Point in units)
            {
                X += Point.OffsetX() + Point.Width() / 2;
                Y += Point.OffsetY() + Point.Height() / 2;
            }
            X /= units.Count;
            Y /= units.Count;
            return FindNearestUnit((int)X, (int)Y, units, null, units.Count - 1);
        }

        /// <summary>
        /// Compares the given point with each candidate's centre rather than its corner; only
        /// indices 0 to MaxIndex are searched, and the unit passed as originalPoint is skipped.
        /// </summary>
        protected override IUnitRecord FindNearestUnit(int X, int Y, List<IUnitRecord> PointList, IUnitRecord originalPoint, int MaxIndex)
        {
            double shortestdistance = float.MaxValue;

            IUnitRecord shortest = null;

            for (int i = 0; i <= MaxIndex; i++)
            {
                IUnitRecord Point = PointList[i];

                // dont check against ourselves
                if (originalPoint == Point)
                    continue;

                int deltaX = X - (Point.OffsetX() + Point.Width() / 2);
                int deltaY = Y - (Point.OffsetY() + Point.Height() / 2);

                double dist = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

                if (dist < shortestdistance)
                {
                    shortestdistance = dist;
                    shortest = Point;
                }
            }
            return shortest;
        }

        /// <summary>
        /// Overridden because the base sort uses its own private comparer with corner distances;
        /// this one sorts by the centre-based CompareDistance below. The centre unit is then moved
        /// to the front, as in the base.
        /// </summary>
        protected override void SortUnits()
        {
            centerUnit = FindCentralUnit();
            units.Sort(CompareToCenter);
            units.Remove(centerUnit);
            units.Insert(0, centerUnit);
        }

        /// <summary>
        /// Hides the base comparer; returns -1, 1 or 0 by comparing the two centre distances, with
        /// the halves taken in floating point.
        /// </summary>
        protected new static int CompareDistance(IUnitRecord first, IUnitRecord second, IUnitRecord center)
        {
            // Distances between icon centres: the top-left corner plus half the size.
            double dX1 = (first.OffsetX() + first.Width() / 2.0) - (center.OffsetX() + center.Width() / 2.0);
            double dY1 = (first.OffsetY() + first.Height() / 2.0) - (center.OffsetY() + center.Height() / 2.0);
            double dist1 = Math.Sqrt(dX1 * dX1 + dY1 * dY1);
            double dX2 = (second.OffsetX() + second.Width() / 2.0) - (center.OffsetX() + center.Width() / 2.0);
            double dY2 = (second.OffsetY() + second.Height() / 2.0) - (center.OffsetY() + center.Height() / 2.0);
            double dist2 = Math.Sqrt(dX2 * dX2 + dY2 * dY2);
            if (dist1 < dist2)
                return -1;
            if (dist1 > dist2)
                return 1;
            return 0;
        }

        private int CompareToCenter(IUnitRecord first, IUnitRecord second)
        {
            return RadialLayout.CompareDistance(first, second, centerUnit);
        }
    }
}
