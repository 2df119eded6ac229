/*
 * Drives the main window's own handlers on the country ARD and checks the order of battle after
 * each edit. Open reloads the save and empties the action log. Each test then calls a private
 * handler by name through MainWindow.Call and checks three things: the unit tree (Superior,
 * Elements), the save's node tree (Data, Parent) and the log entries. Answer is set up before any
 * call that opens a dialog. Setting absorbTarget by reflection takes the place of right-clicking a
 * card. Settings are changed only inside Under, and tests that write a file work on a temporary
 * copy that they delete afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Core;
using App;
using App.Units;
using FilterEditor;
using Xunit;

public class OrderOfBattleTests
{
    // Edits through the window, on Ardenia (ARD) of the stand-in save.

    static Country Ardenia => MainWindow.Get<Country>("country");

    /// <summary>Opens the save again, with an empty action log.</summary>
    static void Open(string save = null)
    {
        MainWindow.Open("ARD", save);
        // Emptying the log here lets Logged match only entries made by the current test; otherwise
        // an earlier test's entry could satisfy a check.
        MainWindow.Get<BindingSource>("dataBindings").Clear();
    }

    /// <summary>
    /// Returns the first of Ardenia's units with this exact name whose IsUnit is false, or null if
    /// there is none, and a test then fails on the null.
    /// </summary>
    static Unit Find(string name) => Ardenia.GetUnits().Find(unit => unit.Name == name && !unit.IsUnit);

    /// <summary>The unit whose card the context menu opened on.</summary>
    static void Target(Unit unit) => typeof(MainForm).GetField("absorbTarget", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(MainWindow.Form, unit);

    /// <summary>
    /// Returns the theatre's province ids sorted and joined by spaces; the expected values such as
    /// "12 4 5" show the sort is textual, so "12" comes before "2" and "4".
    /// </summary>
    static string Area(Unit theatre)
    {
        // The registry is filled with only this theatre before its province text is read, so the
        // result reflects this theatre alone.
        TerritoryRegistry.Initialize(theatre.AsList());
        return string.Join(" ", TerritoryRegistry.ParseProvinceList(TerritoryRegistry.GetProvinceText(theatre)).OrderBy(id => id));
    }

    /// <summary>Makes the edit under the setting given, then puts the setting back.</summary>
    static void Under(string setting, object value, Action edit)
    {
        // Looks up the AppSettings property by name; a misspelled name gives null here and the
        // next line throws.
        PropertyInfo property = typeof(AppSettings).GetProperty(setting);
        object before = property.GetValue(AppSettings.Settings);
        property.SetValue(AppSettings.Settings, value);
        try
        {
            edit();
        }
        finally
        {
            // Runs in finally so a failed assertion inside edit still restores the shared setting,
            // and later tests see the value they expect.
            property.SetValue(AppSettings.Settings, before);
        }
    }

    /// <summary>
    /// A substring match over every entry logged since the last Open, so a check can give only the
    /// stable part of a message.
    /// </summary>
    static bool Logged(string text) => MainWindow.Get<BindingSource>("dataBindings").Cast<LogEntry>().Any(entry => entry.Text().Contains(text));

    /// <summary>
    /// Relaxed lets the regiment join a division in another province; Strict refuses it and logs
    /// "Could not transfer" instead.
    /// </summary>
    [Theory]
    [InlineData(RuleEnforcement.Relaxed, true)]
    [InlineData(RuleEnforcement.Strict, false)]
    public void ARegimentMovesIntoADivisionInAnotherProvinceOnlyWhenTransfersAreNotLimitedToOne(RuleEnforcement rule, bool moved)
    {
        Open();
        Under("LimitTransfersToSameProvince", rule, () =>
        {
            // The regiment is the first of the 2nd Infantry Division's Units, and the target is a
            // division in another province.
            Unit regiment = Find("2nd Infantry Division").Units[0], armored = Find("1st Armored Division");
            MainWindow.Call("TransferElements", regiment.AsList(), armored);
            // Both the unit link and the save node's parent are checked, so the two trees have to
            // move together.
            Assert.Equal(moved, regiment.Superior == armored);
            Assert.Equal(moved, regiment.Data.Parent == armored.Data);
            Assert.True(Logged((moved ? "Transferred " : "Could not transfer ") + regiment.Name));
        });
    }

    [Fact]
    public void ADetachedDivisionIsAttachedToTheCorpsClickedInAttachMode()
    {
        Open();
        Unit corps = Find("I Corps"), division = Find("2nd Infantry Division");
        // After the detach the division has no superior and the window is marked as having unsaved
        // changes.
        MainWindow.Call("DetachUnits", division.AsList(), true);
        Assert.Null(division.Superior);
        Assert.True(MainWindow.Get<bool>("hasUnsavedChanges"));

        // Key A, then a click on the corps' card: the click picks the HQ and leaves the selection alone.
        MainWindow.Call("SetPickMode", MapViewFilter.Attach);
        MapView map = MainWindow.Get<MapView>("detailMap");
        Rectangle view = map.GetViewport();
        // Steps through content coordinates 0 to 1995 in steps of 5 until the item under the point
        // is the corps' marker; First throws if the corps' card is not in that area.
        Point card = Enumerable.Range(0, 400).SelectMany(x => Enumerable.Range(0, 400).Select(y => new Point(x * 5, y * 5)))
            .First(p => (map.GetRoot().FindItemAt(p.X, p.Y) as FormationMarker)?.Formation == corps);
        // OnMouseClick is protected on Control, so it is invoked by reflection; content
        // coordinates become control coordinates by subtracting the viewport's top-left corner.
        typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(map, new object[] { new MouseEventArgs(MouseButtons.Left, 1, card.X - view.Left, card.Y - view.Top, 0) });
        Assert.Same(corps, division.Superior);
        Assert.Same(corps.Data, division.Data.Parent);
        Assert.True(Logged("2nd Infantry Division was attached to I Corps"));
    }

    /// <summary>
    /// With two brigades offered to a corps of four divisions, Strict attaches only the first and
    /// logs the second as refused because the target is full, while Relaxed attaches both.
    /// </summary>
    [Theory]
    [InlineData(RuleEnforcement.Strict, 1)]
    [InlineData(RuleEnforcement.Relaxed, 2)]
    public void ACorpsOfFourDivisionsTakesOneMoreOnlyUnderStrictLimits(RuleEnforcement rule, int attached)
    {
        Open();
        Under("HQSubordinateLimits", rule, () =>
        {
            Unit corps = Find("I Corps");
            List<Unit> brigades = new List<Unit> { Find("1st Infantry Brigade"), Find("2nd Infantry Brigade") };
            // Each brigade is first moved with TransferElementsToTheatre, given 2, and only then
            // attached to the corps.
            MainWindow.Call("TransferElementsToTheatre", brigades, 2);
            MainWindow.Call("AttachUnits", brigades, corps, false);
            Assert.Equal(attached, brigades.Count(brigade => brigade.Superior == corps));
            Assert.Equal(attached == 1, Logged("2nd Infantry Brigade was not attached to I Corps - Target is full"));
        });
    }

    [Fact]
    public void ANewCorpsHqIsCreatedUnderAnArmy()
    {
        Open();
        Unit army = Find("1st Army");
        float manpower = Ardenia.GetManpower();
        // Answer starts a timer that answers the dialog the handler opens, so it has to be set up
        // before the Call that blocks on that dialog.
        MainWindow.Answer(null);
        // The context menu of the army's card: "Create new subordinate HQ", "Corps".
        Target(army);
        MainWindow.Call("CreateSubordinateCorpsHq", null, EventArgs.Empty);
        // The new HQ is told apart from the existing I Corps by its name; Single throws if none or
        // more than one new corps exists.
        Unit corps = army.Elements.Single(unit => unit.Formation == FormationType.corps && unit.Name != "I Corps");
        Assert.Same(army.Data, corps.Data.Parent);
        Assert.Equal(army.CurrentProvince, corps.CurrentProvince);
        // Its hq_brigade is filled to its max strength 3 from the country's manpower.
        Assert.Equal("3.000", corps.Units[0].Data.GetChild("strength").Value);
        Assert.True(Ardenia.GetManpower() < manpower);
        // The log entry carries the new corps' name and the manpower spent, here 3.
        Assert.True(Logged("New HQ " + corps.Name + " created - 3 manpower used"));
    }

    [Fact]
    public void ADisbandedDivisionLeavesItsCorpsAndReleasesItsManpower()
    {
        Open();
        // ConfirmDisband is set to No for the duration, and no Answer is queued before this call.
        Under("ConfirmDisband", YesNoOption.No, () =>
        {
            Unit division = Find("2nd Infantry Division");
            float manpower = Ardenia.GetManpower();
            MainWindow.Call("DisbandUnits", division.AsList());
            Assert.True(division.IsDeleted);
            Assert.DoesNotContain(division, Find("I Corps").Elements);
            // The disbanded division's manpower goes back to the country's pool.
            Assert.True(Ardenia.GetManpower() > manpower);
        });
    }

    [Fact]
    public void AnExplodedDivisionLeavesABrigadePerRegimentWhileAnHqIsNotExploded()
    {
        Open();
        Unit division = Find("2nd Infantry Division"), corps = Find("I Corps");
        // The regiments are copied first because exploding the division changes division.Units.
        List<Unit> regiments = new List<Unit>(division.Units);
        MainWindow.Call("ExplodeUnits", division.AsList());
        Assert.True(division.IsDeleted);
        // Collects the new superior of each old regiment and counts those that hold exactly one
        // regiment and have no superior of their own; 3 means each of the three regiments got a
        // brigade of its own.
        Assert.Equal(3, regiments.Select(regiment => regiment.Superior).Distinct().Count(brigade => brigade.Units.Count == 1 && brigade.Superior == null));

        // The HQ regiment cannot leave its HQ.
        MainWindow.Call("ExplodeUnits", corps.AsList());
        // The corps survives because its HQ regiment stays, and the log reports the explosion as
        // incomplete.
        Assert.False(corps.IsDeleted);
        Assert.True(Logged("Could not explode I Corps completely"));
    }

    [Theory]
    [InlineData("AttachToNearest", "I Corps")]
    [InlineData("AttachToTheatre", "Western Theatre Command")]
    public void AnIndependentDivisionIsAttachedToTheNearestHqOrToTheTheatreOfItsProvince(string handler, string hq)
    {
        Open();
        Unit division = Find("2nd Infantry Division");
        // The division is detached first so that the handler has an independent unit to place.
        MainWindow.Call("DetachUnits", division.AsList(), false);
        // The handler's name is taken from the test data, so the same steps are run for attaching
        // to the nearest HQ and to the theatre.
        MainWindow.Call(handler, division.AsList());
        Assert.Same(Find(hq), division.Superior);
    }

    [Theory]
    [InlineData("SetHqArmy", false)]
    [InlineData("SetArmyRank3", true)]
    public void ACorpsRaisedToAnArmyKeepsItsLeaderOnlyWhenTheLeadersRankIsRaisedToo(string menuItem, bool kept)
    {
        Open();
        Unit corps = Find("I Corps");
        Leader leader = corps.AssignedLeader;
        Target(corps);
        // Both menu items make the corps an army without a superior; only SetArmyRank3 also raises
        // the leader to rank 3, and only then does the corps keep him, while with SetHqArmy the
        // leader stays at rank 2.
        MainWindow.Call(menuItem, null, EventArgs.Empty);
        Assert.Equal(FormationType.army, corps.Formation);
        Assert.Null(corps.Superior);
        Assert.Equal(kept, corps.AssignedLeader == leader);
        Assert.Equal(kept ? 3 : 2, leader.Rank);
        Assert.True(MainWindow.Get<bool>("hasUnsavedChanges"));
    }

    [Fact]
    public void ATheatreLoweredToAnArmyGroupIsNoLongerItsOwnTheatre()
    {
        Open();
        Unit theatre = Find("Western Theatre Command");
        Target(theatre);
        MainWindow.Call("SetHqArmyGroup", null, EventArgs.Empty);
        Assert.Equal(FormationType.armygroup, theatre.Formation);
        // An army group has no theatre of its own, so OwningTheatre becomes null.
        Assert.Null(theatre.OwningTheatre);
    }

    [Theory]
    [InlineData("Western Theatre Command", true)]
    [InlineData("I Corps", false)]
    public void TheAiAndStanceOfAnHqChangeOnlyWhileNoSuperiorIsUnderAi(string hq, bool changed)
    {
        Open();
        // A stance dialog opens only when a change is allowed, so the answer "4" is queued only in
        // that case; otherwise no dialog opens and the stance stays 0.
        if (changed)
            MainWindow.Answer("4");
        MainWindow.Call("SetHqAiAndStance", Find(hq).AsList(), true);
        Assert.Equal(changed, MainWindow.Get<bool>("hasUnsavedChanges"));
        Assert.Equal(changed ? 4 : 0, Find(hq).Stance);
        Assert.True(Logged("AI state/stance for " + hq + (changed ? " was changed" : " can not be changed while a superior HQ is under AI control")));
    }

    [Fact]
    public void AProvinceGivenToANewTheatreReturnsWhenItsAreaIsAbsorbed()
    {
        Open();
        Unit western = Find("Western Theatre Command");
        Target(western);
        // Western's area is set to 12, 2, 4 and 5.
        MainWindow.Answer("12 2 4 5");
        MainWindow.Call("SetTheatreArea", null, EventArgs.Empty);
        MainWindow.Answer(null);
        // A second theatre is created with the default answer, and the only theatre that is not
        // Western is taken as the new one.
        MainWindow.Call("CreateIndependentTheatreHq", null, EventArgs.Empty);
        Unit other = Ardenia.GetUnitPool().Single(unit => unit.Formation == FormationType.theatre && unit != western);
        Target(other);
        // Giving 2 and 7 to the new theatre takes 2 away from Western, which leaves "12 4 5".
        MainWindow.Answer("2 7");
        MainWindow.Call("SetTheatreArea", null, EventArgs.Empty);
        Assert.Equal("12 4 5", Area(western));

        // Both theatres are selected, and absorbTarget picks Western as the one that absorbs; the
        // other is deleted and its provinces, 2 and 7, join Western: "12 2 4 5 7".
        MainWindow.Call("selectUnit", new List<Unit> { western, other }, false, false, false, true);
        Target(western);
        MainWindow.Answer(null);
        MainWindow.Call("AbsorbTheatreAreas", null, EventArgs.Empty);
        Assert.True(other.IsDeleted);
        Assert.Equal("12 2 4 5 7", Area(western));
    }

    [Fact]
    public void AnUndeployedDivisionIsDeployedToTheProvinceChosen()
    {
        Open();
        Unit division = Find("3rd Infantry Division");
        MainWindow.Call("AddToSelection", division);
        // The province is answered by its displayed name; the assertion below shows it as province
        // 2.
        MainWindow.Answer("[ARD]Millford");
        MainWindow.Call("DeployUnits");
        // Once deployed, the division leaves the country's Units list but is still in its unit
        // pool.
        Assert.DoesNotContain(division, Ardenia.Units);
        Assert.Contains(division, Ardenia.GetUnitPool());
        Assert.Equal(2, division.CurrentProvince);
        // The tab title shows the number of units left undeployed.
        Assert.Equal("Undeployed (7)", MainWindow.Get<TabPage>("detailTab").Text);
    }

    [Theory]
    [InlineData(1, "1st Air Group rebases to [ARD]Ardenburg")]
    [InlineData(2, "1st Air Group was not rebased to [ARD]Millford - No air base at target location")]
    public void AnAirGroupRebasesOnlyToAProvinceWithAnAirBase(int province, string logged)
    {
        Open();
        Unit group = Find("1st Air Group");
        // Province 1 has an air base and gets a rebase_air order; province 2 has none, so no order
        // node is created and the ?. in the check yields null.
        MainWindow.Call("RebaseUnits", group.AsList(), province);
        Assert.Equal(province == 1 ? "1" : null, group.Data.GetChild("rebase_air")?.GetChild("province").Value);
        Assert.True(Logged(logged));
    }

    [Fact]
    public void ADivisionIsSentToAnAllyAndTheVolunteersReturnHome()
    {
        Open();
        // The ally's node is taken before the move so that Assert.Same can check that the
        // division's node now sits under that exact node.
        ConfigNode calder = CountryLoader.FindCountryNode(MainWindow.Get<ConfigNode>("saveRoot"), "CAL");
        Unit division = Find("2nd Infantry Division"), volunteers = Find("Calder Volunteer Division");
        MainWindow.Answer("CAL");
        MainWindow.Call("SendExpeditionaryUnits", division.AsList());
        Assert.Same(calder, division.Data.Parent);
        Assert.Equal("ARD", division.ExpeditionaryOwner);
        Assert.DoesNotContain(division, Ardenia.GetUnitPool());

        // Returning the volunteers logs them as sent back to CAL, and their node stays under the
        // CAL country node.
        MainWindow.Call("ReturnExpeditionaryUnits", volunteers.AsList());
        Assert.Same(calder, volunteers.Data.Parent);
        Assert.True(Logged("Returned Calder Volunteer Division to CAL"));
    }

    [Fact]
    public void AMilitaryConstructionIsWrittenWithDecimalPointsUnderACommaLocale()
    {
        Open();
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // de-DE writes decimals with a comma, so the assertions show that the construction's
        // numbers are written with points whatever the thread culture is.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            ConfigNode construction = SaveTemplates.CreateMilitaryConstruction(Find("2nd Infantry Division"), 0, "1", 12.5f, 30.25f);
            Assert.Equal(new[] { "12.5", "30.25", "2.466667" }, new[] { "cost", "duration", "manpower" }.Select(code => construction.GetChild(code).Value));
        }
        finally
        {
            // Restored in finally so that a failure cannot leave the comma culture on this thread
            // for later tests.
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void TheSavedFileHoldsTheEdits()
    {
        // A unique folder for each run keeps parallel or repeated runs apart, and the finally
        // below removes it.
        string folder = Path.Combine(Path.GetTempPath(), "edits-" + Guid.NewGuid());
        string copy = Path.Combine(folder, "standin_1941.hoi3");
        Directory.CreateDirectory(folder);
        // The 1st Infantry Regiment's small arms are a level behind Ardenia's.
        File.WriteAllText(copy, Regex.Replace(File.ReadAllText(StandIn.Save), "(\"1st Infantry Regiment\".*?small_arms_technology = \\{ )1", "${1}0"));
        try
        {
            Open(copy);
            MainWindow.Call("DetachUnits", Find("2nd Infantry Division").AsList(), false);
            MainWindow.Call("RebaseUnits", Find("1st Air Group").AsList(), 1);
            MainWindow.Call("selectUnit", Find("1st Infantry Division").AsList(), false, false, false, true);
            MainWindow.Answer(null);
            // With the division selected and the dialog accepted, the order upgrades the older
            // regiment, which the log confirms.
            MainWindow.Call("ShowOrderDialog", null, EventArgs.Empty);
            Assert.True(Logged("1st Infantry Regiment of 1st Infantry Division was upgraded"));
            MainWindow.Call("saveFile", false);
            // A successful save clears the unsaved-changes flag.
            Assert.False(MainWindow.Get<bool>("hasUnsavedChanges"));

            // Reopening reads the file from disk, so the checks below test what was written, not
            // the objects already in memory.
            MainWindow.Open("ARD", copy);
            List<Unit> saved = MainWindow.Get<Country>("country").GetUnits();
            Assert.Null(saved.Find(unit => unit.Name == "2nd Infantry Division").Superior);
            Assert.Equal("1", saved.Find(unit => unit.Name == "1st Air Group").Data.GetChild("rebase_air").GetChild("province").Value);
            // The upgraded regiment's technology entry is read back as "1 0.000".
            Assert.Equal("1 0.000", saved.Find(unit => unit.Name == "1st Infantry Regiment").Data.GetChild("small_arms_technology").setElements[0].Value);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void ACagGroupRebasesToTheCarrierAndTheSavedFileHoldsTheOrder()
    {
        string copy = Path.Combine(Path.GetTempPath(), "carrier-" + Guid.NewGuid() + ".hoi3");
        File.Copy(StandIn.Save, copy);
        try
        {
            MainWindow.Open("BOR", copy);
            // Reads the country afresh on each call, so after the reopen below it finds the
            // reloaded units; Find is tied to Ardenia and would not see this country's units.
            Func<string, Unit> find = name => MainWindow.Get<Country>("country").GetUnits().Find(unit => unit.Name == name);
            Unit group = find("Fleet Air Group"), carrier = find("BNS Sovereign");
            MainWindow.Call("RebaseUnitsToCarrier", group.AsList(), carrier);
            Assert.Same(carrier, group.Carrier);
            Assert.True(Logged("Fleet Air Group rebases to the carrier BNS Sovereign"));
            // Sent to an air base instead, the group leaves the carrier it never reached; then back to the carrier.
            MainWindow.Call("RebaseUnits", group.AsList(), 9);
            Assert.Null(group.Carrier);
            // Rebasing to an air base removes the rebase_to_carrier node, so only one rebase order
            // is left on the group.
            Assert.Null(group.Data.GetChild("rebase_to_carrier"));
            MainWindow.Call("RebaseUnitsToCarrier", group.AsList(), carrier);
            MainWindow.Call("saveFile", false);

            MainWindow.Open("BOR", copy);
            ConfigNode order = find("Fleet Air Group").Data.GetChild("rebase_to_carrier");
            // The written order names its carrier by the id stored under carrier_target.
            Assert.Equal("220", order.GetChild("carrier_target").GetChild("id").Value);
            // Read back, the group is still on its way to the carrier.
            Assert.Equal(ReplaceMode.ToCarrier, find("Fleet Air Group").RebaseMode);
        }
        finally
        {
            // Removes the temporary copy even when an assertion fails.
            File.Delete(copy);
        }
    }
}
