using System.IO;
using System.Linq;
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
        Assert.True(File.Exists(Path.Combine(AssetLoader.GetStoragePath(), "fs_default.xml")));
        Assert.NotEmpty(FilterManager.Filters);
        Country country = MainWindow.Get<Country>("formation");
        Assert.Equal("ARD", country.CountryTag);
        MapView map = MainWindow.Get<MapView>("detailMap");
        Assert.Contains(map.GetRoot().Children().OfType<FormationMarker>(), marker => marker.Formation.Formation == FormationType.theatre);

        MainWindow.Answer("ARD");
        MainWindow.Call("selectCountry");
        Assert.Same(country, MainWindow.Get<Country>("formation"));
    }
}
