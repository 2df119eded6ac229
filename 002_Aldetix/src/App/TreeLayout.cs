/*
 * Lays out records as trees in rows. Each record's row is chosen from the record before it in the
 * input list. Widths are then summed from the bottom row upward so every parent gets a slot wide
 * enough for its children, and positions are set from the top, centring each record in its slot.
 * Top-level trees go left to right and wrap into a new band past the width limit. Records flagged
 * as detached are then moved into a column at the left edge, with everything else shifted right.
 * The rows in visited, maxSize and WIDTH_RESTRICTION are instance state filled by FitSize and read
 * by the private steps in the order FitSize calls them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FilterEditor;
using C;
using Aldetix.Common;
using System.Windows.Forms;

namespace App
{
    /// <summary>
    /// A DisplaySizeProvider whose editable size is the spacing and whose result size is the
    /// bounding box computed by FitSize.
    /// </summary>
    class TreeLayout : DisplaySizeProvider
    {
        /// <summary>
        /// Row width limit from the last FitSize call; only the top row of trees wraps against it.
        /// </summary>
        private int WIDTH_RESTRICTION;

        /// <summary>
        /// Order matter - e.g. first align then move by childarea right
        /// </summary>
        private List<List<IUnitRecord>> visited;

        /// <summary>
        /// Bounding box, from the origin, of all placed records; reset by each FitSize and returned
        /// by GetSize.
        /// </summary>
        private Size maxSize;

        /// <summary>
        /// Offset for elements
        /// </summary>
        internal Size Spacing = DefaultSpacing;

        public TreeLayout()
        {
        }

        /// <summary>
        /// Size is a struct, so Spacing holds its own copy and SetSize leaves this default
        /// unchanged.
        /// </summary>
        public static Size DefaultSpacing = new Size(10, 40);

        /// <summary>
        /// Applies the tree layout to the elements
        /// </summary>
        /// <param name="Elems">List of elements - shapes and connectors to be layouted - all are assumed to be connected to be layout</param>
        /// <param name="WIDTH_RESTRICTION">maximum width of a row before it wraps</param>
        public override Size FitSize(List<IUnitRecord> Elems, int WIDTH_RESTRICTION)
        {
            // Reset first so that an empty list yields a 0 by 0 size.
            maxSize = new Size(0, 0);
            if (Elems.Count > 0)
            {
                this.WIDTH_RESTRICTION = WIDTH_RESTRICTION;
                // Row 0 exists before the first record is placed; deeper rows are added as records
                // reach them.
                visited = new List<List<IUnitRecord>>();
                visited.Add(new List<IUnitRecord>());

                // Rows must be filled before widths are summed, and widths must be final before
                // anything is placed.
                PrepareVisitedList(Elems);
                TransformPositions();
                AlignCoordinates();

                // Detached items are laid out in the tree first, so that their subordinates keep
                // their places; then the tree is shifted right and they are moved to the column.
                List<IUnitRecord> detachedShapes = gatherDetachedShapes(Elems);
                if (detachedShapes.Count > 0)
                {
                    // The shift is the widest detached record plus this gap, e.g. widths 80 and
                    // 120 with spacing 10 move the tree right by 120 + 62 = 182.
                    int DELTA = Spacing.Width + 52;
                    MoveByChildArea(Elems, GetMaxWidth(detachedShapes) + DELTA);
                    MoveInSeparateColumn(Elems, detachedShapes);
                }
            }
            return maxSize;
        }

        public override Size GetSize()
        {
            return maxSize;
        }

        /// <summary>
        /// Puts each record whose IsReserve is true into a row of visited, judging only from the
        /// record before it, so the order of Elems decides the rows. A child of the previous record
        /// goes one row down. A record with the 2 bit in Flags that shares the previous record's
        /// Commander goes one row down too, stacking siblings. A record with another Commander
        /// moves by the difference of the GetDepth values against the current top record, e.g.
        /// previous at 3 and this one at 2 goes up one row. Otherwise it stays in the previous
        /// record's row.
        /// </summary>
        private void PrepareVisitedList(List<IUnitRecord> Elems)
        {
            int currentLevel = 0;
            int fromWidth = 0;
            IUnitRecord previous = null;
            IUnitRecord moveFrom = null;
            foreach (IUnitRecord t in Elems)
            {
                if (t.IsReserve())
                {
                    int level;
                    if (previous != null)
                    {
                        if (t.Commander() == previous)
                        {
                            // Position shape as its parent has one Child
                            currentLevel++;
                            if (visited.Count < currentLevel + 1)
                                visited.Add(new List<IUnitRecord>());
                        }
                        else if ((t.Flags() & 2L) > 0
                            && t.Commander() == previous.Commander())
                        {
                            // Position shape in the same column

                            fromWidth++;
                            currentLevel++;
                            if (visited.Count < currentLevel + 1)
                                visited.Add(new List<IUnitRecord>());
                        }
                        else if (t.Commander() != previous.Commander() && moveFrom != null)
                        {
                            // Position shape in other column

                            level = t.GetDepth(moveFrom);
                            // Zero from GetDepth means the record is not under the current top
                            // record, so it starts a new tree in row 0.
                            if (level == 0)
                            {
                                currentLevel = 0;
                                moveFrom = t;
                            }
                            else
                            {
                                int diffLevel = previous.GetDepth(moveFrom);
                                currentLevel += (level - diffLevel);
                            }
                        }
                    }
                    visited[currentLevel].Add(t);
                    previous = t;
                    // Each record placed in row 0 becomes the reference for GetDepth of the
                    // records after it.
                    if (currentLevel == 0)
                    {
                        moveFrom = t;
                    }
                }
            }
        }

        /// <summary>
        /// Sets SubtreeWidth, the slot each record needs. Every record starts with its own width,
        /// and a parent takes the sum of its children's slots plus gaps when that is larger, e.g.
        /// children of 60 and 50 with spacing 10 give 120, which replaces a parent width of 80.
        /// </summary>
        private void TransformPositions()
        {
            foreach (List<IUnitRecord> row in visited)
            {
                foreach (IUnitRecord t in row)
                {
                    t.SetSubtreeWidth(t.Width());
                }
            }

            // Rows are walked bottom-up from the second-last one so each child's width (SubtreeWidth) is
            // final before its parent sums it.
            int level = visited.Count - 2;
            int rowWidth, currentRowWidth;
            List<IUnitRecord> childs;
            for (; level >= 0; level--)
            {
                foreach (IUnitRecord t in visited[level])
                {
                    rowWidth = 0;
                    childs = GetChilds(t, level);
                    foreach (IUnitRecord child in childs)
                    {
                        rowWidth += child.SubtreeWidth();
                    }
                    // With no children this is minus one gap, so with positive spacing a leaf
                    // keeps its own width.
                    rowWidth += ((childs.Count - 1) * Spacing.Width);

                    // Autoresize (e.g. generalizations)
                    if (rowWidth > t.Width())
                    {
                        t.SetSubtreeWidth(rowWidth);
                    }

                }
            }
        }

        /// <summary>
        /// Tree allignment
        /// </summary>
        private void AlignCoordinates()
        {
            // One x cursor per row, holding where the next slot in that row starts.
            int[] rowXNodeValue = new int[visited.Count];
            int rowY = 0;
            int maxRowY = 0;
            int height;
            foreach (IUnitRecord e in visited[0])
            {
                Boolean wrap = rowXNodeValue[0] + e.SubtreeWidth() > WIDTH_RESTRICTION;
                // The first tree of a band never wraps, even when it alone is wider than the
                // limit.
                if (rowXNodeValue[0]>0)
                {
                    if (wrap)
                    {
                        // maxRowY comes from GetYaxis, which already ends with one gap, so bands
                        // are parted by the tallest tree plus a second gap.
                        rowY += (maxRowY + Spacing.Height);
                        rowXNodeValue = new int[visited.Count];
                        maxRowY = 0;
                    }
                }
                // Width() is the item's own width and SubtreeWidth() the width of its slot, so this centres
                // the item in its slot, e.g. slot 130 and width 50 put it 40 in.
                e.SetOffsetX(rowXNodeValue[0] + (e.SubtreeWidth() - e.Width())/2);
                    e.SetOffsetY(rowY);

                rowXNodeValue[0] += (e.SubtreeWidth() + Spacing.Width);
                GrowMaxSize(e);
                // Height of the whole tree under this root, stored as its SubtreeHeight and used
                // to size the band.
                height = GetYaxis(e, 0);
                e.SetSubtreeHeight(height);
                if (height > maxRowY)
                {
                    maxRowY = height;
                }
            }

            IUnitRecord parent = null;
            // In lower rows the children of one parent are laid out left to right from the left
            // edge of the parent's slot.
            for (int row = 1; row < visited.Count; row++)
            {
                parent = null;
                foreach (IUnitRecord child in visited[row])
                {
                    // The cursor is reset only when the Commander changes, so children of one
                    // parent must be adjacent in the row; the first record of each row always
                    // resets because parent starts as null.
                    if (child.Commander() != parent)
                    {
                        parent = child.Commander();
                        // Parent's centre minus half its slot, e.g. x 100, width 50 and slot 130
                        // give 125 - 65 = 60.
                        rowXNodeValue[row] = parent.OffsetX() + parent.Width() / 2 - parent.SubtreeWidth() / 2;
                       
                    }
                         child.SetOffsetX(rowXNodeValue[row] + (child.SubtreeWidth() - child.Width())/2);
                    
                    // Each child sits one gap below the bottom of its parent, whatever band the
                    // parent is in.
                    child.SetOffsetY(parent.OffsetY() + parent.Height() + Spacing.Height);
                    rowXNodeValue[row] += (child.SubtreeWidth() + Spacing.Width);
                    GrowMaxSize(child);
                }
            }
        }

        /// <summary>
        /// Grows maxSize to reach the right and bottom edges of the item.
        /// </summary>
        private void GrowMaxSize(IUnitRecord t)
        {
            if (t.OffsetX() + t.Width() > maxSize.Width)
            {
                maxSize.Width = t.OffsetX() + t.Width();
            }
            if (t.OffsetY() + t.Height() > maxSize.Height)
            {
                maxSize.Height = t.OffsetY() + t.Height();
            }
        }

        /// <summary>
        /// Returns a tree's height including a trailing gap: the node's height plus its tallest
        /// child tree, or plus one gap for a leaf, e.g. a 30-high root over one 20-high leaf with
        /// spacing 40 gives 30 + 60 + 40 = 130.
        /// </summary>
        private int GetYaxis(IUnitRecord node, int Level)
        {
            List<IUnitRecord> Childs = GetChilds(node, Level);
            if (Childs.Count > 0)
            {
                int MaxChildH = 0;
                foreach (IUnitRecord t in Childs)
                {
                    int ch = GetYaxis(t, Level + 1);
                    if (ch > MaxChildH)
                    {
                        MaxChildH = ch;
                    }
                }
                return node.Height() + MaxChildH + Spacing.Height;
            }
            else
            {
                return node.Height() + Spacing.Height;
            }
        }

        /// <summary>
        /// Children are the records of the next row whose Commander is Node; the last row has none.
        /// </summary>
        private List<IUnitRecord> GetChilds(IUnitRecord Node, int Level)
        {
            List<IUnitRecord> Childs = new List<IUnitRecord>();
            if (Level < visited.Count - 1)
            {
                foreach (IUnitRecord t in visited[Level + 1])
                {
                    if (t.Commander() == Node)
                    {
                        Childs.Add(t);
                    }
                }
            }
            return Childs;
        }

        /// <summary>
        /// Places detached records at x 0 in list order, each vertically between its first and last
        /// connected record and never above the bottom of the previous detached record plus a gap.
        /// </summary>
        private void MoveInSeparateColumn(List<IUnitRecord> Elems, List<IUnitRecord> detachedShapes)
        {
            int moveTo = 0;
            IUnitRecord[] connected;
            foreach (IUnitRecord t in detachedShapes)
            {
                connected = findParentMinMax(Elems, t);

                t.SetOffsetX(0);
                if (connected[1] != null)
                {
                    // Midpoint of the two Y values, e.g. 100 and 300 give 200; these are the first
                    // and last matches in Elems order, not necessarily the highest and lowest.
                    t.SetOffsetY(connected[0].OffsetY() + (connected[1].OffsetY() - connected[0].OffsetY()) / 2);
                }
                else if (connected[0] != null)
                {
                    t.SetOffsetY(connected[0].OffsetY());
                }
                else
                {
                    // Connected to nothing: it simply goes below the previous detached item.
                    t.SetOffsetY(moveTo);
                }
                // Pushes the record down so it does not overlap the detached record above it.
                if (t.OffsetY() < moveTo)
                {
                    t.SetOffsetY(moveTo);
                }

                // A record with no connections still starts at this value, so it lands directly
                // below the previous detached record.
                moveTo = t.OffsetY() + t.Height() + Spacing.Height;
                GrowMaxSize(t);
            }
        }

        /// <summary>
        /// Gets min and max node connected with the detached one
        /// </summary>
        private static IUnitRecord[] findParentMinMax(List<IUnitRecord> Elems, IUnitRecord Detached)
        {
            // A record counts as connected when its GetDepth against Detached is not zero; index 1
            // is overwritten by each later match, so it ends as the last one and stays null with
            // fewer than two matches.
            IUnitRecord[] connected = new IUnitRecord[2];
            foreach (IUnitRecord t in Elems)
            {
                if (t.GetDepth(Detached) != 0)
                {
                    if (connected[0] == null)
                    {
                        connected[0] = t;
                    }
                    else
                    {
                        connected[1] = t;
                    }
                }
            }
            return connected;
        }

        /// <summary>
        /// Shifts every record in elems, laid out or not, and widens maxSize by the same amount.
        /// </summary>
        private void MoveByChildArea(List<IUnitRecord> elems, int WidthMove)
        {
            foreach (IUnitRecord t in elems)
            {
                t.SetOffsetX(t.OffsetX() + WidthMove);
            }
            maxSize.Width += WidthMove;
        }

        /// <summary>
        /// Uses each record's own Width, not SubtreeWidth; gives 0 for an empty list.
        /// </summary>
        private static int GetMaxWidth(List<IUnitRecord> elems)
        {
            int maxWidth = 0;
            foreach (IUnitRecord t in elems)
            {
                if (t.Width() > maxWidth)
                {
                    maxWidth = t.Width();
                }
            }
            return maxWidth;
        }

        /// <summary>
        /// Items with bit 1 set in Flags count as detached; they stay in elems, in their places.
        /// </summary>
        private static List<IUnitRecord> gatherDetachedShapes(List<IUnitRecord> elems)
        {
            List<IUnitRecord> result = new List<IUnitRecord>();

            foreach (IUnitRecord t in elems)
            {
                if ((t.Flags() & 1L) > 0)
                {
                    result.Add(t);
                }
            }

            return result;
        }

        public override Boolean IsAutoSize()
        {
            return true;
        }

        /// <summary>
        /// The editable size of this provider is the spacing, so GetDefaultSize and SetSize read
        /// and write Spacing, which the next FitSize uses.
        /// </summary>
        public override Size GetDefaultSize()
        {
            return Spacing;
        }

        public override void SetSize(Size s)
        {
            Spacing = s;
        }

    }
}
