/*
 * Lays out units by wrapping each one in a cluster and spreading them all outward. It then
 * repeatedly pulls every cluster toward its nearest neighbour and merges clusters whose icons
 * overlap, so touching units move together as one block afterwards. Merging lowers the cluster
 * count, and the rounds stop once 30 or fewer clusters remain or 1000 rounds have run.
 */
using System.Collections.Generic;
using System.Drawing;
using System;

namespace FilterEditor
{
    class ClusterLayout : LayoutBase
    {
        private const int MaxRounds = 1000;

        protected override void PlaceUnits()
        {
            // Only more than 30 clusters start a squash round, so with 30 or fewer units the
            // result is just the spread layout.
            List<Cluster> clusters = new List<Cluster>();
            foreach (IUnitRecord b in units)
            {
                Cluster wrapper = new Cluster(b);
                // Shifting by twice the centre spreads units away from the origin: a 20 by 10 unit
                // at (10, 0) has centre (20, 5) and moves to (50, 10), centre (60, 15).
                wrapper.Offset(wrapper.centerX * 2, wrapper.centerY * 2);
                clusters.Add(wrapper);
            }

            // squash divisions Layout; the rounds are capped so that clusters that never touch
            // (for example items of no size) cannot keep the loop going
            for (int round = 0; clusters.Count > 30 && round < MaxRounds; round++)
            {
                foreach (Cluster point1 in clusters)
                {
                    // The list holds more than 30 clusters here, so a nearest other cluster always
                    // exists.
                    Cluster point2 = point1.FindNearestCluster(clusters);
                    double dX, dY;
                    ComputeDirection(
                        point1.centerX, point1.centerY,
                        point2.centerX, point2.centerY,
                        out dX, out dY);
                    // Each move is 10 pixels along the unit direction, and both clusters of a pair
                    // are moved toward each other (the direction points from point2 to point1).
                    dX *= 10;
                    dY *= 10;
                    // Casting truncates, so a direction component under 0.1 gives no move on that
                    // axis; as both clusters move, a pair closes by about 20 pixels per visit.
                    point1.Offset((int)-dX, (int)-dY);
                    point2.Offset((int)dX, (int)dY);
                }
                // joins brigades together to blocks
                for (int i = clusters.Count - 1; i >= 1; --i)
                    for (int j = i - 1; j >= 0; --j)
                        if (clusters[i].Overlaps(clusters[j]))
                        {
                            // Merging runs after the move pass, outside the foreach over the same
                            // list. It walks from the end, so RemoveAt(i) does not shift clusters
                            // that are still to be checked.
                            clusters[j].Merge(clusters[i]);
                            clusters.RemoveAt(i);
                            break;
                        }
            }
        }
    }

    /// <summary>
    /// Fasst Brigaden zu einem gemeinsam bewegten Block zusammen.
    /// </summary>
    class Cluster
    {
        /// <summary>
        /// Integer centre of the cluster: for one unit its icon centre, after a merge the average
        /// of its members' centres.
        /// </summary>
        internal int centerX;
        internal int centerY;
        private List<IUnitRecord> members = new List<IUnitRecord>();

        public Cluster(IUnitRecord unit)
        {
            members.Add(unit);
            centerX = unit.OffsetX() + unit.Width() / 2;
            centerY = unit.OffsetY() + unit.Height() / 2;
        }

        /// <summary>
        /// Checks every member of one cluster against every member of the other, using icon
        /// rectangles with no margin.
        /// </summary>
        internal bool Overlaps(Cluster other)
        {
            for (int i = 0; i < members.Count; i++)
                for (int j = 0; j < other.members.Count; j++)
                {
                    IUnitRecord first = members[i];
                    IUnitRecord second = other.members[j];
                    Rectangle firstRect = new Rectangle(first.OffsetX(), first.OffsetY(), first.Width(), first.Height());
                    Rectangle secondRect = new Rectangle(second.OffsetX(), second.OffsetY(), second.Width(), second.Height());
                    if (firstRect.IntersectsWith(secondRect))
                        return true;
                }
            return false;
        }

        /// <summary>
        /// The centre is recomputed from all members' current places with integer division; e.g.
        /// member centres at X 10 and 21 give 31 / 2 = 15.
        /// </summary>
        internal void Merge(Cluster other)
        {
            members.AddRange(other.members);
            centerX = 0;
            centerY = 0;
            foreach (IUnitRecord unit in members)
            {
                centerX += unit.OffsetX() + unit.Width() / 2;
                centerY += unit.OffsetY() + unit.Height() / 2;
            }
            centerX /= members.Count;
            centerY /= members.Count;
        }

        /// <summary>
        /// Moves all members and the centre by the same amount, so the centre needs no
        /// recomputation.
        /// </summary>
        internal void Offset(int dX, int dY)
        {
            foreach (IUnitRecord unit in members)
            {
                unit.SetOffsetX(unit.OffsetX() + dX);
                unit.SetOffsetY(unit.OffsetY() + dY);
            }
            centerX += dX;
            centerY += dY;
        }

        /// <summary>
        /// Measures distance between integer centres; returns null when the list holds no other
        /// cluster.
        /// </summary>
        internal Cluster FindNearestCluster(List<Cluster> clusters)
        {
            double shortestdistance = float.MaxValue;
            Cluster shortest = null;

            foreach (Cluster cluster in clusters)
            {
                if (this == cluster)
                    continue;

                int deltaX = centerX - cluster.centerX;
                int deltaY = centerY - cluster.centerY;
                double dist = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

                if (dist < shortestdistance)
                {
                    shortestdistance = dist;
                    shortest = cluster;
                }
            }
            return shortest;
        }
    }
}
