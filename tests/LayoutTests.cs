/*
 * Tests for layout and drawing of the chart. Card is a bare IUnitRecord whose position is relative
 * to its parent and whose only tree link is Boss, so the layouts under test see commanders but
 * never children. Each test builds cards, runs a layout or a MapView over them, and checks the
 * rectangles that Bounds derives from the absolute position. AssertPlacedApart is the shared check
 * that every card lies inside the returned size and no two cards overlap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App;
using FilterEditor;
using Xunit;

public class LayoutTests
{
    /// <summary>A card of a given size; Boss is its commander in a tree.</summary>
    class Card : IUnitRecord
    {
        int x, y, w, h, turn, phase;
        long stamp;
        IUnitRecord parent;
        object payload;
        MapView view;
        internal Card Boss;
        internal Color Color = Color.Red;
        bool active = true;

        /// <summary>
        /// Offsets default to zero, so a card built from a size alone starts at its parent's
        /// origin.
        /// </summary>
        internal Card(int w, int h, int x = 0, int y = 0) { this.w = w; this.h = h; this.x = x; this.y = y; }
        internal Rectangle Bounds => new Rectangle(AbsoluteX(), AbsoluteY(), w, h);
        public int Width() => w;
        public int Height() => h;
        /// <summary>
        /// Adds the parent's absolute position recursively: a card at offset 20 under a parent at
        /// absolute 20 is at 40.
        /// </summary>
        public int AbsoluteX() => x + (parent == null ? 0 : parent.AbsoluteX());
        public int AbsoluteY() => y + (parent == null ? 0 : parent.AbsoluteY());
        public int OffsetX() => x;
        public void SetOffsetX(int value) => x = value;
        public int OffsetY() => y;
        public void SetOffsetY(int value) => y = value;
        public bool IsActive() => active;
        public void SetActive(bool value) => active = value;
        public bool IsReserve() => true;
        public IUnitRecord Parent() => parent;
        public void SetParent(IUnitRecord value) => parent = value;
        public MapView View() => view;
        public void SetView(MapView value) => view = value;
        public List<IUnitRecord> Children() => new List<IUnitRecord>();
        public IUnitRecord Commander() => Boss;
        public List<IUnitRecord> Subordinates() => new List<IUnitRecord>();
        /// <summary>
        /// Counts steps up the Boss chain, starting at 1 for the direct commander. If d's Boss is b
        /// and b's Boss is a, d.GetDepth(a) is 2. It is 0 when ancestor is not on the chain,
        /// including when it is the card itself.
        /// </summary>
        public int GetDepth(IUnitRecord ancestor)
        {
            int depth = 1;
            for (Card c = Boss; c != null; c = c.Boss, depth++)
                if (c == ancestor) return depth;
            return 0;
        }
        /// <summary>
        /// Needs SetView to have been called first, because view is dereferenced without a check.
        /// </summary>
        public bool IsInView() => view.GetViewport().IntersectsWith(Bounds);
        public bool IntersectsWith(Rectangle area) => area.IntersectsWith(Bounds);
        /// <summary>
        /// area is in chart coordinates and the Graphics starts at its top-left corner. A card at
        /// (120, 80) drawn for an area at (100, 50) fills from (20, 30).
        /// </summary>
        public void Draw(Graphics g, Rectangle area)
        {
            using (var brush = new SolidBrush(Color))
                g.FillRectangle(brush, AbsoluteX() - area.Left, AbsoluteY() - area.Top, w, h);
        }
        public bool IsVisible() => false;
        /// <summary>
        /// Delegates to the parent, so it may only be asked once a parent is set.
        /// </summary>
        public Size Spacing() => parent.Spacing();
        public int SubtreeWidth() => turn;
        public int SubtreeHeight() => phase;
        public void SetSubtreeWidth(int value) => turn = value;
        public void SetSubtreeHeight(int value) => phase = value;
        public object GetValue(int row, int column) => this;
        public object GetValueAt(int row, int column) => this;
        public object Payload() => payload;
        public void SetPayload(object value) => payload = value;
        public long Flags() => stamp;
        public void SetFlags(long value) => stamp = value;
    }

    /// <summary>
    /// Each pair is checked once, since j starts after i. Rectangle.IntersectsWith does not count
    /// shared edges, so cards that only touch pass.
    /// </summary>
    static void AssertPlacedApart(List<IUnitRecord> items, Size size)
    {
        for (int i = 0; i < items.Count; i++)
        {
            Rectangle a = ((Card)items[i]).Bounds;
            Assert.True(a.Left >= 0 && a.Top >= 0 && a.Right <= size.Width && a.Bottom <= size.Height, $"card {i} at {a} outside {size}");
            for (int j = i + 1; j < items.Count; j++)
                Assert.False(a.IntersectsWith(((Card)items[j]).Bounds), $"cards {i} and {j} overlap");
        }
    }

    /// <summary>
    /// Subclass that makes the protected CompareDistance callable from the tests.
    /// </summary>
    class Radial : RadialLayout
    {
        internal static int Compare(IUnitRecord a, IUnitRecord b, IUnitRecord c) => CompareDistance(a, b, c);
    }

    [Fact]
    public void RadialLayoutMeasuresFromCentres()
    {
        var center = new Card(100, 100, 0, 0);
        var near = new Card(10, 10, 60, 0);     // centre (65, 5): about 46 from (50, 50)
        var far = new Card(100, 10, 0, 150);    // centre (50, 155): 105 away
        // The centre card's centre is (50, 50). near's centre is 15 right of it and 45 up, and the
        // result is -1 when the first card is the closer one.
        Assert.Equal(-1, Radial.Compare(near, far, center));
        Assert.Equal(1, Radial.Compare(far, near, center));
    }

    [Fact]
    public void LayoutsStartFromTheCentreCardWhenAnotherLiesOnIt()
    {
        foreach (LayoutBase layout in new[] { new LayoutBase(), new RadialLayout() })
        {
            // A row of 16 cards and one more on the 8th, before it in the list: the sort puts the
            // 8th first, though the one before it is the centre card.
            var items = Enumerable.Range(0, 16).Select(i => (IUnitRecord)new Card(10, 10, 20 * i)).ToList();
            items.Insert(1, new Card(10, 10, 140));
            // The layout runs on another thread so that a layout that never finishes fails the
            // test after ten seconds instead of hanging it.
            var fit = System.Threading.Tasks.Task.Run(() => layout.FitSize(items, 1000));
            Assert.True(fit.Wait(10000), layout.GetType().Name + " never ends");
            AssertPlacedApart(items, fit.Result);
        }
    }

    [Fact]
    public void TreeLayoutCentresSuperiorsOverSubordinatesAndCountsTopLevelAndDetachedItems()
    {
        Func<DisplaySizeProvider> create = () => new App.TreeLayout();
        // The third is detached (as an army group HQ in the left column) with nothing under it.
        var detached = new Card(30, 30);
        detached.SetFlags(1);
        var lone = new List<IUnitRecord> { new Card(50, 30), new Card(40, 30), detached };
        Size loneSize = create().FitSize(lone, 1000);
        AssertPlacedApart(lone, loneSize);
        // The two plain cards are only 90 wide. A width of at least 100 therefore needs the
        // detached card to take room in the row too, and a height of 30 means all three share one
        // row.
        Assert.True(loneSize.Width >= 100 && loneSize.Height == 30, loneSize.ToString());

        // a commands b and c, and b commands d. e has no Boss, so it starts a second tree.
        var a = new Card(50, 30); var b = new Card(40, 20) { Boss = a }; var d = new Card(30, 20) { Boss = b };
        var c = new Card(40, 20) { Boss = a }; var e = new Card(60, 30);
        var items = new List<IUnitRecord> { a, b, d, c, e };
        Size size = create().FitSize(items, 1000);
        AssertPlacedApart(items, size);
        Assert.True(b.Bounds.Top >= a.Bounds.Bottom && d.Bounds.Top >= b.Bounds.Bottom && c.Bounds.Top == b.Bounds.Top);
        int childrenCentre = (b.Bounds.Left + c.Bounds.Right) / 2;
        // The ±1 range allows for the integer division in both centres.
        Assert.InRange(a.Bounds.Left + a.Bounds.Width / 2 - childrenCentre, -1, 1);
        Assert.True(e.Bounds.Left >= c.Bounds.Right, "the second tree goes right of the first");
    }

    /// <summary>
    /// Exposes a complete press, move and release of the left button, built from MapView's
    /// protected mouse handlers.
    /// </summary>
    class View : MapView
    {
        internal void Drag(int x1, int y1, int x2, int y2)
        {
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x2, y2, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x2, y2, 0));
        }
    }

    [Fact]
    public void MapViewDrawsScrollsAndPicks()
    {
        using (var view = new View { Size = new Size(300, 200) })
        {
            var cards = Enumerable.Range(0, 12).Select(i => (IUnitRecord)new Card(100, 60) { Color = i == 11 ? Color.Blue : Color.Red }).ToList();
            var root = new LayoutContainer(new BoundedLayoutBase(), 0);
            root.SetOffsetX(20);
            root.SetOffsetY(20);
            // Twelve cards of 100×60 under a container offset to (20, 20). The expected first
            // location therefore equals that offset.
            root.AddChildren(cards);
            view.SetRoot(root);
            view.SetSelectable(true);
            view.SetBoxSelect(true);
            view.RefreshLayout();
            Assert.Same(view, cards[0].View());

            // Two cards a row (width 300 less bar and margins), so the chart is taller than the view.
            Rectangle first = ((Card)cards[0]).Bounds, last = ((Card)cards[11]).Bounds;
            Assert.Equal(new Point(20, 20), first.Location);

            // A far larger y than the chart can reach scrolls to its bottom, leaving a 20-pixel
            // margin under the last card.
            view.ScrollTo(0, 100000, false, false);
            Rectangle port = view.GetViewport();
            Assert.Equal(last.Bottom + 20, port.Bottom);
            // Chart coordinates are turned into canvas coordinates by subtracting the viewport
            // origin. The point 5 pixels inside the last card must show its blue.
            Assert.Equal(Color.Blue.ToArgb(), view.Canvas().GetPixel(last.X - port.X + 5, last.Y - port.Y + 5).ToArgb());

            view.ShowItem(cards[4], AttackKind.Siege, false);
            port = view.GetViewport();
            Rectangle shown = ((Card)cards[4]).Bounds;
            Assert.InRange(port.Top + port.Height / 2 - (shown.Top + shown.Height / 2), -1, 1);

            var picks = new List<MapSelectionEventArgs>();
            var regions = new List<RegionKeyEventArgs>();
            view.AddSelectionHandler((s, e) => picks.Add(e));
            view.AddRegionSelectedHandler((s, e) => regions.Add(e));
            view.ScrollTo(0, 0, false, true);
            // A press and release in the same place, with no movement, selects the card under the
            // pointer. A second identical drag gives a Blocked result.
            view.Drag(first.X + 10, first.Y + 10, first.X + 10, first.Y + 10);
            Assert.Same(cards[0], picks.Last().GetItems().Single());
            Assert.Equal(MoveResult.Moved, picks.Last().GetResult());
            view.Drag(first.X + 10, first.Y + 10, first.X + 10, first.Y + 10);
            Assert.Equal(MoveResult.Blocked, picks.Last().GetResult());

            // A box from empty space over the first row picks its two cards, in chart coordinates.
            view.ScrollTo(0, 10, false, false);
            view.Drag(2, 2, 290, 40);
            // Pointer positions are relative to the viewport, which was scrolled down by 10. The
            // press at (2, 2) maps to (2, 12), and the 288×38 size is the distance the pointer
            // travelled.
            Assert.Equal(new Rectangle(2, 12, 288, 38), regions.Single().Bounds());
            Assert.Equal(cards.Take(2), picks.Last().GetItems());
        }
    }
}
