using System.IO;
using System.Linq;
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Core;
using App;
using App.Units;
using FilterEditor;
using Xunit;

public class SaveTests
{
    [Fact]
    public void OpeningTheSaveBuildsTheChosenCountrysOrderOfBattle()
    {
        MainWindow.Open("ARD");
        Country ard = MainWindow.Get<Country>("formation");
        Unit theatre = ard.GetUnitPool().Single(u => u.Formation == FormationType.theatre);
        Assert.Equal("Western Theatre Command", theatre.Name.Trim('"'));
        Unit division = theatre.Elements[0].Elements[0].Elements[0].Elements.First(u => u.Id == "108");
        Assert.Equal(new[] { "109", "110", "111", "112" }, division.Units.Select(u => u.Id));
        Assert.Equal("Emil Dorn", division.AssignedLeader.Name);
        Assert.Equal(5, ard.ActingCapital);
        Assert.Equal(8, ard.Units.Count);
        Assert.Equal("ARD", AssetLoader.MapBuilder.provincesById[5].Controller);
    }

    [Fact]
    public void SettingsAreKeptInTheStorageFolder()
    {
        MainWindow.Start();
        string file = Path.Combine(AssetLoader.GetStoragePath(), "InternalSettings.xml");
        InternalSettings.Settings.LastCountry = "BOR";
        InternalSettings.Save();
        InternalSettings.Settings.LastCountry = "CAL";
        InternalSettings.Load();
        Assert.Equal("BOR", InternalSettings.Settings.LastCountry);
        Assert.True(File.Exists(file));
    }
}
