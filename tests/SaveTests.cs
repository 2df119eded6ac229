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
    static Unit Find(Country country, string id) => country.GetOrderedUnits().Single(u => u.Id == id);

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
    public void AUnitMovedInTheModelKeepsItsPlaceInTheWrittenSave()
    {
        MainWindow.Open("ARD");
        Country ard = MainWindow.Get<Country>("formation");
        Unit division = Find(ard, "121");
        division.Detach();
        Find(ard, "104").Attach(division, true);
        string path = Path.GetTempFileName();
        SaveWriter.Write(path, MainWindow.Get<ConfigNode>("leftPanel"), null, 100);
        ConfigNode army = ConfigReader.Read(path).GetChild("ARD").GetChild("theatre").GetChild("armygroup").GetChild("army");
        Assert.Contains(army.getAllFields("division"), node => node.GetChild("id").GetChild("id").Value == "121");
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
