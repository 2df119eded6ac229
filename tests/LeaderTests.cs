/*
 * Tests for leaders: rank changes written into the save, the leader list with its filters, and the
 * main window's leader, rename and auto-rename actions. They drive the UI as a user would, calling
 * protected or private members by reflection where the window offers no public way in. After each
 * change they read the result back from the model, the grids or a saved file. MainWindow.Open
 * resets the window to the ARD country before each window test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Core;
using App;
using App.Units;
using FilterEditor;
using Xunit;

public class LeaderTests
{
    [Fact]
    public void ARankChangeIsWrittenIntoTheSavesLeaderBlockWhichGetsARankIfItHasNone()
    {
        StandIn.Load();
        // The save is read straight from the StandIn game folder, which StandIn.Load must have set
        // up.
        ConfigNode save = ConfigReader.Read(Path.Combine(StandIn.Game, "save games", "standin_1941.hoi3"));
        ConfigNode previous = ConfigParser.Save;
        // Rank changes are written into ConfigParser.Save. The finally block puts back whatever
        // save was there, so other tests do not see this one.
        ConfigParser.Save = save;
        try
        {
            ConfigNode blockOf1006 = save.GetChild("ARD").getAllFields("leader").Single(b => b.GetChild("id").GetChild("id").Value == "1006");
            // Taking out leader 1006's rank lets the test check that a rank is created when the
            // block has none.
            blockOf1006.setElements.Remove(blockOf1006.GetChild("rank"));
            Leader kell = Leader.LoadRootLeaders("ARD").Single(l => l.GetIdentifier() == "1004");
            Leader renn = Leader.LoadRootLeaders("ARD").Single(l => l.GetIdentifier() == "1006");

            Assert.Equal(InternalState.Initial, kell.ChangeRank(3).Outcome);
            Assert.Equal(InternalState.Initial, renn.ChangeRank(2).Outcome);

            Assert.Equal("3", save.GetChild("ARD").getAllFields("leader")[3].GetChild("rank").Value);
            // The new rank goes in directly after id, ahead of the fields the block already had.
            Assert.Equal(new[] { "id", "rank", "skill", "experience" }, blockOf1006.setElements.Select(n => n.Code));
            Assert.Equal("2", blockOf1006.GetChild("rank").Value);
            // Once the block has a rank, a further change to 5 reports a different outcome from
            // the first two changes.
            Assert.Equal(InternalState.Loading, renn.ChangeRank(5).Outcome);
        }
        finally
        {
            ConfigParser.Save = previous;
        }
    }
}

public class LeaderListTests
{
    // Buttons of the filter panel: the traits of the leaders (0-4), ranks 1-4 (5-8), has traits (9), in command (10).
    [Theory]
    [InlineData(RecruitMode.Air, -1, false, "Vera Stahl +")]
    [InlineData(RecruitMode.Land, 3, true, "Emil Dorn +|Ivo Brandt ++++|Lisa Marr +++|Oren Falk ++++|Paul Renn +")]
    [InlineData(RecruitMode.Land, 8, false, "Ivo Brandt ++++|Oren Falk ++++")]
    [InlineData(RecruitMode.Land, 10, true, "Paul Renn +")]
    public void TheListShowsTheActiveLeadersOfADomainWithTheirRanksAndItsFiltersLeaveTheRightRows(RecruitMode domain, int button, bool negated, string rows)
    {
        using (Form form = new Form())
        {
            LeaderListBox list = new LeaderListBox();
            form.Controls.Add(list);
            form.Show();
            MainWindow.Open("ARD");
            list.DisplayLeaders = MainWindow.Get<Country>("country").Leaders;
            list.Domain = domain;
            DataGridView grid = list.Controls.Find("dgLeaders", true).OfType<DataGridView>().Single();
            // A local function, so every call reads the grid's rows as they are at that moment.
            string Rows() => string.Join("|", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value + " " + r.Cells[2].Value));
            // The unfiltered rows, kept for the check after the leaders are set again.
            string all = Rows();
            if (button >= 0)
            {
                CheckBox filter = (CheckBox)list.Controls.Find("pnFilters", true)[0].Controls[button];
                // A right click marks the button with an x: the filter is negated.
                filter.Text = negated ? "x" : "";
                filter.Checked = true;
            }
            Assert.Equal(rows, Rows());
            // Leaders set again (the save opened again) get a new filter panel: no box of the old one filters.
            list.DisplayLeaders = MainWindow.Get<Country>("country").Leaders;
            // Every row that was there before filtering is back.
            Assert.Equal(all, Rows());
        }
    }
}

/// <summary>The leader list and the renaming, used in the window as a person does.</summary>
public class LeaderWindowTests
{
    /// <summary>
    /// Finds a unit by its display name in the loaded country. It is null when no unit has that
    /// name.
    /// </summary>
    static Unit Find(string name) => MainWindow.Get<Country>("country").GetSortedUnits().Find(u => u.Name == name);

    static DataGridView Grid(string name) => MainWindow.Get<LeaderListBox>("lbLeaders").Controls.Find(name, true).OfType<DataGridView>().Single();

    /// <summary>
    /// Column 6 of a leader's row holds the name of the unit the leader is assigned to. It is empty
    /// for a free leader.
    /// </summary>
    static string Assignment(string leader) => (string)Grid("dgLeaders").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == leader).Cells[6].Value;

    /// <summary>Clicks a cell of the leader list, as the window hands the grid a click (the rank cell's right half promotes, its left half demotes).</summary>
    static void ClickList(string leader, int column, MouseButtons button, int x = 0)
    {
        DataGridView grid = Grid("dgLeaders");
        // Single fails the test if the name matches no row or more than one.
        Rectangle cell = grid.GetCellDisplayRectangle(column, grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == leader).Index, false);
        // The grid's protected OnMouseClick is invoked directly. The point is x pixels into the
        // cell and 5 pixels down, so a cell's halves can be hit on purpose.
        typeof(Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Invoke(grid, new object[] { new MouseEventArgs(button, 1, cell.X + x, cell.Y + 5, 0) });
        // Lets work queued by the click run before the caller checks the result.
        Application.DoEvents();
    }

    /// <summary>The unit the context menu opens on.</summary>
    static void Target(Unit unit) => typeof(MainForm).GetField("absorbTarget", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(MainWindow.Form, unit);

    /// <summary>Saves the window's country into a new file and reads the file back.</summary>
    static ConfigNode SaveAndRead()
    {
        // A fresh GUID name keeps runs from overwriting one another's files. The file is deleted
        // once it has been read.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".hoi3");
        typeof(MainForm).GetField("savePath", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(MainWindow.Form, file);
        MainWindow.Call("saveFile", false);
        ConfigNode save = ConfigReader.Read(file);
        File.Delete(file);
        return save;
    }

    [Fact]
    public void AFreeLeaderAssignedToACorpsByTheListLeavesItAgainByTheList()
    {
        MainWindow.Open("ARD");
        Unit corps = Find("I Corps");
        // Selects I Corps, so the assignment click acts on it.
        MainWindow.Call("SelectUnitList", corps.AsList(), true);
        // A right click on the empty assignment of Paul Renn (rank 1) gives him the corps, raised to rank 2.
        ClickList("Paul Renn", 6, MouseButtons.Right);
        Assert.Equal("Paul Renn", corps.AssignedLeader.Name);
        Assert.Equal(2, corps.AssignedLeader.Rank);
        Assert.Equal("I Corps", Assignment("Paul Renn"));
        Assert.Equal("", Assignment("Tomas Kell"));
        // The grid of the selected unit's leader shows the same columns as the list.
        Assert.Equal(Grid("dgLeaders").Columns.Cast<DataGridViewColumn>().Select(c => c.Visible), Grid("dgSelected").Columns.Cast<DataGridViewColumn>().Select(c => c.Visible));
        // The same click again takes him off.
        ClickList("Paul Renn", 6, MouseButtons.Right);
        Assert.True(corps.AssignedLeader.IsPlaceholder);
        Assert.Equal("", Assignment("Paul Renn"));
        // With "in command" negated the list shows the free leaders: the last one, assigned, leaves it.
        CheckBox inCommand = (CheckBox)MainWindow.Get<LeaderListBox>("lbLeaders").Controls.Find("pnFilters", true)[0].Controls[10];
        // The x goes on before the box is checked, so the list shows only leaders without a
        // command from the start.
        inCommand.Text = "x";
        inCommand.Checked = true;
        ClickList("Tomas Kell", 6, MouseButtons.Right);
        // The filter is undone in the reverse order it was set.
        inCommand.Checked = false;
        inCommand.Text = "";
        Assert.Equal("Tomas Kell", corps.AssignedLeader.Name);
    }

    [Fact]
    public void TheSettingsShowTheListsButtonsMaxSkillPortraitsAndSelectedLeaderRowAtOnce()
    {
        MainWindow.Open("ARD");
        MainWindow.Get<TabControl>("tabControl").SelectedTab = MainWindow.Get<TabPage>("mapTab");
        MainWindow.Call("HandleShortcutKey", null, new KeyEventArgs(Keys.Delete));
        Control buttons = MainWindow.Get<LeaderListBox>("lbLeaders").Controls.Find("pnActions", true)[0];
        AppSettings before = AppSettings.Settings;
        // The four settings are kept as a tuple so the finally block can put them all back, even
        // when an assertion fails.
        var shown = (before.ShowLeaderListActionButtons, before.ShowMaxLeaderSkill, before.LeaderPortraits, before.KeepSelectedLeaderVisible);
        try
        {
            MainWindow.ChangeSettings(s => (s.ShowLeaderListActionButtons, s.ShowMaxLeaderSkill, s.LeaderPortraits, s.KeepSelectedLeaderVisible) = (YesNoOption.Yes, YesNoOption.Yes, LeaderPortraitSizes.Large, YesNoOption.Yes));
            Assert.True(buttons.Visible);
            Assert.True(Grid("dgLeaders").Columns[4].Visible && Grid("dgSelected").Columns[4].Visible);
            Assert.True(Grid("dgLeaders").Columns[0].Visible);
            // Large portraits make column 0 of the list 33 pixels wide.
            Assert.Equal(33, Grid("dgLeaders").Columns[0].Width);
            // No unit is selected: the row of its leader stays.
            Assert.True(Grid("dgSelected").Visible);
            MainWindow.ChangeSettings(s => (s.ShowLeaderListActionButtons, s.ShowMaxLeaderSkill, s.LeaderPortraits, s.KeepSelectedLeaderVisible) = (YesNoOption.No, YesNoOption.No, LeaderPortraitSizes.None, YesNoOption.No));
            // Setting all four back off hides the buttons, the column 4 and portrait columns, and
            // the selected-leader grid, all at once.
            Assert.False(buttons.Visible || Grid("dgLeaders").Columns[4].Visible || Grid("dgLeaders").Columns[0].Visible || Grid("dgSelected").Visible);
        }
        finally
        {
            MainWindow.ChangeSettings(s => (s.ShowLeaderListActionButtons, s.ShowMaxLeaderSkill, s.LeaderPortraits, s.KeepSelectedLeaderVisible) = shown);
        }
    }

    [Fact]
    public void TheListGoesToALeadersUnitAndTheMenuFindsAUnitsLeaderInTheList()
    {
        MainWindow.Open("ARD");
        MapView map = MainWindow.Get<MapView>("detailMap");
        // Large negative amounts scroll the map to its top-left corner, where the 1st Infantry
        // Division's card is out of view.
        map.ScrollHorizontal(-10000);
        map.ScrollVertical(-10000);
        FormationMarker marker = (FormationMarker)MainWindow.Call("getMarker", Find("1st Infantry Division"));
        // The marker's card in chart coordinates, the same coordinates the viewport uses.
        Rectangle card = new Rectangle(marker.AbsoluteX(), marker.AbsoluteY(), marker.Width(), marker.Height());
        Assert.False(map.GetViewport().Contains(card));
        // A left click on the assignment goes to the unit.
        ClickList("Emil Dorn", 6, MouseButtons.Left);
        Assert.True(map.GetViewport().Contains(card));
        // Go to > Leader on a unit.
        Target(Find("1st Army"));
        MainWindow.Call("GoToLeader", null, EventArgs.Empty);
        Assert.Same(MainWindow.Get<TabPage>("mapTab"), MainWindow.Get<TabControl>("tabControl").SelectedTab);
        // Go to > Leader switches to the map tab and selects the unit's leader row in the list.
        Assert.Equal("Lisa Marr", Grid("dgLeaders").SelectedRows.Cast<DataGridViewRow>().Single().Cells[1].Value);
        // A click on the assignment of the selected unit's leader row goes to that unit, whichever row the list has selected.
        MainWindow.Call("SelectUnitList", Find("1st Infantry Division").AsList(), true);
        Grid("dgLeaders").ClearSelection();
        Grid("dgLeaders").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "Paul Renn").Selected = true;
        map.ScrollHorizontal(-10000);
        map.ScrollVertical(-10000);
        // dgSelected gets a cell click on row 0, column 6, the assignment cell, while the list has
        // a different leader selected. The map must still go to the selected unit.
        typeof(DataGridView).GetMethod("OnCellClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Invoke(Grid("dgSelected"), new object[] { new DataGridViewCellEventArgs(6, 0) });
        Assert.True(map.GetViewport().Contains(card));
    }

    [Theory]
    [InlineData("rank cell, right half", "1st Infantry Division", 2)]
    [InlineData("rank cell, left half", "1st Army Group", 3)]
    [InlineData("Rank 4", "1st Army", 4)]
    public void ALeadersNewRankIsWrittenToTheSaveAndALandLeaderLeavesAUnitItNoLongerFits(string way, string unitName, int rank)
    {
        MainWindow.Open("ARD");
        Unit unit = Find(unitName);
        Leader leader = unit.AssignedLeader;
        if (way.StartsWith("rank cell"))
        {
            // Column 2 is the rank cell. An offset of 50 lands in its right half and 5 in its left
            // half.
            ClickList(leader.Name, 2, MouseButtons.Right, way.EndsWith("right half") ? 50 : 5);
        }
        else
        {
            Target(unit);
            MainWindow.Call("SetLeaderRankClick", MainWindow.Get<ToolStripMenuItem>("contextDeployItem"), EventArgs.Empty);
        }
        Assert.Equal(rank, leader.Rank);
        // After the rank change the leader no longer fits the unit: the unit's leader becomes a
        // placeholder and the list shows no assignment.
        Assert.True(unit.AssignedLeader.IsPlaceholder);
        Assert.Equal("", Assignment(leader.Name));
        ConfigNode save = SaveAndRead();
        // Reading the saved file back proves the new rank was written into the leader's own block.
        ConfigNode block = save.GetChild("ARD").getAllFields("leader").Single(b => b.GetChild("id").GetChild("id").Value == leader.GetIdentifier());
        Assert.Equal(rank.ToString(), block.GetChild("rank").Value);
    }

    /// <summary>
    /// Types the name into the last rename dialog opened and presses its accept button. The dialog
    /// must have exactly one text box.
    /// </summary>
    static void Accept(string name)
    {
        RenameDialog dialog = Application.OpenForms.OfType<RenameDialog>().Last();
        dialog.Controls.OfType<TextBox>().Single().Text = name;
        ((Button)dialog.AcceptButton).PerformClick();
    }

    /// <summary>
    /// Collects the value of every name node at any depth, without its quotes. A name node's own
    /// children are not searched.
    /// </summary>
    static IEnumerable<string> SavedNames(ConfigNode node) => node.setElements.SelectMany(n => n.Code == "name" ? new[] { n.Value.Trim('"') } : SavedNames(n));

    [Fact]
    public void ADivisionRenamedByHandStaysInTheSelectionPanelAndItAndARegimentRenamedByATemplateKeepTheirNamesInTheTreeAndTheSave()
    {
        MainWindow.Open("ARD");
        Unit division = Find("2nd Infantry Division");
        MainWindow.Call("SelectUnitList", division.AsList(), true);
        MainWindow.Call("OnInspectFirst", null, EventArgs.Empty);
        // Quotes would end the name early in the save.
        Accept("Ardenian \"Guard\" Division");
        Assert.Same(division, ((FormationMarker)MainWindow.Get<ViewState>("detailsPanel").SelectionContainer.Children().Single()).Formation);
        Target(division);
        MainWindow.Call("OpenUnitMenuClick", new ToolStripMenuItem { Tag = 0 }, EventArgs.Empty);
        // %n% becomes a number, which the first regiment receives as 1.
        Accept("Infantry Bde %n%");
        Assert.Equal("Ardenian Guard Division", division.Name);
        Assert.Equal("Infantry Bde 1", division.Units[0].Name);
        // Node texts in the formation tree carry the XX prefix before the division's name.
        Assert.Equal("XX Ardenian Guard Division", ((TreeNode)MainWindow.Call("SearchTree", division, MainWindow.Get<TreeView>("formationTree").Nodes)).Text);
        ConfigNode save = SaveAndRead();
        Assert.Contains("Ardenian Guard Division", SavedNames(save));
        Assert.Contains("Infantry Bde 1", SavedNames(save));
    }

    /// <summary>Presses a button of the next modal dialog.</summary>
    static void Press(string button)
    {
        // The dialog is modal, so the call that opens it blocks. The timer, started before that
        // call, keeps ticking on the UI thread inside the dialog's message loop. Every 50 ms it
        // looks for a modal form, then stops and clicks the button with the given text.
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (sender, e) =>
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
            if (dialog != null)
            {
                timer.Stop();
                dialog.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
            }
        };
        timer.Start();
    }

    /// <summary>Runs a rename of several units without the question whether to rename them all.</summary>
    static void WithoutBatchQuestion(Action rename)
    {
        YesNoOption confirm = AppSettings.Settings.ConfirmBatchActions;
        // Turning the setting off keeps the batch question from blocking the rename. The finally
        // block puts the old value back.
        AppSettings.Settings.ConfirmBatchActions = YesNoOption.No;
        try
        {
            rename();
        }
        finally
        {
            AppSettings.Settings.ConfirmBatchActions = confirm;
        }
    }

    [Fact]
    public void AutoRenamingGivesTheDivisionsTheirFiltersNamesInOrderAndAsksBeforeRenamingAProtectedName()
    {
        MainWindow.Open("ARD");
        List<Unit> divisions = MainWindow.Get<Country>("country").GetSortedUnits().FindAll(u => u.Formation == FormationType.division);
        Unit calder = Find("Calder Volunteer Division");
        // The trailing dots make this name one the rename asks about. Press("Skip all") answers
        // that question, so Calder keeps its name.
        calder.SetName("Calder Volunteers..");
        MainWindow.Call("SelectUnitList", divisions, true);
        Press("Skip all");
        WithoutBatchQuestion(() => MainWindow.Call("HandleShortcutKey", null, new KeyEventArgs(Keys.Q | Keys.Shift)));
        // The infantry divisions are numbered in the order of the country's units.
        int number = 0;
        // The infantry counter advances only for divisions that are neither Calder nor unit 117,
        // which follows the order of the country's units.
        string[] expected = divisions.Select(u => u == calder ? "Calder Volunteers.." : u.Id == "117" ? "1. Armored Div." : ++number + ". Infantry Div.").ToArray();
        Assert.Equal(expected, divisions.Select(u => u.Name));
        // The renamed divisions are the selection, shown in its panel.
        Assert.Equal(3, MainWindow.Get<ViewState>("detailsPanel").SelectionContainer.ChildCount());
        // Q renames the first selected unit without asking.
        MainWindow.Call("SelectUnitList", calder.AsList(), true);
        // Plain Q on Calder alone renames it without asking, so it gets a number after all.
        MainWindow.Call("HandleShortcutKey", null, new KeyEventArgs(Keys.Q));
        Assert.Equal("3. Infantry Div.", calder.Name);
    }

    [Fact]
    public void RenamingRegimentsNumbersThemByTypeOneDivisionAfterTheOther()
    {
        MainWindow.Open("ARD");
        List<Unit> divisions = new List<Unit> { Find("2nd Infantry Division"), Find("Calder Volunteer Division") };
        MainWindow.Call("SelectUnitList", divisions, true);
        WithoutBatchQuestion(() => MainWindow.Call("HandleShortcutKey", null, new KeyEventArgs(Keys.R | Keys.Shift)));
        // Each regiment type has its own count, and the count carries on into the next division:
        // infantry 3 and 4 follow 1 and 2.
        Assert.Equal("Infantry Bde 1|Infantry Bde 2|Engineer Bde 1", string.Join("|", divisions[0].Units.Select(u => u.Name)));
        Assert.Equal("Infantry Bde 3|Infantry Bde 4", string.Join("|", divisions[1].Units.Select(u => u.Name)));
    }
}
