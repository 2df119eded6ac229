/*
 * FitSize runs a fixed sequence over shared fields: ExtractStaggered pulls flagged items out of
 * the caller's list, BuildLevels sorts the rest into rows by depth, and ComputeWidths fills
 * SubtreeWidth from the deepest row up. PositionNodes then places the top row, wrapping at
 * maxWidth, and each child row under its commander. Last, the tree is shifted right to make room
 * for the staggered column. levels, maxWidth and size only hold meaning within one FitSize call
 * run in that order. The caller's list is changed: the staggered items end up back at its front.
 */
using System.Collections.Generic;
using System.Drawing;
using App;
using C;

namespace FilterEditor
{
    /// <summary>
    /// Tree layout: each top-level item is centred over its subordinates. Items with the low
    /// Flags bit set are taken out and stacked in a column on the left.
    /// </summary>
    internal class TreeLayout2 : DisplaySizeProvider
    {
        Size size;
        /// <summary>
        /// One row per depth, rebuilt on each FitSize; row 0 holds the top-level items.
        /// </summary>
        private List<List<IUnitRecord>> levels;
        private int maxWidth;

        /// <summary>
        /// Size is a struct, so each instance's itemSpacing starts as a copy and SetSize changes
        /// only that instance.
        /// </summary>
        public static Size DefaultSpacing = new Size(10, 40);
        internal Size itemSpacing = DefaultSpacing;

        public TreeLayout2() : base() { }
        public override Size GetSize()
        {
            return size;
        }
        public override Size FitSize(List<IUnitRecord> items, int width)
        {
            size = new Size();
            // An empty list leaves size at zero and skips every step.
            if (items.Count > 0)
            {
                maxWidth = width;
                levels = new List<List<IUnitRecord>>();
                // Row 0 must exist before BuildLevels adds to levels[0].
                this.levels.Add(new List<IUnitRecord>());
                // Runs before BuildLevels, so staggered items get no row and no position from
                // PositionNodes.
                List<IUnitRecord> staggered = ExtractStaggered(items);
                BuildLevels(items);

                ComputeWidths();
                PositionNodes();
                if (staggered.Count > 0)
                {
                    
                    // Room for the staggered column: with the default spacing of 10 the gap is 62,
                    // and a widest staggered item of 80 shifts the tree right by 142.
                    int gap = itemSpacing.Width + 52;
                    ShiftRight(items, MaxWidth(staggered) + gap);

                    PositionStaggered(items, staggered);
                }

            }
            return size;
        }
        /// <summary>
        /// Relies on items arriving in depth-first order. An item whose commander is the previous
        /// item goes one row down, and a sibling of the previous item stays on its row. Otherwise
        /// GetDepth against the current top-level item decides: 0 starts a new top-level item, and
        /// any other value moves up by the depth difference, so going from depth 3 to depth 1
        /// lowers level by 2.
        /// </summary>
        private void BuildLevels(List<IUnitRecord> items)
        {
            int level = 0;
            IUnitRecord prev = null, staggerParent = null;
            foreach (IUnitRecord item in items)
            {
                if (item.IsReserve())
                {

                    if (prev != null)
                    {
                        if (item.Commander() == prev)
                        {
                            level++;
                            // Rows are added one at a time, since level only grows by one per
                            // item.
                            if (levels.Count < level + 1)
                            {
                                levels.Add(new List<IUnitRecord>());
                            }
                        }
                        else if (item.Commander() != prev.Commander() && staggerParent != null)
                        {
                            int a = item.GetDepth(staggerParent);
                            if (a == 0)
                            {
                                level = 0;
                                staggerParent = item;
                            }
                            else
                            {
                                int b = prev.GetDepth(staggerParent);
                                level -= b - a;
                            }
                        }
                    }
                    levels[level].Add(item);
                    prev = item;
                    if (level == 0)
                    {
                        staggerParent = item;
                    }
                }
            }
        }

        /// <summary>
        /// SubtreeWidth holds the width a subtree needs: its own width, or the sum of its children's widths
        /// plus gaps if that is larger. Rows are done from the deepest up, so children are finished
        /// first.
        /// </summary>
        private void ComputeWidths()
        {
            // Set with
            foreach (List<IUnitRecord> items in levels)
            {
                foreach (IUnitRecord item in items)
                {
                    // Leaves keep their own width as their subtree width.
                    item.SetSubtreeWidth(item.Width());
                }
            }
            // Calculate correct withs
            for (int i = levels.Count - 2; i >= 0; i--)
            {
                foreach (IUnitRecord item in levels[i])
                {
                    long flags = item.Flags();
                    // Items with the low flag bit keep their own width.
                    if ((flags & 1) == 0)
                    {
                        int width = 0;
                        List<IUnitRecord> subItems = GetSubItems(item, i);
                        foreach (IUnitRecord subItem in subItems)
                        {
                            width += subItem.SubtreeWidth();
                        }
                        // Example: child subtrees of 50, 60 and 40 with spacing 10 give 170, which
                        // replaces a parent width of 80. With no children the sum is minus the
                        // spacing, so the parent keeps its width.
                        width += (subItems.Count - 1) * itemSpacing.Width;
                        if (width > item.Width())
                        {
                            item.SetSubtreeWidth(width);
                        }
                    }
                }
            }
        }
        private void PositionNodes()
        {
            // Next free x for each row, indexed by row.
            int[] x = new int[levels.Count];

            // Posisiton the parent nodes
            int y = 0, rowHeight = 0;
            bool newRow;
            int nodeHeight;
            foreach (IUnitRecord item in levels[0])
            {
                // Wrapping happens only when the row already holds an item, so a subtree wider
                // than maxWidth still gets a row of its own. A new row starts below the tallest
                // subtree of the previous one.
                newRow = x[0] + item.SubtreeWidth() > maxWidth;
                if (x[0] > 0)
                {
                    if (newRow)
                    {
                        y += rowHeight + itemSpacing.Height;
                        x = new int[levels.Count];
                        rowHeight = 0;
                    }
                }

                // Centres the item over its subtree: a subtree of 170 and a width of 80 at x 0
                // give offset 45.
                item.SetOffsetX(x[0] + (item.SubtreeWidth() - item.Width()) / 2);
                item.SetOffsetY(y);

                x[0] += item.SubtreeWidth() + itemSpacing.Width;
                GrowSize(item);
                nodeHeight = SubtreeHeight(item, 0);
                item.SetSubtreeHeight(nodeHeight);

                if (nodeHeight > rowHeight)
                {
                    rowHeight = nodeHeight;
                }
            }

            // Positon the child nodes
            for (int level = 1; level < levels.Count; level++)
            {
                // Children of one commander are consecutive in their row, so the cursor resets
                // whenever the commander changes.
                IUnitRecord parent = null;
                foreach (IUnitRecord item in levels[level])
                {
                    if (item.Commander() != parent)
                    {
                        parent = item.Commander();
                        // Left edge of the parent's subtree: a parent at 45, 80 wide, with a
                        // subtree of 170 gives 0.
                        x[level] = parent.OffsetX() + parent.Width() / 2 - parent.SubtreeWidth() / 2;
                    }
                    item.SetOffsetX(x[level] + (item.SubtreeWidth() - item.Width())/2);
                    // Placed one spacing below the parent's bottom, so children follow a parent
                    // moved to a wrapped row.
                    item.SetOffsetY(parent.OffsetY() + parent.Height() + itemSpacing.Height);

                    x[level] += item.SubtreeWidth() + itemSpacing.Width;
                    GrowSize(item);
                }
            }
        }

        /// <summary>
        /// Widens and heightens size so that it reaches the item's right and bottom edges.
        /// </summary>
        private void GrowSize(IUnitRecord item)
        {
            if (item.OffsetX() + item.Width() > size.Width)
            {
                size.Width = item.OffsetX() + item.Width();
            }
            if (item.OffsetY() + item.Height() > size.Height)
            {
                size.Height = item.OffsetY() + item.Height();
            }
        }
        /// <summary>
        /// Height of the subtree including one spacing per level, stored in SubtreeHeight on top-level
        /// items.
        /// </summary>
        private int SubtreeHeight(IUnitRecord parent, int level)
        {
            // Example: a 30-high parent with one 20-high leaf and spacing 40 gives the leaf 60 and
            // the parent 30 + 60 + 40 = 130.
            List<IUnitRecord> subItems = this.GetSubItems(parent, level);
            if (subItems.Count > 0)
            {
                int highest = 0;
                foreach (IUnitRecord item in subItems)
                {
                    int itemHighest = SubtreeHeight(item, level + 1);
                    if (itemHighest > highest)
                    {
                        highest = itemHighest;
                    }
                }
                return parent.Height() + highest + itemSpacing.Height;
            }
            return parent.Height() + itemSpacing.Height;
        }

        /// <summary>
        /// Scans the next row for items whose commander is this one, keeping row order; the deepest
        /// row yields an empty list.
        /// </summary>
        private List<IUnitRecord> GetSubItems(IUnitRecord item, int level)
        {
            List<IUnitRecord> result = new List<IUnitRecord>();
            if (level < levels.Count - 1)
            {
                foreach (IUnitRecord subItem in levels[level + 1])
                {
                    if (subItem.Commander() == item)
                    {
                        result.Add(subItem);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Each staggered item is placed at the midpoint of its first and last anchors' tops, then
        /// pushed down so it never overlaps the one above. With no anchor it goes below the one
        /// above.
        /// </summary>
        private void PositionStaggered(List<IUnitRecord> items, List<IUnitRecord> staggered)
        {
            // Running bottom of the staggered column, spacing included.
            int height = 0;
            IUnitRecord[] anchors;
            foreach(IUnitRecord item in staggered)
            {
                anchors = FindAnchors(items, item);

                item.SetOffsetX(0); 

                if (anchors[1] != null)
                {
                    // Anchors at y 0 and 200 put the item at 100.
                    item.SetOffsetY(anchors[0].OffsetY() + (anchors[1].OffsetY() - anchors[0].OffsetY())/2); 
                }
                else if (anchors[0] != null)
                {
                    item.SetOffsetY(anchors[0].OffsetY()); 
                }
                else
                {
                    // Connected to nothing: it simply goes below the previous staggered item.
                    item.SetOffsetY(height);
                }

                // Pushed below the previous staggered item when the anchor position would overlap
                // it.
                if (item.OffsetY() < height)
                {
                    item.SetOffsetY(height);
                }
                height = item.OffsetY() + item.Height() + itemSpacing.Height;
                GrowSize(item);
            }
            // Inserting from the back keeps the staggered items in their original order at the
            // front of the caller's list.
            for (int i = staggered.Count - 1; i >= 0; i--)
            {
                items.Insert(0, staggered[i]);
            }
        }

        /// <summary>
        /// The first matching item fills slot 0 and each later match overwrites slot 1; with a
        /// single match slot 1 stays null.
        /// </summary>
        private static IUnitRecord[] FindAnchors(List<IUnitRecord> items, IUnitRecord item)
        {
            IUnitRecord[] ret = new IUnitRecord[2];
            foreach (IUnitRecord step in items)
            {
                if (step.GetDepth(item) != 0)
                {
                    if (ret[0] == null)
                    {
                        ret[0] = step;
                    }
                    else {
                        ret[1] = step;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Shifts every non-staggered item, at all depths, and widens size to match; staggered
        /// items are placed afterwards at x 0.
        /// </summary>
        private void ShiftRight(List<IUnitRecord> items, int offset)
        {
            foreach (IUnitRecord item in items)
            {
                item.SetOffsetX(item.OffsetX() + offset);
            }
            size.Width += offset;
        }

        /// <summary>
        /// Zero for an empty list.
        /// </summary>
        private static int MaxWidth(List<IUnitRecord> items)
        {
            int width = 0;
            foreach (IUnitRecord item in items)
            {
                if (item.Width() > width)
                {
                    width = item.Width();
                }
            }
            return width;
        }

        /// <summary>
        /// Items with the low Flags bit set are staggered; ListUtil.RemoveElementsFromList is then given the list
        /// and the staggered subset.
        /// </summary>
        private static List<IUnitRecord> ExtractStaggered(List<IUnitRecord> items)
        {
            List<IUnitRecord> staggered = new List<IUnitRecord>();
            foreach (IUnitRecord item in items)
            {
                long flags = item.Flags();
                if ((flags & 1) > 0)
                {
                    staggered.Add(item);
                }
            }
            ListUtil.RemoveElementsFromList<IUnitRecord>(items, staggered);
            return staggered;
        }
        public override bool IsAutoSize()
        {
            return true;
        }
        public override Size GetDefaultSize()
        {
            return itemSpacing;
        }
        public override void SetSize(Size spacing)
        {
            itemSpacing = spacing;
        }
    }
}
