using System.IO;
using Aldetix.Hoi3.Art.Core;
using App;
using App.Units;
using FilterEditor;
using Xunit;

public class OrderOfBattleTests
{
    static Country LoadArdenia(ConfigNode root)
    {
        StandIn.Load();
        IdCounters.Load(root);
        Country country = new Country(CountryLoader.FindCountryNode(root, "ARD"));
        AssetLoader.ApplyTechnologyLevels(country);
        return country;
    }

    [Fact]
    public void ANewHqRegimentIsFilledFromTheCountrysManpowerAndAFormationCanBeMadeStatic()
    {
        ConfigNode root = ConfigReader.Read(Path.Combine(StandIn.Game, "save games/standin_1941.hoi3"));
        Country ardenia = LoadArdenia(root);
        Unit army = ardenia.GetSortedUnits().Find(unit => unit.Name == "1st Army");
        Unit hq = Unit.CreateHq(ardenia, army, FormationType.corps, "4");
        float before = ardenia.GetManpower();
        hq.Units[0].FillManpower();
        // hq_brigade: max strength 3, 6 manpower for it; the new regiment has 1.5.
        Assert.Equal(3f, hq.Units[0].Strength);
        Assert.Equal(3f, Unit.LastManpowerUsed());
        Assert.Equal(before - 3f, ardenia.GetManpower(), 3);
        Assert.Equal("3.000", hq.Units[0].Data.GetChild("strength").Value);
        Assert.Same(hq, hq.Units[0].GetHeadquarters());
        Assert.False(hq.IsStatic());
        hq.SetStatic(true);
        Assert.True(hq.IsStatic());
        Assert.Equal("yes", hq.Data.GetChild("is_reserve").Value);
    }

    [Fact]
    public void OutdatedEquipmentIsRaisedToTheCountrysTechnology()
    {
        ConfigNode root = ConfigReader.Read(Path.Combine(StandIn.Game, "save games/standin_1941.hoi3"));
        ConfigNode regiment = CountryLoader.FindCountryNode(root, "ARD").GetChild("theatre").GetChild("armygroup").GetChild("army").GetChild("corps").GetChild("division").GetChild("regiment");
        regiment.GetChild("small_arms_technology").setElements[0].Value = "0 0.000";
        Country ardenia = LoadArdenia(root);
        Unit element = ardenia.GetSortedUnits().Find(unit => unit.Name == "1st Infantry Division").Units.Find(unit => unit.Name == "1st Infantry Regiment");
        Assert.True(element.IsEquipmentOutdated());
        element.FillEquipment();
        Assert.False(element.IsEquipmentOutdated());
        Assert.Equal("1 0.000", element.Data.GetChild("small_arms_technology").setElements[0].Value);
    }
}
