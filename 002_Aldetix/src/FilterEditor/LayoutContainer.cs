/*
 * A node in a tree of drawable records: it owns a list of IUnitRecord children, stores its own
 * offset relative to its parent, and lets a DisplaySizeProvider place the children and report its
 * size. ArrangeChildren works bottom-up, so every nested container knows its size before its
 * parent lays it out. Hit tests, nearest-item search and rectangle queries recurse through nested
 * containers, using absolute coordinates built by walking the parent chain. Draw paints the
 * border, the children, icons from the right edge and the label. SetView and SetFilterActive push
 * their values down the tree.
 */
using System.Drawing;
using System.Collections.Generic;
using Aldetix.Hoi3.Art.Core;
using System.Windows.Forms;
using App;

namespace FilterEditor
{
    public class LayoutContainer : IUnitRecord
    {
        internal delegate void PaintHandler(Graphics g, Size borderSize);

        /// <summary>
        /// left and top are relative to the parent; AbsoluteX() and AbsoluteY() turn them into
        /// absolute coordinates by walking up the parent chain.
        /// </summary>
        private int subtreeHeight, left, top, subtreeWidth;
        /// <summary>
        /// Depth passed to the constructor; UnitContainer hands it to each FormationMarker it
        /// creates.
        /// </summary>
        internal int level;
        protected List<IUnitRecord> children;
        public DisplaySizeProvider algorithm;
        private Size size;
        /// <summary>
        /// Label rectangle in absolute coordinates, set only when the label is drawn; until then it
        /// is empty and IsLabelHit returns false.
        /// </summary>
        private RectangleF labelBounds;
        private bool active, labelVisible;
        private object payload;
        /// <summary>
        /// Opaque bits read by layouts; TreeLayout2 treats an item whose low bit is set as
        /// staggered.
        /// </summary>
        private long flags;
        private Pen borderPen;
        private Brush labelBrush;
        private Font labelFont;
        private string labelText;
        private List<Bitmap> icons = new List<Bitmap>();
        protected MapView viewport;
        /// <summary>
        /// Null marks the root, whose absolute position is just its own offset.
        /// </summary>
        private IUnitRecord parent = null;
        /// <summary>
        /// While filterActive is set, an inactive container is not drawn and inactive children are
        /// skipped; while it is clear everything draws.
        /// </summary>
        private bool borderVisible = false, filterActive = false;

        public LayoutContainer(DisplaySizeProvider layoutMethod, int level)
        {
            algorithm = layoutMethod;
            this.level = level;
            children = new List<IUnitRecord>();
            active = true;
            borderPen = DefaultPen;
            labelBrush = DefaultBrush;
            labelFont = DefaultFont;
            labelText = "";
        }
        /// <summary>
        /// Uses AddChild, so the item is also removed from the child list of its former container.
        /// </summary>
        public LayoutContainer(IUnitRecord item, DisplaySizeProvider layoutMethod, int level)
        {
            algorithm = layoutMethod;
            this.level = level;
            children = new List<IUnitRecord>();
            active = true;
            borderPen = DefaultPen;
            labelBrush = DefaultBrush;
            labelFont = DefaultFont;
            labelText = "";
            AddChild(item);
        }
        /// <summary>
        /// Keeps the given list itself as the child list, so later changes made through this
        /// container show up in the caller's list. Items are not removed from any previous parent
        /// here.
        /// </summary>
        public LayoutContainer(List<IUnitRecord> items, DisplaySizeProvider layoutMethod, int level)
        {
            this.level = level;
            algorithm = layoutMethod;
            children = items;
            foreach(IUnitRecord item in items)
            {
                item.SetParent(this);
                // viewport is still null here, so children get a null view until SetView is
                // called on this container.
                item.SetView(viewport);
            }
            active = true;
            borderPen = DefaultPen;
            labelBrush = DefaultBrush;
            labelFont = DefaultFont;
            labelText = "";
        }

        /// <summary>
        /// Static defaults shared by every container until SetBorder or SetLabel supply others.
        /// </summary>
        private static Brush DefaultBrush = Brushes.Black;
        private static Pen DefaultPen = Pens.Black;
        private static Font DefaultFont = new Font(System.Drawing.FontFamily.GenericSansSerif, 8);

        /// <summary>
        /// Pushes the view down the whole subtree, because children read it in IsInView.
        /// </summary>
        public void SetView(MapView view)
        {
            viewport = view;
            foreach (IUnitRecord item in children)
            {
                item.SetView(viewport);
            }
        }

        public int ChildCount()
        {
            return children.Count;
        }

        public MapView View() { return viewport; }

        internal virtual void AddChildren(List<IUnitRecord> l)
        {
            foreach (IUnitRecord item in l)
            {
                AddChild(item);
            }
        }

        /// <summary>
        /// Appends first, then removes the item from its old parent's list. If the item already
        /// belongs here, Remove drops its first occurrence, so [a, b] plus a becomes [b, a]. A
        /// parent that is not a LayoutContainer keeps the item in its own list.
        /// </summary>
        internal void AddChild(IUnitRecord item)
        {
            children.Add(item);
            LayoutContainer c = item.Parent() as LayoutContainer;
            if (c != null)
            {
                c.children.Remove(item);
            }
            item.SetParent(this);
            item.SetView(viewport);
        }

        /// <summary>
        /// The removed children keep their parent reference.
        /// </summary>
        internal void ClearChildren()
        {
            children.Clear();
        }

        /// <summary>
        /// Children are arranged first so their sizes are known when this layout fits them; every
        /// level receives the same width.
        /// </summary>
        public void ArrangeChildren(int width) {
            foreach (IUnitRecord item in children)
            {
                LayoutContainer c = item as LayoutContainer;
                if (c != null)
                {
                    c.ArrangeChildren(width);
                }
            }
            size = algorithm.FitSize(children, width);
        }
        /// <summary>
        /// Returns the first active leaf, in child order, whose absolute rectangle holds the point.
        /// Nested containers are searched without testing their own bounds, and a container itself
        /// is never returned.
        /// </summary>
        internal IUnitRecord FindItemAt(int x, int y)
        {
            foreach (IUnitRecord item in children)
            {
                if (item.IsActive())
                {
                    LayoutContainer c = item as LayoutContainer;
                    if (c != null)
                    {
                        IUnitRecord ret = c.FindItemAt(x, y);
                        if (ret != null) {
                            return ret;
                        }
                        continue;
                    }
                    Rectangle r = new Rectangle(item.AbsoluteX(), item.AbsoluteY(), item.Width(), item.Height());
                    if (r.Contains(x, y))
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Only container children are tested, so the result is the deepest active container whose
        /// rectangle holds the point; leaf records are never returned.
        /// </summary>
        internal IUnitRecord FindItemOrContainerAt(int x, int y)
        {
            foreach (IUnitRecord item in children)
            {
                if (item.IsActive())
                {
                    LayoutContainer c = item as LayoutContainer;
                    if (c != null)
                    {
                        Rectangle r = new Rectangle(item.AbsoluteX(), item.AbsoluteY(), item.Width(), item.Height());
                        if (r.Contains(x, y)) {
                            IUnitRecord ret = c.FindItemOrContainerAt(x, y);
                            if (ret != null) {
                                return ret;
                            }
                            return c;
                        }
                    }
                }
            }
            return null;
        }
        internal bool IsLabelHit(int x, int y)
        {
            return labelBounds.Contains(x, y);
        }

        /// <summary>
        /// Checks direct children only, without recursion: the first active child container
        /// containing the point wins.
        /// </summary>
        internal IUnitRecord FindContainerAt(int x, int y)
        {
            foreach (IUnitRecord item in children)
            {
                if (item.IsActive())
                {
                    LayoutContainer c = item as LayoutContainer;
                    if (c != null)
                    {
                        Rectangle r = new Rectangle(item.AbsoluteX(), item.AbsoluteY(), item.Width(), item.Height());
                        if (r.Contains(x, y))
                        {
                            return c;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Compares distances from the point to the centres of active leaves, recursing into
        /// containers for their nearest leaf. Example: a 40 by 20 leaf at (100,50) has its centre
        /// 30 away from the point (90,60). Ties keep the earlier item; with no active leaves the
        /// result is null.
        /// </summary>
        internal IUnitRecord FindNearestItem(int x, int y)
        {
            IUnitRecord closestItem = null;
            double closestDistance = double.MaxValue;
            foreach (IUnitRecord item in children)
            {
                if (item.IsActive())
                {
                    LayoutContainer masterItem = item as LayoutContainer;
                    IUnitRecord resultItem;
                    if (masterItem != null)
                    {
                        resultItem = masterItem.FindNearestItem(x, y);
                    }
                    else {
                        resultItem = item;
                    }
                    if (resultItem != null)
                    {
                        int xDiff = resultItem.AbsoluteX() + (resultItem.Width() / 2) - x;
                        int yDiff = resultItem.AbsoluteY() + (resultItem.Height() / 2) - y;
                        double dist = System.Math.Sqrt(xDiff * xDiff + yDiff * yDiff);
                        if (dist < closestDistance)
                        {
                            closestDistance = dist;
                            closestItem = resultItem;
                        }
                    }
                }
            }
            return closestItem;
        }

        /// <summary>
        /// A null pen keeps the current one; the visibility flag is always updated.
        /// </summary>
        internal void SetBorder(bool visible, Pen pen)
        {
            borderVisible = visible;
            if (pen != null)
            {
                this.borderPen = pen;
            }
        }

        /// <summary>
        /// Null arguments keep their previous values; the visibility flag is always updated.
        /// </summary>
        internal void SetLabel(bool visible, string text, Brush brush = null, Font font = null)
        {
            labelVisible = visible;
            if (text != null)
            {
                labelText = text;
            }
            if (brush != null)
            {
                this.labelBrush = brush;
            }
            if (font != null)
            {
                this.labelFont = font;
            }
        }

        internal string LabelText()
        {
            return labelText;
        }
        
        /// <summary>
        /// r is the visible area in absolute coordinates; subtracting r.Left and r.Top turns
        /// positions into drawing coordinates. Inactive containers still draw while the filter is
        /// off.
        /// </summary>
        public void Draw(Graphics g, Rectangle r)
        {
            if (active || !filterActive)
            {
                if (borderVisible)
                {
                    // The frame sits just outside the layout box: for a 3-pixel pen halfPen is 1,
                    // so it starts 1 pixel left of and above the box and is Width()+2 wide and
                    // Height()+2 high.
                    int halfPen = (int)(borderPen.Width / 2);
                    g.DrawRectangle(borderPen, AbsoluteX() - r.Left + halfPen - 2, AbsoluteY() - r.Top + halfPen - 2, Width() - halfPen + 3, Height() - halfPen + 3);

                }
                if (filterActive)
                {
                    foreach (IUnitRecord item in children)
                    {
                        if (item.IsActive())
                        {
                            item.Draw(g, r);
                        }
                    }
                }
                else {
                    foreach (IUnitRecord item in children)
                    {
                        item.Draw(g, r);
                    }
                }

                {
                    float penWidth = borderVisible ? borderPen.Width : 0;
                    {
                        // Icons go right to left from the right edge, each drawn at 16 by 16 but
                        // stepping by its bitmap width plus 1. Example: width 120 and two 16-pixel
                        // icons put them at 103 and 86, leaving 86 pixels for the label.
                        int margin = Width();
                        foreach (Bitmap image in icons)
                        {
                            margin -= image.Width + 1;
                            g.DrawImage(image, AbsoluteX() - r.Left + margin, AbsoluteY() - r.Top + penWidth - 1, 16, 16);
                        }
                        // A view can switch every label off (MapView.SetShowLabels).
                        if (labelVisible && (viewport == null || viewport.LabelsShown()))
                        {
                            // labelBounds is stored in absolute coordinates for IsLabelHit, while
                            // the string is drawn in visible-area coordinates; the label box is
                            // twice the font size high.
                            labelBounds = new RectangleF(AbsoluteX() + penWidth, AbsoluteY() + penWidth, margin, labelFont.Size * 2);
                            g.DrawString(labelText, labelFont, labelBrush, new RectangleF(AbsoluteX() - r.Left + penWidth, AbsoluteY() - r.Top + penWidth, margin, labelFont.Size * 2));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sums left offsets up the parent chain: offsets 10, 20 and 5 from root to grandchild give
        /// 35.
        /// </summary>
        public int AbsoluteX() {
            if (Parent() == null)
            {
                return this.OffsetX();
            }
            return left + Parent().AbsoluteX();
        }
        public int AbsoluteY() {
            if (Parent() == null)
            {
                return OffsetY();
            }
            return top + Parent().AbsoluteY();
        }
        public int OffsetX()
        {
            {
                return left;
            }
        }

        public void SetOffsetX(int value)
        {
            left = value;
        }

        public int OffsetY()
        {
            {
                return top;
            }
        }

        public void SetOffsetY(int value)
        {
            top = value;
        }

        public int Width()
        {
            return size.Width;
        }

        public int Height()
        {
            return size.Height;
        }

        /// <summary>
        /// Always true, so StackLayout and TreeLayout2 always place containers.
        /// </summary>
        public bool IsReserve()
        {
            return true;
        }
        
        public List<IUnitRecord> Children()
        {
            return children;
        }

        public bool IsVisible()
        {
            return algorithm.IsAutoSize();
        }

        public Size Spacing()
        {
            return algorithm.GetDefaultSize();
        }

        public IUnitRecord Parent()
        {
            return parent;
        }

        public void SetParent(IUnitRecord value)
        {
            parent = value;
        }
        
        public void SetActive(bool value)
        {
            active = value;
        }

        public bool IsActive()
        {
            return active;
        }

        public void SetSubtreeWidth(int value)
        {
            subtreeWidth = value;
        }

        public int SubtreeWidth()
        {
            return subtreeWidth;
        }

        /// <summary>
        /// Needs a view set through SetView; the double negation equals a plain intersection test
        /// with the view's rectangle.
        /// </summary>
        public bool IsInView()
        {
            return !(viewport.GetViewport().IntersectsWith(new Rectangle(AbsoluteX(), AbsoluteY(), Width(), Height())) == false);
        }

        public bool IntersectsWith(Rectangle area)
        {
            return area.IntersectsWith(new Rectangle(AbsoluteX(), AbsoluteY(), Width(), Height()));
        }

        /// <summary>
        /// Delegates to the leaf under the point, or returns this container when FindItemAt finds
        /// none; GetValueAt works the same way.
        /// </summary>
        public object GetValue(int x, int y)
        {
            IUnitRecord r = FindItemAt(x, y);
            if (r != null)
            {
                return r.GetValue(x, y);
            }
            return this;
        }
        public object GetValueAt(int x, int y)
        {
            IUnitRecord r = FindItemAt(x, y);
            if (r != null)
            {
                return r.GetValueAt(x, y);
            }
            return this;
        }

        /// <summary>
        /// Commander and Subordinates expose the parent and the live child list; TreeLayout2 groups
        /// items by comparing Commander().
        /// </summary>
        public IUnitRecord Commander()
        {
            return parent;
        }

        public List<IUnitRecord> Subordinates()
        {
            return children;
        }

        /// <summary>
        /// Always 0: in TreeLayout2 that restarts BuildLevels at the top row and keeps FindAnchors
        /// from choosing this record.
        /// </summary>
        public int GetDepth(IUnitRecord other)
        {//Level comparison
            return 0;
        }

        public object Payload()
        {
            return payload;
        }
        public void SetPayload(object value)
        {
            payload = value;
        }

        public long Flags()
        {
            return flags;
        }
        public void SetFlags(long value)
        {
            flags = value;
        }

        /// <summary>
        /// Collects leaves only; containers are not tested themselves and active flags are ignored.
        /// </summary>
        internal List<IUnitRecord> GetItemsInRect(Rectangle area)
        {
            List<IUnitRecord> ret = new List<IUnitRecord>();
            foreach (IUnitRecord item in children)
            {
                LayoutContainer c = item as LayoutContainer;
                if (c != null)
                {
                    ret.AddRange(c.GetItemsInRect(area));
                }
                else if(new Rectangle(item.AbsoluteX(), item.AbsoluteY(), item.Width(), item.Height()).IntersectsWith(area))
                {
                    ret.Add(item);
                }
            }
            return ret;
        }

        /// <summary>
        /// Keeps order and throws InvalidCastException at the first item that is not a
        /// LayoutContainer, discarding the partial result.
        /// </summary>
        internal static List<LayoutContainer> CastToContainers(List<IUnitRecord> items)
        {
            List<LayoutContainer> ret = new List<LayoutContainer>();
            foreach (IUnitRecord item in items)
            {
                LayoutContainer c = item as LayoutContainer;
                if (c != null)
                {
                    ret.Add(c);
                }
                else {
                    throw new System.InvalidCastException("All list items have to be of type <ILayoutable>");
                }
            }
            return ret;
        }

        public void SetSubtreeHeight(int value)
        {
            subtreeHeight = value;
        }

        public int SubtreeHeight()
        {
            return subtreeHeight;
        }


        /// <summary>
        /// The removed item keeps its parent reference.
        /// </summary>
        internal void RemoveChild(IUnitRecord item)
        {
            children.Remove(item);
        }

        internal void AddIcon(Bitmap image)
        {
            icons.Add(image);
        }

        /// <summary>
        /// Propagates to nested containers only; leaves receive nothing here.
        /// </summary>
        internal void SetFilterActive(bool value)
        {
            filterActive = value;
            foreach (IUnitRecord item in children)
            {
                LayoutContainer c = item as LayoutContainer;
                if (c != null)
                {
                    c.SetFilterActive(value);
                }
            }
        }

        internal void ClearIcons()
        {
            icons.Clear();
        }
    }
}
