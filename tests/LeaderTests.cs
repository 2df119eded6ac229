using System.IO;
using System.Linq;
using System.Windows.Forms;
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
        ConfigNode save = ConfigReader.Read(Path.Combine(StandIn.Game, "save games", "standin_1941.hoi3"));
        ConfigNode previous = ConfigParser.Save;
        ConfigParser.Save = save;
        try
        {
            ConfigNode blockOf1006 = save.GetChild("ARD").getAllFields("leader").Single(b => b.GetChild("id").GetChild("id").Value == "1006");
            blockOf1006.setElements.Remove(blockOf1006.GetChild("rank"));
            Leader kell = Leader.LoadRootLeaders("ARD").Single(l => l.GetIdentifier() == "1004");
            Leader renn = Leader.LoadRootLeaders("ARD").Single(l => l.GetIdentifier() == "1006");

            Assert.Equal(InternalState.Initial, kell.ChangeRank(3).Owner);
            Assert.Equal(InternalState.Initial, renn.ChangeRank(2).Owner);

            Assert.Equal("3", save.GetChild("ARD").getAllFields("leader")[3].GetChild("rank").Value);
            Assert.Equal(new[] { "id", "rank", "skill", "experience" }, blockOf1006.setElements.Select(n => n.Code));
            Assert.Equal("2", blockOf1006.GetChild("rank").Value);
            Assert.Equal(InternalState.Loading, renn.ChangeRank(5).Owner);
        }
        finally
        {
            ConfigParser.Save = previous;
        }
    }

    [Fact]
    public void TheRenameWindowPutsAPickedTemplateInTheNameAndHandsTheNameOverOnOk()
    {
        using (RenameDialog dialog = new RenameDialog())
        {
            string accepted = null;
            dialog.NameAccepted += (sender, e) => accepted = dialog.EnteredName;
            dialog.Show(null, "Rename", "1st Infantry Division", new System.Collections.Generic.List<string> { "Infantry | %o Infantry Division" }, new System.Drawing.Point(0, 0), true, true);
            ComboBox templates = dialog.Controls.OfType<ComboBox>().Single();
            Assert.True(templates.Visible);
            templates.SelectedIndex = 0;
            Assert.Equal("%o Infantry Division", dialog.EnteredName);
            ((Button)dialog.AcceptButton).PerformClick();
            Assert.Equal("%o Infantry Division", accepted);
        }
    }
}

public class LeaderListTests
{
    [Fact]
    public void TheListShowsTheActiveLeadersOfTheDomainAndFiltersThemByTrait()
    {
        StandIn.Load();
        ConfigNode previous = ConfigParser.Save;
        ConfigParser.Save = ConfigReader.Read(Path.Combine(StandIn.Game, "save games", "standin_1941.hoi3"));
        try
        {
            using (Form form = new Form())
            {
                LeaderListBox list = new LeaderListBox();
                form.Controls.Add(list);
                form.Show();
                list.DisplayLeaders = Leader.LoadRootLeaders("ARD");
                DataGridView grid = list.Controls.Find("dgLeaders", true).OfType<DataGridView>().Single();
                string[] Names() => grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToArray();
                Assert.Equal(6, grid.Rows.Count);
                Assert.Equal("++", grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "Tomas Kell").Cells[2].Value);
                // Trait buttons come before the rank buttons, whose tags are ranks.
                CheckBox tankLeader = list.Controls.Find("pnFilters", true)[0].Controls.OfType<CheckBox>().First(c => Equals(c.Tag, AssetLoader.TraitIndexByName["tank_leader"]));
                tankLeader.Checked = true;
                Assert.Equal(new[] { "Tomas Kell" }, Names());
            }
        }
        finally
        {
            ConfigParser.Save = previous;
        }
    }
}
