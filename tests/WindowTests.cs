/*
 * Checks the main window's behaviour apart from the chart. It covers loading a save into a
 * country's order of battle, the capped action log, the log pane that widens under the mouse,
 * status messages that expire on timers, and where the action toolbar goes. MainWindow's helpers
 * start or open the window and read or call its members by name. Tests that change settings
 * restore them in finally blocks, because the settings outlast each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Filters2;
using App;
using App.Units;
using Aldetix.Hoi3.Art.Core;
using FilterEditor;
using Xunit;

public class WindowTests
{
    [Fact]
    public void TheWindowOpensASaveAndShowsTheChosenCountrysOrderOfBattle()
    {
        MainWindow.Open("ARD");
        // Opening writes the default filter file to storage and loads the filters.
        Assert.True(File.Exists(Path.Combine(AssetLoader.GetStoragePath(), "fs_default.xml")));
        Assert.NotEmpty(FilterManager.Filters);
        Country country = MainWindow.Get<Country>("country");
        Assert.Equal("ARD", country.CountryTag);
        // The order of battle built from the save: the theatre chain down to the brigades, leader, capital.
        Unit theatre = country.GetUnitPool().Single(u => u.Formation == FormationType.theatre);
        // Names may keep the save's quotes, so the comparison trims them.
        Assert.Equal("Western Theatre Command", theatre.Name.Trim('"'));
        // The path goes down through the first element at each of three levels to the formation
        // with id 108, whose units are 109 to 112.
        Unit division = theatre.Elements[0].Elements[0].Elements[0].Elements.First(u => u.Id == "108");
        Assert.Equal(new[] { "109", "110", "111", "112" }, division.Units.Select(u => u.Id));
        Assert.Equal("Emil Dorn", division.AssignedLeader.Name);
        Assert.Equal(5, country.ActingCapital);
        Assert.Equal(8, country.Units.Count);
        // The map data read from the save gives province 5, the acting capital, to ARD.
        Assert.Equal("ARD", AssetLoader.MapBuilder.provincesById[5].Controller);
        MapView map = MainWindow.Get<MapView>("detailMap");
        Assert.Contains(map.GetRoot().Children().OfType<FormationMarker>(), marker => marker.Formation.Formation == FormationType.theatre);

        // Answer supplies ARD as the reply to the prompt that selectCountry raises.
        MainWindow.Answer("ARD");
        MainWindow.Call("selectCountry");
        // Choosing the country already open keeps the same Country object and does not reload it.
        Assert.Same(country, MainWindow.Get<Country>("country"));
    }

    [Fact]
    public void TheActionLogKeepsItsNewest800Entries()
    {
        MainWindow.Open("ARD");
        BindingSource log = MainWindow.Get<BindingSource>("dataBindings");
        ActionLog changes = new ActionLog("Many changes");
        for (int i = 0; i < 900; i++)
            changes.Changes.Add(new ReportEntry("Change " + i));
        // A batch adds a summary line and then its changes. With the 800 cap that is the summary
        // plus changes 0 to 798, and the last 101 are dropped.
        MainWindow.Call("addLogEntries", changes);
        Assert.Equal(800, log.Count);
        // The summary comes first, then the changes in their order, down to the limit.
        Assert.Equal(new[] { "Many changes: 900 done, 0 not done", "Change 0", "Change 798" }, new[] { log[0].ToString(), log[1].ToString(), log[799].ToString() });
        // A new single entry goes to the front, and the count stays at 800 because the oldest
        // entry drops off the end.
        MainWindow.Call("addLogEntry", "Newest", null, null, LogLevel.Info);
        Assert.Equal(800, log.Count);
        Assert.Equal("Newest", log[0].ToString());
    }

    [Fact]
    public void TheActionLogWidensToTheRightWhileTheMouseIsOverItAsTheSettingSays()
    {
        MainWindow.Start();
        SplitContainer panes = MainWindow.Get<SplitContainer>("mainSplit");
        Control log = MainWindow.Get<Control>("lbLog");
        // OnMouseEnter and OnMouseLeave are protected, so reflection raises them on the log
        // control.
        Action<string> mouse = name => typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(log, new object[] { EventArgs.Empty });
        int width = panes.SplitterDistance;
        YesNoOption expand = AppSettings.Settings.ExpandLogOnMouseOver;
        try
        {
            foreach (YesNoOption setting in new[] { YesNoOption.Yes, YesNoOption.No })
            {
                AppSettings.Settings.ExpandLogOnMouseOver = setting;
                mouse("OnMouseEnter");
                // With the setting on, entering the log moves the splitter right by 300 pixels;
                // leaving always returns it to the old width.
                Assert.Equal(setting == YesNoOption.Yes ? width + 300 : width, panes.SplitterDistance);
                mouse("OnMouseLeave");
                Assert.Equal(width, panes.SplitterDistance);
            }
        }
        finally
        {
            AppSettings.Settings.ExpandLogOnMouseOver = expand;
        }
    }

    [Fact]
    public void EachStatusStripClearsItsMessageOnceItsDurationHasPassedAndKeepsTheHint()
    {
        MainWindow.Open("ARD");
        AppSettings before = AppSettings.Settings;
        var durations = (before.ActionFeedbackDuration, before.LayoutModeMessageDuration, before.InfoMessageDuration);
        Func<string, int, string> shown = (strip, item) => MainWindow.Get<CommandSet>(strip).Items[item].Text;
        Action<int> wait = ms => { for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; System.Threading.Thread.Sleep(10)) Application.DoEvents(); };
        try
        {
            // Feedback clears after 100 ms, the mode message lasts a minute, and info messages
            // last 1.5 s.
            MainWindow.ChangeSettings(s => (s.ActionFeedbackDuration, s.LayoutModeMessageDuration, s.InfoMessageDuration) = (100, 60000, 1500));
            MainWindow.Call("SelectAllUnits");
            MainWindow.Call("addLogEntry", "Done", null, null, LogLevel.Info);
            MainWindow.Get<CommandSet>("StatusLog").SetHint("Click the HQ");
            wait(500);
            // After 500 ms only the 100 ms feedback has been cleared; the mode message and the
            // selection count are still there.
            Assert.Equal(new[] { "", "Mode: OOB", "10 unit(s) selected" }, new[] { shown("commandSetPrimary", 0), shown("commandSetSecondary", 0), shown("StatusLog", 0) });
            wait(1500);
            // About 2 s in, the info message has gone but the hint in the second item stays.
            Assert.Equal(new[] { "", "Click the HQ" }, new[] { shown("StatusLog", 0), shown("StatusLog", 1) });
        }
        finally
        {
            MainWindow.ChangeSettings(s => (s.ActionFeedbackDuration, s.LayoutModeMessageDuration, s.InfoMessageDuration) = durations);
            // Calling SetHint with no argument removes the hint set above.
            MainWindow.Get<CommandSet>("StatusLog").SetHint();
        }
    }

    [Fact]
    public void TheActionButtonsStandInTheirOwnToolbarAtTheChosenEdgeOfTheChartOrInTheCommandBar()
    {
        MainWindow.Start();
        ToolStrip toolbar = MainWindow.Get<ToolStrip>("mainToolbar");
        // By default the toolbar is docked on the right, inside the same parent as the detail map.
        Assert.Equal(DockStyle.Right, toolbar.Dock);
        Assert.Same(MainWindow.Get<MapView>("detailMap").Parent, toolbar.Parent);
        Assert.Equal(new[] { "BtnAttach", "BtnExpeditionary" }, new[] { toolbar.Items[0].Name, toolbar.Items[16].Name });
        try
        {
            MainWindow.ChangeSettings(s => s.ActionButtonPosition = ActionBtnPosition.Top);
            Assert.Equal(DockStyle.Top, MainWindow.Get<ToolStrip>("mainToolbar").Dock);
            MainWindow.ChangeSettings(s => s.ActionButtonPosition = ActionBtnPosition.Combined);
            Assert.Null(MainWindow.Get<ToolStrip>("mainToolbar"));
            ToolStripItemCollection commandBar = MainWindow.Get<ToolStrip>("secondaryToolbar").Items;
            // In the combined setting the buttons move into the command bar. sepTag comes 18
            // places after sepAttach, which leaves room for the 17 buttons at items 0 to 16 of the
            // toolbar.
            Assert.Equal(commandBar.IndexOf(commandBar["sepAttach"]) + 18, commandBar.IndexOf(commandBar["sepTag"]));
        }
        finally
        {
            MainWindow.ChangeSettings(s => s.ActionButtonPosition = ActionBtnPosition.Right);
        }
    }
}
