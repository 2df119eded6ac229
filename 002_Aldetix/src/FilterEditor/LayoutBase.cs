using System.Collections.Generic;
using System.Drawing;
using System;
using App;

namespace FilterEditor
{
    //
    //  Basis-Implementierung: schiebt die Brigaden an die mittigste Brigade heran
    //
    class LayoutBase : DisplaySizeProvider
    {
        /// <summary>
        /// Size computed by the last FitSize call; GetSize returns it without recomputing.
        /// </summary>
        private Size layoutSize;
        protected Point[] positions;
        internal IUnitRecord centerUnit;
        protected List<IUnitRecord> units;
        protected List<IUnitRecord> placedUnits;
        /// <summary>
        /// Width is used as the slide step in pixels; SetSize replaces it and GetDefaultSize
        /// returns it.
        /// </summary>
        internal Size spacing = DefaultSpacing;

        public static Size DefaultSpacing = new Size(10, 10);
        /// <summary>
        /// Margin added around a moving icon, so placed icons keep at least this gap between them.
        /// </summary>
        protected static Size CollisionMargin = new Size(5, 5);

        /// <summary>
        /// The unit list is copied on the first call and again whenever the items change; calls
        /// with the same items keep laying out that same list (and its saved positions). The steps
        /// run in order: sort by distance to the centre unit, place, then shift so the smallest X
        /// and Y become 0. No items give an empty size.
        /// </summary>
        public override Size FitSize(List<IUnitRecord> brigades, int width)
        {
            if (units == null || units.Count != brigades.Count || !new HashSet<IUnitRecord>(units).SetEquals(brigades))
            {
                units = new List<IUnitRecord>(brigades);
                positions = null;
            }
            if (units.Count == 0)
            {
                layoutSize = Size.Empty;
                return layoutSize;
            }
            placedUnits = new List<IUnitRecord>();
            SortUnits();
            PlaceUnits();
            NormalizeOrigin();

            // Computed again because placement and normalization moved every icon.
            centerUnit = FindCentralUnit();

            layoutSize = ComputeBounds();
            return layoutSize;
        }

        public override Size GetSize()
        {
            return layoutSize;
        }

        protected virtual void SortUnits()
        {
            centerUnit = FindCentralUnit();

            // After sorting, the nearest units sit first; the centre unit is then put at the very
            // front, as a unit at its own place ties with it and the sort may put that one first.
            // Placement starts from index 1 on that basis.
            units.Sort(CompareToCenter);
            units.Remove(centerUnit);
            units.Insert(0, centerUnit);
        }

        // relocates all brigades around zero
        protected void NormalizeOrigin()
        {
            int minx = int.MaxValue;
            int miny = int.MaxValue;

            // find min
            foreach (IUnitRecord Point in units)
            {
                if (Point.OffsetX() < minx) minx = Point.OffsetX();
                if (Point.OffsetY() < miny) miny = Point.OffsetY();
            }

            // update
            foreach (IUnitRecord Point in units)
            {
                // OffsetX and OffsetY are the icon's X and Y; subtracting the minima makes
                // the smallest coordinate 0 on each axis.
                Point.SetOffsetX(Point.OffsetX() - minx);
                Point.SetOffsetY(Point.OffsetY() - miny);
            }
        }

        // Places the brigades around the first one, traveling from very close to very far
        protected virtual void PlaceUnits()
        {
            placedUnits.Add(centerUnit);
            for (int i = 1; i < units.Count; ++i)
            {
                double dX, dY;
                ComputeDirection(units[i].OffsetX(), units[i].OffsetY(),
                    centerUnit.OffsetX(), centerUnit.OffsetY(),
                    out dX, out dY);
                // move brigade toward the first one until it intersects
                SlideUnit(units[i], dX, dY, spacing.Width, true);
                // move brigade away from the first one until it doesnt intersects anymore
                SlideUnit(units[i], dX, dY, spacing.Width, false);

                placedUnits.Add(units[i]);
            }
        }

        /// <summary>
        /// With first set, the icon steps toward the target until it touches a placed icon;
        /// otherwise it steps away until it touches none. Coordinates build up as doubles so that
        /// fractional steps are not lost to truncation.
        /// </summary>
        protected void SlideUnit(IUnitRecord point, double deltaX, double deltaY, int factor, bool first)
        {
            // moving toward the target means stepping against the direction
            if (first) factor = -factor;
            bool intersected;
            double X = point.OffsetX();
            double Y = point.OffsetY();
            do
            {
                intersected = false;
                X += deltaX * factor;
                Y += deltaY * factor;
                point.SetOffsetX((int)X);
                point.SetOffsetY((int)Y);

                // check against all placed brigades
                foreach (IUnitRecord bs in placedUnits)
                {
                    // enlarges the moved brigade by the collision margin
                    Rectangle originalRect = new Rectangle(
                                            point.OffsetX() - CollisionMargin.Width,
                                            point.OffsetY() - CollisionMargin.Height,
                                            point.Width() + CollisionMargin.Width * 2,
                                            point.Height() + CollisionMargin.Height * 2
                    );
                    Rectangle rect = new Rectangle(
                                           bs.OffsetX(), bs.OffsetY(), bs.Width(), bs.Height()
                    );
                    intersected = intersected || rect.IntersectsWith(originalRect);
                    // The approach phase can stop at the first contact, while the retreat phase
                    // has to check every placed icon.
                    if (intersected)
                        if (first)
                            break;
                }
            } while (first ? !intersected : intersected);
        }

        protected static void ComputeDirection(int X, int Y, int fX, int fY, out double deltaX, out double deltaY)
        {
            deltaX = X - fX;
            deltaY = Y - fY;
            double normalization = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
            // Gives a unit vector pointing from the second point toward the first. Example: offset
            // (3,4) becomes (0.6,0.8).
            if (normalization > 1d)
            {
                deltaX /= normalization;
                deltaY /= normalization;
            }
            else
            {
                // points (almost) coincide, use a diagonal step
                deltaX = 1d;
                deltaY = 1d;
            }
        }

        /// <summary>
        /// Findet die mittigste Brigade im Satz
        /// </summary>
        /// <returns>Mittige Brigade</returns>
        protected virtual IUnitRecord FindCentralUnit()
        {
            float X = 0, Y = 0;

            foreach (IUnitRecord Point in units)
            {
                X += Point.OffsetX();
                Y += Point.OffsetY();
            }
            X /= units.Count;
            Y /= units.Count;
            // Example: positions (0,0), (10,0) and (20,0) give a mean of (10,0), so the middle
            // unit is returned.
            return FindNearestUnit((int)X, (int)Y, units, null, units.Count - 1);
        }

        protected IUnitRecord FindNearestUnit(IUnitRecord point, List<IUnitRecord> Brigades)
        {
            return FindNearestUnit(point.OffsetX(), point.OffsetY(), Brigades, point, Brigades.Count - 1);
        }

        protected virtual IUnitRecord FindNearestUnit(int X, int Y, List<IUnitRecord> PointList, IUnitRecord originalPoint, int MaxIndex)
        {
            // iterate through and find the one with the shortest distance
            double shortestdistance = float.MaxValue;

            IUnitRecord shortest = null;

            // MaxIndex is inclusive, so only PointList[0..MaxIndex] is searched; the result is
            // null when nothing is eligible.
            for (int i = 0; i <= MaxIndex; i++)
            {
                IUnitRecord Point = PointList[i];

                // dont check against ourselves
                if (originalPoint == Point)
                    continue;

                int deltaX = X - Point.OffsetX();
                int deltaY = Y - Point.OffsetY();

                double dist = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

                if (dist < shortestdistance)
                {
                    shortestdistance = dist;
                    shortest = Point;
                }
            }
            return shortest;
        }

        public override bool IsAutoSize()
        {
            return false;
        }

        public override Size GetDefaultSize()
        {
            return spacing;
        }

        protected Size ComputeBounds()
        {
            int maxX = int.MinValue;
            int maxY = int.MinValue;

            foreach (IUnitRecord Point in units)
            {
                int right = Point.OffsetX() + Point.Width();
                if (right > maxX) maxX = right;
                int bottom = Point.OffsetY() + Point.Height();
                if (bottom > maxY) maxY = bottom;
            }
            // Measured from 0, so it assumes NormalizeOrigin has already put the smallest
            // coordinate at 0.
            return new Size(maxX, maxY);
        }

        protected static int CompareDistance(IUnitRecord first, IUnitRecord second, IUnitRecord center)
        {
            int dX1 = first.OffsetX() - center.OffsetX();
            int dY1 = first.OffsetY() - center.OffsetY();
            double dist1 = Math.Sqrt(dX1 * dX1 + dY1 * dY1);
            int dX2 = second.OffsetX() - center.OffsetX();
            int dY2 = second.OffsetY() - center.OffsetY();
            double dist2 = Math.Sqrt(dX2 * dX2 + dY2 * dY2);
            if (dist1 < dist2)
                return -1;
            if (dist1 > dist2)
                return 1;
            return 0;
        }

        public override void SetSize(Size size)
        {
            spacing = size;
        }

        protected int FindNearestIndex(IUnitRecord point, List<IUnitRecord> PointList, int MaxIndex)
        {
            double shortestdistance = float.MaxValue;
            int shortest = -1;

            // Returns -1 when no other point lies in the range.
            for (int i = 0; i <= MaxIndex; i++)
            {
                IUnitRecord Point = PointList[i];

                // dont check against ourselves
                if (point == Point)
                    continue;

                int deltaX = point.OffsetX() - Point.OffsetX();
                int deltaY = point.OffsetY() - Point.OffsetY();

                double dist = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

                if (dist < shortestdistance)
                {
                    shortestdistance = dist;
                    shortest = i;
                }
            }
            return shortest;
        }

        /// <summary>
        /// Speichert die aktuelen X/Y-Werte der Brigaden in der Positions-Tabelle
        /// </summary>
        protected void SavePositions()
        {
            // Indexed like the units list, so it stays valid only while that order is unchanged.
            positions = new Point[units.Count];

            for (int i = 0; i < units.Count; i++)
            {
                positions[i].X = units[i].OffsetX();
                positions[i].Y = units[i].OffsetY();
            }
        }

        /// <summary>
        /// Aktuallisiert die X/Y-Werte der Brigaden aufgrund der Positions-Tabelle
        /// </summary>
        protected void RestorePositions()
        {
            for (int i = 0; i < units.Count; i++)
            {
                units[i].SetOffsetX(positions[i].X);
                units[i].SetOffsetY(positions[i].Y);
            }
        }

        private int CompareToCenter(IUnitRecord first, IUnitRecord second)
        {
            return LayoutBase.CompareDistance(first, second, centerUnit);
        }
    }
}
