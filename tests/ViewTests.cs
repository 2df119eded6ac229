/*
 * Drives the outliner's ratio slider and the main window's views of a loaded order of battle. A
 * tool strip subclass replays mouse drags on the slider. The window tests reach into the window
 * through MainWindow's Get, Call and Click helpers, then check the laid-out cards: every unit
 * once, no overlapping siblings, org-chart bars, HQ placement, zoom, grouping, pinning, previews
 * and panels. Each test starts the window in the constructor, and Dispose puts the country, pins,
 * display mode, layout ratios, zoom and filter back, so tests can run in any order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Core;
using App;
using App.Units;
using FilterEditor;
using Xunit;

public class ViewTests
{
    /// <summary>A tool strip, handing the mouse on to the slider the way it does in the window.</summary>
    class Strip : ToolStrip
    {
        /// <summary>
        /// Drag needs this to turn the slider's own x into strip coordinates.
        /// </summary>
        internal OutlinerFilter Slider;

        /// <summary>A drag from x1 to x2 of the slider (its own coordinates).</summary>
        internal void Drag(int x1, int x2)
        {
            // The slider's left edge inside the strip shifts both ends of the drag, so callers can
            // give positions on the slider itself.
            x1 += Slider.Bounds.Left;
            x2 += Slider.Bounds.Left;
            // A buttonless move comes first, so the strip has an item under the pointer before the
            // press; y 18 lies inside the slider's 37-pixel height.
            OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x1, 18, 0));
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x1, 18, 0));
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x2, 18, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x2, 18, 0));
        }
    }

    [Fact]
    public void RatioSliderReportsTheValueWhereADragEnds()
    {
        // A 100-wide button sits before the slider, so the slider begins at x 100 in the strip and
        // Drag has to add that offset.
        var slider = new OutlinerFilter { Size = new Size(40, 37) };
        var strip = new Strip { Slider = slider, Width = 300 };
        strip.Items.AddRange(new ToolStripItem[] { new ToolStripButton { AutoSize = false, Width = 100 }, slider });
        // A 20-pixel track centred in the 40-pixel slider runs from x 10 to 30, so dragging to 25
        // gives (25 - 10) / 20 = 0.75.
        slider.SetTrackLength(20);
        int changes = 0;
        slider.AddValueChanged((s, e) => changes++);
        // The track runs from x 10 to 30.
        strip.Drag(10, 25);
        Assert.Equal(0.75f, slider.GetValue(), 3);
        // Ending at x 100, well past the track, clamps the value to 1.
        strip.Drag(0, 100);
        Assert.Equal(1f, slider.GetValue());
        // Ending at 30 leaves the value at 1, and SetValue(-1) is clamped to 0; only the first two
        // drags are counted as changes.
        strip.Drag(30, 30);
        slider.SetValue(-1f);
        Assert.Equal(0f, slider.GetValue());
        Assert.Equal(2, changes);
    }
}

/// <summary>The views of the order of battle in the window, for the stand-in country.</summary>
public class ViewWindowTests : IDisposable
{
    /// <summary>
    /// The zoom level read from defaultStance when the test starts, so that Dispose can set it back
    /// through SetMapMode.
    /// </summary>
    readonly TerrainKind stance;
    /// <summary>
    /// The layout ratios as they were before the test, for Dispose to restore.
    /// </summary>
    readonly float ratioOob = InternalSettings.Settings.LayoutRatioOob, ratioBulk = InternalSettings.Settings.LayoutRatioBulk;

    public ViewWindowTests()
    {
        // xUnit builds a new instance for each test, so every test gets a started window and its
        // own saved settings.
        MainWindow.Start();
        stance = MainWindow.Get<TerrainKind>("defaultStance");
    }

    /// <summary>Leaves the window as the other tests expect it: ARD in OOB, all units, strength, the usual cards.</summary>
    public void Dispose()
    {
        // If no country was ever loaded there is nothing to restore.
        if (MainWindow.Get<Country>("country") == null)
            return;
        // ARD is reopened only when another country is showing, which avoids reloading the save
        // for most tests.
        if (MainWindow.Get<Country>("country").CountryTag != "ARD")
            MainWindow.Open("ARD");
        // Passing null clears any pinned units that a pinning test left behind.
        MainWindow.Call("SetPinnedUnits", null, false);
        Unit.DisplayMode = Unit.DisplayMode2.Strength;
        InternalSettings.Settings.LayoutRatioOob = ratioOob;
        InternalSettings.Settings.LayoutRatioBulk = ratioBulk;
        MainWindow.Call("SetMapMode", stance);
        MainWindow.Call("SetFilterCategory", FilterCategory.Standard, FilterMode.Hierarchy);
    }

    /// <summary>
    /// PerformClick raises the item's Click event the same way a user's click would.
    /// </summary>
    static void Click(string item) => MainWindow.Get<ToolStripItem>(item).PerformClick();
    /// <summary>
    /// The shortcut handler is called directly with a null sender, so no focus or real key input is
    /// involved.
    /// </summary>
    static void Key(Keys key) => MainWindow.Call("HandleShortcutKey", null, new KeyEventArgs(key));
    /// <summary>
    /// The root of the detail map's layout; the helpers below walk its tree.
    /// </summary>
    static LayoutContainer Root => MainWindow.Get<MapView>("detailMap").GetRoot();
    /// <summary>
    /// Tests compare only the runtime type of whatever detailsPanel holds.
    /// </summary>
    static object View => MainWindow.Get<object>("detailsPanel");
    /// <summary>
    /// Absolute coordinates let siblings from different containers be compared directly.
    /// </summary>
    static Rectangle Bounds(IUnitRecord item) => new Rectangle(item.AbsoluteX(), item.AbsoluteY(), item.Width(), item.Height());

    /// <summary>The cards below the container; siblings must not overlap.</summary>
    static List<FormationMarker> Cards(LayoutContainer container)
    {
        // Walks the tree depth first. At each level it asserts that no two direct children
        // intersect, then collects the cards below. Any child that is not a card is cast to
        // LayoutContainer.
        var cards = new List<FormationMarker>();
        List<IUnitRecord> items = container.Children();
        for (int i = 0; i < items.Count; i++)
        {
            for (int j = i + 1; j < items.Count; j++)
                Assert.False(Bounds(items[i]).IntersectsWith(Bounds(items[j])), $"{Bounds(items[i])} overlaps {Bounds(items[j])}");
            if (items[i] is FormationMarker card)
                cards.Add(card);
            else
                cards.AddRange(Cards((LayoutContainer)items[i]));
        }
        return cards;
    }

    /// <summary>
    /// Sorting makes comparisons independent of layout order, while duplicates still make two
    /// sequences differ.
    /// </summary>
    static IEnumerable<string> Names(IEnumerable<Unit> units) => units.Select(unit => unit.Name).OrderBy(name => name);
    /// <summary>
    /// Single throws when no unit has the name or more than one does.
    /// </summary>
    static Unit Find(string name) => MainWindow.Get<Country>("country").GetSortedUnits().Single(unit => unit.Name == name);

    [Theory]
    [InlineData("filterAllItem", "HierarchyView", "TreeLayout")]
    [InlineData("filterMajorItem", "SummaryView", "BoundedLayoutBase")]
    [InlineData("filterMinorItem", "BreakdownView", "BoundedLayoutBase")]
    [InlineData("filterSupplyItem", "ComparisonView", "BoundedLayoutBase")]
    [InlineData("filterAirItem", "TimelineView", "BoundedLayoutBase")]
    [InlineData("filterNavalItem", "ProvinceOverlay", "LayoutBase")]
    [InlineData("filterLandItem", "ProvinceOverlay", "RadialLayout")]
    [InlineData("filterCustomItem", "ProvinceOverlay", "ChainLayout")]
    public void EachLayoutMenuItemShowsEveryUnitOnceWithoutOverlaps(string item, string view, string layout)
    {
        // Every row clicks a layout item on a fresh ARD and checks which view and layout algorithm
        // it selects, by type name.
        MainWindow.Open("ARD");
        Click(item);
        Assert.Equal(view, View.GetType().Name);
        Assert.Equal(layout, Root.algorithm.GetType().Name);
        // Bulk groups the divisions, air and naval formations; OOB and Geo show every formation.
        IEnumerable<Unit> expected = MainWindow.Get<Country>("country").GetSortedUnits().Where(unit => !unit.IsUnit
            && (view == "HierarchyView" || view == "ProvinceOverlay" || unit.Formation == FormationType.division || unit.Formation == FormationType.air || unit.Formation == FormationType.navy));
        // Equal sorted names mean every expected formation has exactly one card, and Cards has
        // already checked for overlaps.
        Assert.Equal(Names(expected), Names(Cards(Root).Select(card => card.Formation)));
    }

    [Fact]
    public void TheOrgChartJoinsEverySubordinateToTheBarBelowItsSuperior()
    {
        MainWindow.Open("ARD");
        // The lock item acts on the map stored in the context menu's Tag, so the Tag is set as if
        // the menu had been opened over the detail map.
        MainWindow.Get<ContextMenuStrip>("contextMenu").Tag = MainWindow.Get<MapView>("detailMap");
        Click("contextLockItem");
        List<FormationMarker> cards = Cards(Root);
        FormationMarker corps = cards.Single(card => card.Formation.Name == "I Corps");
        // Horizontal centres of the cards directly under I Corps, sorted from left to right.
        List<int> centres = cards.Where(card => card.Formation.Superior == corps.Formation).Select(card => card.AbsoluteX() + card.Width() / 2).OrderBy(x => x).ToList();
        MapView map = MainWindow.Get<MapView>("detailMap");
        // Scrolls so that the first subordinate and the corps card sit 10 pixels inside the
        // top-left of the viewport, keeping the bar on the canvas.
        map.ScrollTo(centres[0] - 10, corps.AbsoluteY() - 10, false, false);
        Rectangle port = map.GetViewport();
        // The bar lies halfway through the vertical spacing below the corps card, measured in
        // viewport coordinates.
        int bar = corps.AbsoluteY() + corps.Height() + corps.Spacing().Height / 2 - port.Y;
        Assert.Equal(4, centres.Count);
        // For each pair of neighbouring subordinates, the pixel midway between their centres must
        // be black: centres at 100 and 200 test x 150. This shows a single horizontal bar joins
        // them.
        for (int i = 1; i < centres.Count; i++)
            Assert.Equal(Color.Black.ToArgb(), map.Canvas().GetPixel((centres[i - 1] + centres[i]) / 2 - port.X, bar).ToArgb());
    }

    [Fact]
    public void ArmyGroupHQsStandLeftOfTheirSubordinatesOrAboveThem()
    {
        MainWindow.Open("BOR");
        try
        {
            // In the left position the group HQ's right edge lies left of every other card.
            MainWindow.ChangeSettings(settings => settings.ArmyGroupHQPosition = ArmyGroupHQPosition.Left);
            List<FormationMarker> cards = Cards(Root);
            FormationMarker group = cards.Single(card => card.Formation.Name == "Army Group North");
            Assert.All(cards.Where(card => card != group), card => Assert.True(card.AbsoluteX() > group.AbsoluteX() + group.Width()));
            MainWindow.ChangeSettings(settings => settings.ArmyGroupHQPosition = ArmyGroupHQPosition.Top);
            cards = Cards(Root);
            group = cards.Single(card => card.Formation.Name == "Army Group North");
            FormationMarker army = cards.Single(card => card.Formation.Name == "2nd Army");
            // In the top position the HQ sits wholly above 2nd Army, and their horizontal spans
            // overlap.
            Assert.True(group.AbsoluteY() + group.Height() < army.AbsoluteY());
            Assert.True(army.AbsoluteX() < group.AbsoluteX() + group.Width() && group.AbsoluteX() < army.AbsoluteX() + army.Width());
        }
        finally
        {
            // Resets to Left even if an assertion fails, since the setting outlasts the test.
            MainWindow.ChangeSettings(settings => settings.ArmyGroupHQPosition = ArmyGroupHQPosition.Left);
        }
    }

    [Theory]
    [InlineData(MouseWheelMode.Zoom, false)]
    [InlineData(MouseWheelMode.Scroll, true)]
    public void TheWheelOverTheChartZoomsOrScrollsAsTheWheelModeSays(MouseWheelMode mode, bool shiftZooms)
    {
        MainWindow.Open("ARD");
        MainWindow.ChangeSettings(settings => settings.MouseWheelMode = mode);
        MapView map = MainWindow.Get<MapView>("detailMap");
        // xdotool sends real X input, so the map needs focus and a screen point over its centre.
        map.Focus();
        map.ScrollTo(0, 0, false, false);
        Point at = map.PointToScreen(new Point(map.Width / 2, map.Height / 2));
        // The zooming step goes up (larger cards), the scrolling one down.
        void Wheel(bool shift)
        {
            // Shift is let go only once the window has taken the wheel step.
            foreach (string command in new[] { $"mousemove {at.X} {at.Y} {(shift ? "keydown shift " : "")}click {(shift == shiftZooms ? 4 : 5)}", "keyup shift" })
            {
                // Each command runs to completion, and then about 200 ms of message pumping lets
                // the window handle the event before the next one.
                Process.Start("xdotool", command).WaitForExit();
                for (int i = 0; i < 20; i++, System.Threading.Thread.Sleep(10))
                    Application.DoEvents();
            }
        }
        try
        {
            TerrainKind level = MainWindow.Get<TerrainKind>("defaultStance");
            Wheel(false);
            Wheel(true);
            // The zoom step must raise defaultStance, and the scroll step must move the viewport
            // down without any horizontal shift.
            Assert.True(MainWindow.Get<TerrainKind>("defaultStance") > level);
            Assert.True(map.GetViewport().Y > 0);
            Assert.Equal(0, map.GetViewport().X);
        }
        finally
        {
            MainWindow.ChangeSettings(settings => settings.MouseWheelMode = MouseWheelMode.Zoom);
        }
    }

    [Fact]
    public void BulkGroupedByFormationPutsEachDivisionInItsFormationsGroup()
    {
        MainWindow.Open("ARD");
        Click("filterMajorItem");
        // In this Bulk view every child of the root is a group container labelled with the
        // formation it belongs to.
        var groups = Root.Children().Cast<UnitContainer>().ToList();
        Assert.Equal(new[] { "I Corps", "No superior", "Western Theatre Command" }, groups.Select(group => group.LabelText()).OrderBy(label => label));
        foreach (UnitContainer group in groups)
            foreach (FormationMarker card in group.Children())
                Assert.Equal(card.Formation.Superior?.Name ?? "No superior", group.LabelText());
        // All four divisions under I Corps land in one group.
        Assert.Equal(4, groups.Single(group => group.LabelText() == "I Corps").Children().Count);
    }

    [Fact]
    public void LayoutButtonsAndKeyMSwitchCategoryAndVariant()
    {
        MainWindow.Open("ARD");
        Click("filterMajorItem");
        // Right-click on Bulk: its next variant; left-click on Geo: Geo; M: the next category, keeping its variant.
        MainWindow.Call("BulkButtonMouseUp", null, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
        Assert.IsType<BreakdownView>(View);
        MainWindow.Call("GeoButtonMouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        Assert.IsType<ProvinceOverlay>(View);
        // Switching to Geo must also leave the cutButton checked.
        Assert.True(MainWindow.Get<ToolStripButton>("cutButton").Checked);
        Key(Keys.M);
        Assert.IsType<HierarchyView>(View);
        Key(Keys.M);
        Assert.IsType<BreakdownView>(View);
        // Shift+M stays in Bulk and moves to the next variant, from Breakdown to Comparison.
        Key(Keys.M | Keys.Shift);
        Assert.IsType<ComparisonView>(View);
    }

    static byte[] Card(Unit unit)
    {
        // Encoding the image as PNG lets cards be compared by content as byte arrays.
        using (var stream = new MemoryStream())
        {
            unit.GetImage().Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }
    }

    [Theory]
    [InlineData("filterAllItem", true)]
    [InlineData("filterNavalItem", true)]
    [InlineData("filterNavalItem", false)]
    public void ShowUnitDataRedrawsTheCardsOfEveryMap(string layout, bool key)
    {
        MainWindow.Open("ARD");
        Click(layout);
        Click("displayTilesItem");
        // Units[0] is a unit on no map, so the test shows the redraw reaches cards outside the
        // current layout too.
        Unit division = Find("1st Infantry Division"), undeployed = MainWindow.Get<Country>("country").Units[0];
        byte[] before = Card(division), beforeUndeployed = Card(undeployed);
        if (key)
        {
            Key(Keys.I);
            Key(Keys.I);
        }
        else
            Click("displayDetailItem");
        Assert.Equal(Unit.DisplayMode2.SuppliesFuel, Unit.DisplayMode);
        Assert.NotEqual(before, Card(division));
        Assert.NotEqual(beforeUndeployed, Card(undeployed));
    }

    [Fact]
    public void DetailLevelsResizeTheCards()
    {
        MainWindow.Open("ARD");
        // The 1st Army card's height, measured again after each change to the detail level.
        Func<int> height = () => Cards(Root).Single(card => card.Formation.Name == "1st Army").Height();
        int normal = height();
        // Shift+comma lowers the detail level and Shift+period raises it.
        Key(Keys.Oemcomma | Keys.Shift);
        int smaller = height();
        Assert.True(smaller < normal, $"{smaller} < {normal}");
        // The show item acts on the map in the context menu's Tag, so the Tag must be set first.
        MainWindow.Get<ContextMenuStrip>("contextMenu").Tag = MainWindow.Get<MapView>("detailMap");
        Click("showItem");
        int nameOnly = height();
        Assert.True(nameOnly < smaller, $"{nameOnly} < {smaller}");
        Key(Keys.OemPeriod | Keys.Shift);
        Assert.True(height() > nameOnly);
    }

    [Fact]
    public void RatioSliderLaysTheGroupsOutInRowsOrSideBySide()
    {
        MainWindow.Open("ARD");
        Click("filterMinorItem");
        Func<float, int[]> slide = value =>
        {
            // The slider value takes effect only once ResetOutlinerFilter lays the view out again.
            MainWindow.Get<OutlinerFilter>("outlinerFilter").SetValue(value);
            MainWindow.Call("ResetOutlinerFilter", null, EventArgs.Empty);
            // Distinct top edges count the rows: at 0 the groups need two rows, at 1 they all
            // share one.
            return Root.Children().Select(group => group.AbsoluteY()).Distinct().ToArray();
        };
        Assert.Equal(2, slide(0f).Length);
        Assert.Single(slide(1f));
    }

    [Fact]
    public void FleetsAreShownAtTheirHomePortOrAtSea()
    {
        MainWindow.Open("BOR");
        Click("filterNavalItem");
        Func<string> frame = () => ((LayoutContainer)Cards(Root).Single(card => card.Formation.Name == "Eastern Fleet").Parent()).LabelText();
        // Two clicks of the collapse item cover both values of ShowRebaseTargets. The fleet's
        // frame reads its home port when the flag is on and its sea zone when it is off.
        for (int i = 0; i < 2; i++)
        {
            Click("collapseItem");
            Assert.Equal(Unit.ShowRebaseTargets, MainWindow.Get<ToolStripMenuItem>("collapseItem").Checked);
            Assert.Equal(Unit.ShowRebaseTargets ? "[BOR]Borport" : "[sea]Central Sound", frame());
        }
    }

    [Theory]
    [InlineData("filterMajorItem", 6)]
    [InlineData("filterNavalItem", 10)]
    public void PinningShowsOnlyTheSelectedUnits(string layout, int all)
    {
        MainWindow.Open("ARD");
        Click(layout);
        var picked = new List<Unit> { Find("1st Infantry Division"), Find("Home Fleet") };
        // The selection is handed over directly, and then N pins it.
        MainWindow.Call("selectUnit", picked, false, false, false, true);
        Key(Keys.N);
        Assert.Equal(Names(picked), Names(Cards(Root).Select(card => card.Formation)));
        // The pinned units show on the last map too, with one entry each.
        Assert.Equal(2, MainWindow.Get<MapView>("lastMap").GetRoot().Children().Count);
        Key(Keys.N);
        // A second N removes the pins, and the full card count returns: 6 in the Bulk layout, 10
        // in the naval one.
        Assert.Equal(all, Cards(Root).Count);
    }

    [Fact]
    public void AnArmyGroupPinnedWithoutItsArmiesIsDrawnAloneInTheOrgChart()
    {
        MainWindow.Open("ARD");
        Click("filterMajorItem");
        MainWindow.Call("selectUnit", Find("1st Army Group").AsList(), false, false, false, true);
        Key(Keys.N);
        // The org chart keeps the pins: the army group HQ, in the left column, has no army to join.
        Click("filterAllItem");
        Assert.Equal(new[] { "1st Army Group" }, Names(Cards(Root).Select(card => card.Formation)));
        // Drawing the canvas runs the bar drawing for an HQ that has no subordinates; the test
        // fails if that throws.
        MainWindow.Get<MapView>("detailMap").Canvas();
    }

    [Theory]
    [InlineData(Keys.D5, "tabTerritory", 4)]
    [InlineData(Keys.D6, "defaultTab", 0)]
    [InlineData(Keys.D4 | Keys.Shift, "detailTab", -1)]
    public void NumberKeysShowTheirTabs(Keys key, string tab, int cards)
    {
        MainWindow.Open("ARD");
        Key(key);
        TabPage page = MainWindow.Get<TabPage>(tab);
        // A negative count marks a tab on the main tab control. The others are on the secondary
        // tabs, and their map's root child count is checked.
        Assert.Same(page, MainWindow.Get<TabControl>(cards < 0 ? "tabControl" : "secondaryTabs").SelectedTab);
        if (cards >= 0)
            Assert.Equal(cards, page.Controls.OfType<MapView>().Single().GetRoot().Children().Count);
    }

    [Fact]
    public void PanelButtonsAndKeysHideAndShowThePanels()
    {
        MainWindow.Open("ARD");
        var right = MainWindow.Get<SplitContainer>("detailSplit");
        var left = MainWindow.Get<SplitContainer>("mainSplit");
        Key(Keys.F3);
        Assert.True(right.Panel2Collapsed);
        // newButton brings back the right panel that F3 collapsed, and saveButton toggles the left
        // one.
        Click("newButton");
        Assert.False(right.Panel2Collapsed);
        Click("saveButton");
        Assert.True(left.Panel1Collapsed);
        Click("saveButton");
        Assert.False(left.Panel1Collapsed);
        Key(Keys.F4);
        Assert.False(MainWindow.Get<Panel>("sidePanel").Visible);
        Key(Keys.F4);
        Assert.True(MainWindow.Get<Panel>("sidePanel").Visible);
        // The right panel belongs to OOB.
        Click("filterMajorItem");
        Key(Keys.F3);
        Assert.True(right.Panel2Collapsed);
    }

    [Fact]
    public void AnElementsPreviewIsItsCardWithTheTechLevelsTheSettingsAskFor()
    {
        string copy = Path.Combine(Path.GetTempPath(), "techs-" + Guid.NewGuid() + ".hoi3");
        // The 1st Infantry Regiment's small arms are at level 0, its infantry activation at 2.
        File.WriteAllText(copy, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(StandIn.Save), "(\"1st Infantry Regiment\".*?small_arms_technology = \\{ )1", "${1}0"));
        MainWindow.Open("ARD", copy);
        // The copy is deleted once the window has loaded it.
        File.Delete(copy);
        MapView map = MainWindow.Get<MapView>("detailMap");
        // Previews appear only while isBusy is set, and redoButton toggles it.
        if (!MainWindow.Get<bool>("isBusy"))
            Click("redoButton");
        AppSettings settings = AppSettings.Settings;
        var shown = (settings.DisplayTechLevels, settings.DisplayTechsLevelZero);
        // Hovers the division's first element after the mouse was off the map.
        Func<int> preview = () =>
        {
            FormationMarker card = Cards(Root).Single(c => c.Formation.Name == "1st Infantry Division");
            // The bounds of the unit's first element at the current zoom level, from the array
            // indexed by defaultStance.
            Rectangle element = card.Formation.ElementBounds[(int)MainWindow.Get<TerrainKind>("defaultStance")];
            map.ScrollTo(card.AbsoluteX() - 20, card.AbsoluteY() - 20, false, false);
            Rectangle port = map.GetViewport();
            // Hovering at (1, 1) first makes the hover over the element a fresh entry, so a new
            // preview image is built.
            MainWindow.Call("HandleMapHover", map, new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0));
            // Two pixels inside the element, converted from absolute to viewport coordinates.
            MainWindow.Call("HandleMapHover", map, new MouseEventArgs(MouseButtons.None, 0, card.AbsoluteX() + element.X + 2 - port.X, card.AbsoluteY() + element.Y + 2 - port.Y, 0));
            Assert.Equal("1st Infantry Regiment", ((Unit)MainWindow.Get<object>("hoverTarget")).Name);
            return MainWindow.Get<Bitmap>("previewImage").Height;
        };
        try
        {
            MainWindow.ChangeSettings(s => (s.DisplayTechLevels, s.DisplayTechsLevelZero) = (YesNoOption.No, YesNoOption.No));
            int basic = preview();
            MainWindow.ChangeSettings(s => s.DisplayTechLevels = YesNoOption.Yes);
            int aboveZero = preview();
            MainWindow.ChangeSettings(s => s.DisplayTechsLevelZero = YesNoOption.Yes);
            // A heading and a line for the one tech level above zero, then one more for small arms.
            Assert.Equal(basic + 8 + Unit.SmallFont.Height, aboveZero);
            Assert.Equal(aboveZero + Unit.SmallFont.Height, preview());
        }
        finally
        {
            // The tuple saved before the test is put back even when an assertion fails.
            MainWindow.ChangeSettings(s => (s.DisplayTechLevels, s.DisplayTechsLevelZero) = shown);
        }
    }

    [Fact]
    public void HoveringACardShowsItsPreviewWhileUnitTooltipsAreOn()
    {
        MainWindow.Open("ARD");
        bool on = MainWindow.Get<bool>("isBusy");
        MapView map = MainWindow.Get<MapView>("detailMap");
        FormationMarker card = Cards(Root).First();
        map.ScrollTo(card.AbsoluteX() - 20, card.AbsoluteY() - 20, false, false);
        Rectangle port = map.GetViewport();
        // A point five pixels inside the card's top-left corner, in viewport coordinates.
        var hover = new MouseEventArgs(MouseButtons.None, 0, card.AbsoluteX() - port.X + 5, card.AbsoluteY() - port.Y + 5, 0);
        // Each pass toggles the setting and hovers again, so both states are checked: there is a
        // hover target only while isBusy is set.
        for (int i = 0; i < 2; i++)
        {
            Click("redoButton");
            MainWindow.Call("HandleMapHover", map, hover);
            Assert.Equal(MainWindow.Get<bool>("isBusy"), MainWindow.Get<object>("hoverTarget") != null);
        }
        // Two toggles bring the setting back to where the test found it.
        Assert.Equal(on, MainWindow.Get<bool>("isBusy"));
    }
}
