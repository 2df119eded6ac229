/*
 * Checks selecting, finding, tagging and moving between units in the main window on ARD. Most
 * tests call private handlers by name through MainWindow.Call, set the context-menu target by
 * reflection, and read the result from the selectedUnits list and the status log items. Dialogs
 * are answered by timers from Answer, set up before the handler runs. Some tests change window
 * state (client size, info area, refinement levels) and restore it in finally so that later tests
 * start from the default layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Aldetix.Hoi3.Art.Core;
using FilterEditor;
using App;
using App.Units;
using Xunit;

/// <summary>Selecting, finding and tagging units in the window, on the stand-in save's country ARD.</summary>
public class SelectionTests
{
    /// <summary>
    /// Covers both public and non-public instance members, so the same helpers can reach private
    /// fields and handlers.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

    static Unit UnitNamed(string name) => MainWindow.Get<Country>("country").GetSortedUnits().Find(unit => unit.Name == name);

    static List<string> Selected() => MainWindow.Get<List<Unit>>("selectedUnits").ConvertAll(unit => unit.Name);

    static string Status(int item) => MainWindow.Get<CommandSet>("StatusLog").Items[item].Text;

    /// <summary>The unit the context menu was opened on.</summary>
    static void Target(string name) => typeof(MainForm).GetField("absorbTarget", Any).SetValue(MainWindow.Form, name == null ? null : UnitNamed(name));

    /// <summary>
    /// Reads a field by name from the runtime type of owner; a wrong name gives null from GetField
    /// and throws here.
    /// </summary>
    static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, Any).GetValue(owner);

    [Theory]
    [InlineData("SelectAllClick", null, 10, null)]
    [InlineData("SelectWithSubordinates", "1st Army", 6, "1st Armored Division,1st Army,1st Infantry Division,2nd Infantry Division,Calder Volunteer Division,I Corps")]
    [InlineData("SelectSameProvince", "1st Army", 3, "1st Army,Calder Volunteer Division,Home Fleet")]
    [InlineData("ClearSelectionClick", "1st Army", 0, "")]
    [InlineData("SelectTerritories", "I Corps", 10, null)]
    public void TheSelectMenuItemsSelectTheUnitsTheyNameAndShowThemInTheSelectionPanel(string item, string target, int count, string names)
    {
        MainWindow.Open("ARD");
        // Home Fleet is selected first so that every menu item starts from a non-empty selection;
        // ClearSelectionClick must then bring it to 0.
        MainWindow.Call("selectUnit", UnitNamed("Home Fleet").AsList(), false, false, false, true);
        Target(target);
        // SelectTerritories asks for the owners whose provinces count: OK keeps the owner of the target's province.
        Timer answer = MainWindow.Answer(null);
        MainWindow.Call(item, null, EventArgs.Empty);
        // Stopped after the call so that a queued answer which no dialog used cannot fire into a
        // later step.
        answer.Stop();
        if (names != null)
            Assert.Equal(names, string.Join(",", Selected().OrderBy(name => name, StringComparer.Ordinal)));
        Assert.Equal(count, Selected().Count);
        // The number of items in the selection panel's map must match the selection count.
        Assert.Equal(count, MainWindow.Get<MapView>("lastMap").GetRoot().ChildCount());
        Assert.All(MainWindow.Get<List<Unit>>("selectedUnits"), unit => Assert.True(unit.ShowDetails));
        if (count > 1)
            Assert.Equal(count + " unit(s) selected", Status(0));
    }

    [Fact]
    public void FindShowsTheUnitsWhoseNameHoldsTheTextOneAfterTheOtherAndSelectsThemAll()
    {
        MainWindow.Open("ARD");
        // The find box lives in the private mapHost object and is reached by reflection.
        Field<TextBox>(MainWindow.Get<object>("mapHost"), "textBox").Text = "infantry";
        MainWindow.Answer(null);
        MainWindow.Call("DoSearch");
        // Status item 2 shows the unit found in the form "name (form)".
        string first = Status(2);
        MainWindow.Call("DoSelectionOfSearchResults", false);
        string second = Status(2);
        // The two results may come in either order, so both are sorted before comparing.
        Assert.Equal(new[] { "1st Infantry Division (division)", "2nd Infantry Division (division)" }, new[] { first, second }.OrderBy(text => text));
        MainWindow.Call("DoSelectionOfSearchResults", false);
        // A second step forward at the last result stays there rather than wrapping to the first.
        Assert.Equal(second, Status(2));
        MainWindow.Call("DoSelectionOfSearchResults", true);
        // Stepping back (true) returns to the first result.
        Assert.Equal(first, Status(2));
        MainWindow.Call("SelectSearchResults", null, EventArgs.Empty);
        Assert.Equal(new[] { "1st Infantry Division", "2nd Infantry Division" }, Selected().OrderBy(name => name));
    }

    [Theory]
    [InlineData(DisplayMode.UnitNames, "INFANTRY div", "1st Infantry Division", "2nd Infantry Division")]
    [InlineData(DisplayMode.ElementNames, "tank", "1st Armored Division")]
    [InlineData(DisplayMode.LeaderNames, "Marr", "1st Army")]
    [InlineData(DisplayMode.UnitNames, "no such unit")]
    public void TheFindEngineLooksInUnitElementOrLeaderNamesAndStepsWithoutWrapping(DisplayMode field, string text, params string[] found)
    {
        MainWindow.Open("ARD");
        var search = new EntitySearch();
        // Only the chosen display field is searched, and the match ignores case, as "INFANTRY div"
        // shows.
        search.Search(MainWindow.Get<Country>("country").GetOrderedUnits(), new HashSet<DisplayMode> { field }, text);
        List<Unit> results = search.GetResults();
        Assert.Equal(found, results.ConvertAll(unit => unit.Name).OrderBy(name => name));
        // Right after Search nothing is current; the first Step returns the first result, and
        // further steps stay on the last one without wrapping.
        Assert.Null(search.Current());
        Assert.Same(results.FirstOrDefault(), search.Step(true));
        Assert.Same(results.LastOrDefault(), Enumerable.Range(0, 3).Select(i => search.Step(false)).Last());
        search.Deactivate();
        // Once deactivated, the search steps to nothing.
        Assert.Null(search.Step(false));
    }

    [Fact]
    public void TagsAreSetToggledSelectedAndCleared()
    {
        MainWindow.Open("ARD");
        Target("1st Army");
        // The same-province selection of 1st Army holds three units, all of which get tagged.
        MainWindow.Call("SelectSameProvince", null, EventArgs.Empty);
        MainWindow.Call("ToggleUnitFlags", MainWindow.Get<List<Unit>>("selectedUnits"));
        Assert.Equal("3 unit(s) tagged", Status(0));
        MainWindow.Call("selectUnit", UnitNamed("1st Army").AsList(), false, false, false, true);
        // Toggling again on 1st Army alone untags it, which leaves two tagged units.
        MainWindow.Call("ToggleUnitFlags", MainWindow.Get<List<Unit>>("selectedUnits"));
        Assert.False(UnitNamed("1st Army").Marked);
        var tag = MainWindow.Get<ToolStripSplitButton>("sortSplitButton");
        tag.ShowDropDown();
        // A click on the tag button selects the tagged units; 1st Army stays untagged.
        MainWindow.Call("OnMouseUpSelectUnits", tag, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        tag.HideDropDown();
        Assert.False(UnitNamed("1st Army").Marked);
        MainWindow.Call("OnControlKeyToggle", null, EventArgs.Empty);
        Assert.Equal(new[] { "Calder Volunteer Division", "Home Fleet" }, Selected().OrderBy(name => name));
        MainWindow.Call("OnClearTagsClicked", null, EventArgs.Empty);
        // Clearing tags reports the two that were still tagged, and no flagged units are left.
        Assert.Equal("2 unit(s) untagged", Status(0));
        Assert.Empty(UnitQueries.GetFlaggedUnits(MainWindow.Get<Country>("country").GetSortedUnits()));
    }
    [Fact]
    public void AClickOnACardSelectsItsUnitAndABoxTheUnitsWhoseCardsItTouches()
    {
        MainWindow.Open("ARD");
        MapView map = MainWindow.Get<MapView>("detailMap");
        FormationMarker army = UnitNamed("1st Army").Slots[0], corps = UnitNamed("I Corps").Slots[0];
        Rectangle view = map.GetViewport();
        // The click lands 5 pixels inside the army's card, in control coordinates taken from the
        // card's absolute position minus the viewport origin.
        MainWindow.Call("OnMapMouseDown", map, new MouseEventArgs(MouseButtons.Left, 1, army.AbsoluteX() + 5 - view.Left, army.AbsoluteY() + 5 - view.Top, 0));
        Assert.Equal(new[] { "1st Army" }, Selected());
        // The box runs from the army card's corner to 5 pixels inside the corps' card, so it
        // touches both.
        Rectangle box = Rectangle.FromLTRB(army.AbsoluteX(), army.AbsoluteY(), corps.AbsoluteX() + 5, corps.AbsoluteY() + 5);
        MainWindow.Call("OnSearchResultPicked", map, new RegionKeyEventArgs(box, Keys.None));
        // The release that ends the box comes as a click on its corner, on I Corps: it picks nothing.
        MainWindow.Call("OnMapMouseDown", map, new MouseEventArgs(MouseButtons.Left, 1, box.Right - view.Left, box.Bottom - view.Top, 0));
        Assert.Equal(new[] { "1st Army", "I Corps" }, Selected().OrderBy(name => name));
    }

    [Fact]
    public void TheSelectionKeysSelectAllOneTheNextUnitOrNone()
    {
        MainWindow.Open("ARD");
        // Each key goes straight to the shortcut handler with no focused control involved.
        Action<Keys> press = keys => MainWindow.Call("HandleShortcutKey", null, new KeyEventArgs(keys));
        press(Keys.Control | Keys.A);
        Assert.Equal(10, Selected().Count);
        press(Keys.X);
        Unit first = MainWindow.Get<Country>("country").GetSortedUnits()[0];
        Assert.Equal(new[] { first.Name }, Selected());
        // Keys.Next (Page Down) moves to the neighbour that FindNeighbour gives after the first
        // unit in sorted order.
        press(Keys.Next);
        Assert.Equal(new[] { UnitQueries.FindNeighbour(MainWindow.Get<Country>("country").GetSortedUnits(), first, false, false).Name }, Selected());
        press(Keys.Delete);
        Assert.Empty(Selected());
        press(Keys.F12);
        // F12 with nothing selected reports in status item 2 that no units are selected.
        Assert.Equal("No units selected", Status(2));
    }

    [Fact]
    public void QuickSelectHandsOverTheUnitsItsExpressionMatchesAndNothingWhileItIsInvalid()
    {
        MainWindow.Open("ARD");
        MainWindow.Call("ShowDeployPanel");
        var quick = MainWindow.Get<ExpressionExplorerForm>("expressionExplorer");
        // Calls the non-public expression handler directly, as typing would.
        Action<string> type = text => quick.GetType().GetMethod("OnExpressionChanged", Any).Invoke(quick, new object[] { null, text });
        type("form(div)");
        quick.SelectMatches(false);
        // The expression is made invalid before the second handover; the 4 divisions selected are
        // the matches from the valid form(div).
        type("form(");
        quick.SelectMatches(true);
        Assert.Equal(4, Selected().Count);
        Assert.All(MainWindow.Get<List<Unit>>("selectedUnits"), unit => Assert.Equal(FormationType.division, unit.Formation));
        // Closed by its Close button (a click leaves the focus on it), it opens again by Space, pressed on the display
        // after a click on the map, and stays open.
        Button close = quick.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Close");
        close.Focus();
        close.PerformClick();
        MapView map = MainWindow.Get<MapView>("detailMap");
        Point at = map.PointToScreen(new Point(20, map.Height - 40));
        // Real input through the xdotool tool: a click on the map, then Space, then the pointer
        // goes back to where it was.
        System.Diagnostics.Process.Start("xdotool", $"mousemove {at.X} {at.Y} click 1 sleep 0.2 key space mousemove restore").WaitForExit();
        // Pumps messages for about 200 ms so that the window handles the simulated input before
        // the check.
        for (int i = 0; i < 20; i++, System.Threading.Thread.Sleep(10))
            Application.DoEvents();
        Assert.True(quick.Visible);
        quick.Hide();
    }

    [Fact]
    public void RefineKeepsTheChosenLevelsWhileItIsOnAndRefinesTheSelectionOnRequest()
    {
        MainWindow.Open("ARD");
        // keptLevels is a private list on drawSurface; adding division makes refinement keep only
        // divisions.
        var kept = Field<List<FormationType>>(MainWindow.Get<DrawSurface>("drawSurface"), "keptLevels");
        kept.Add(FormationType.division);
        MainWindow.Form.InfoAreaVisible = true;
        try
        {
            MainWindow.Call("SelectAllUnits");
            // With the info area on, selecting all keeps the 4 divisions and reports the other 6
            // as eliminated.
            Assert.Equal("4 unit(s) selected [eliminated by refinement: 6]", Status(0));
            MainWindow.Call("ToggleInfoArea");
            // With refinement toggled off, all 10 units are selected, and RefineSelection then
            // cuts them down to the 4 divisions.
            MainWindow.Call("SelectAllUnits");
            Assert.Equal(10, Selected().Count);
            MainWindow.Call("RefineSelection", null, EventArgs.Empty);
            Assert.Equal(4, Selected().Count);
        }
        finally
        {
            kept.Clear();
            MainWindow.Form.InfoAreaVisible = false;
        }
    }

    [Fact]
    public void GoToShowsTheUnitsOfTheTargetAndTheNavigatorSelectsTheUnitOfTheNodePicked()
    {
        MainWindow.Open("ARD");
        MapView map = MainWindow.Get<MapView>("detailMap");
        // A card counts as in view when a 20 by 20 square at its absolute position lies inside the
        // viewport.
        Func<string, bool> inView = name => map.GetViewport().Contains(new Rectangle(UnitNamed(name).Slots[0].AbsoluteX(), UnitNamed(name).Slots[0].AbsoluteY(), 20, 20));
        Size size = MainWindow.Form.ClientSize;
        // A small window makes the first subordinate and the theatre HQ unable to show at the same
        // time, so each Go To can be told apart.
        MainWindow.Form.ClientSize = new Size(700, 450);
        try
        {
            Target("1st Army");
            MainWindow.Call("GoToFirstSubordinate", null, EventArgs.Empty);
            Assert.True(inView("I Corps") && !inView("Western Theatre Command"));
            MainWindow.Call("GoToTheatreHq", null, EventArgs.Empty);
            Assert.True(inView("Western Theatre Command") && !inView("I Corps"));
        }
        finally
        {
            MainWindow.Form.ClientSize = size;
        }
        Target("I Corps");
        MainWindow.Call("GoToLeader", null, EventArgs.Empty);
        Assert.Same(UnitNamed("I Corps"), MainWindow.Get<LeaderListBox>("lbLeaders").SelectedUnit);
        TreeNode node = (TreeNode)MainWindow.Call("SearchTree", UnitNamed("1st Army"), MainWindow.Get<TreeView>("formationTree").Nodes);
        // A selection that is not made by the mouse (TreeViewAction.Unknown) changes nothing; only
        // a node picked ByMouse selects its unit.
        MainWindow.Call("OnTreeNodeSelected", null, new TreeViewEventArgs(node, TreeViewAction.Unknown));
        Assert.Empty(Selected());
        MainWindow.Call("OnTreeNodeSelected", null, new TreeViewEventArgs(node, TreeViewAction.ByMouse));
        Assert.Equal(new[] { "1st Army" }, Selected());
    }
}
