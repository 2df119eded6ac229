using System.Collections.Generic;
using System.IO;
using Aldetix.Hoi3.Art.Core;
using FilterEditor;
using App;
using App.Units;
using Xunit;

public class SelectionQueryTests
{
    static List<Unit> ArdeniaUnits()
    {
        StandIn.Load();
        ConfigNode root = ConfigReader.Read(Path.Combine(StandIn.Game, "save games/standin_1941.hoi3"));
        return new Country(CountryLoader.FindCountryNode(root, "ARD")).GetSortedUnits();
    }

    static List<string> Names(List<Unit> units) => units.ConvertAll(unit => unit.Name);

    [Fact]
    public void TheSelectMenuQueriesPickTheUnitsOfAProvinceATerritoryAndTheTags()
    {
        List<Unit> units = ArdeniaUnits();
        Assert.Equal(new[] { "I Corps", "1st Infantry Division" }, Names(UnitQueries.InProvince(units, 2)));
        var provinces = new Dictionary<int, Province> { { 1, new Province { Owner = "ARD" } }, { 2, new Province { Owner = "BOR" } } };
        Assert.Equal(new[] { "I Corps", "1st Infantry Division" }, Names(UnitQueries.InTerritories(units, new List<string> { "BOR" }, provinces)));
        Assert.Equal(new[] { "2nd Infantry Division" }, Names(UnitQueries.InTerritories(units, new List<string> { "ARD" }, provinces)));
        units.Find(unit => unit.Name == "1st Army").Marked = true;
        units.Find(unit => unit.Name == "Home Fleet").Marked = true;
        Assert.Equal(new[] { "Home Fleet", "1st Army" }, Names(UnitQueries.GetFlaggedUnits(units)));
        Assert.Equal(4, UnitQueries.CountByType(units)[FormationType.division]);
    }

    [Fact]
    public void PageKeysStepThroughTheSortedUnitsByUnitAndByLevelAndWrapAround()
    {
        List<Unit> units = ArdeniaUnits();
        Unit fleet = units[0], corps = units.Find(unit => unit.Name == "I Corps");
        Assert.Equal("Home Fleet", fleet.Name);
        Assert.Equal("1st Air Group", UnitQueries.FindNeighbour(units, fleet, false, false).Name);
        Assert.Same(units[units.Count - 1], UnitQueries.FindNeighbour(units, fleet, true, false));
        Assert.Equal(FormationType.division, UnitQueries.FindNeighbour(units, corps, false, true).Formation);
        Assert.Equal("1st Army", UnitQueries.FindNeighbour(units, corps, true, true).Name);
        Assert.Same(fleet, UnitQueries.FindNeighbour(units, units[units.Count - 1], false, true));
        Assert.Same(fleet, UnitQueries.FindNeighbour(units, null, false, true));
    }
}
