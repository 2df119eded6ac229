/*
 * Loads game data through AssetLoader and checks what it read: unit types, names, countries,
 * provinces and leaders. It also checks a mod's replacement files, a mod whose user folder holds
 * only saves, and a unit file that fails to load. Tests that change the mod or game path call
 * StandIn.Load at the end, so the next test starts from the plain game data.
 */
using System;
using System.IO;
using System.Linq;
using App;
using App.Units;
using Xunit;

public class GameFolderTests
{
    [Fact]
    public void LoadingTheGameFolderReadsUnitsNamesLeadersCountriesAndProvinces()
    {
        StandIn.Load();
        // UnitIndexByKey maps a unit key to its index in Units.
        UnitIcon infantry = AssetLoader.Units[AssetLoader.UnitIndexByKey["infantry_brigade"]];
        Assert.Equal("Infantry", infantry.DisplayName);
        Assert.Equal("INF", infantry.UniqueKey);
        Assert.Equal(10, infantry.Icon.Width);
        Assert.Equal(20, AssetLoader.Units.Count);
        // Index 1 of the localisation row for PROV1 holds the province's name.
        Assert.Equal("Ardenburg", AssetLoader.Localisation["PROV1"][1]);
        Assert.Equal(new[] { "ARD", "BOR", "CAL" }, AssetLoader.CountryCodes.OrderBy(tag => tag));
        Assert.Equal(3, AssetLoader.CountryFlags.Count);
        Assert.Equal(12, AssetLoader.MapBuilder.provincesById.Count);
        Assert.Equal(9, App.Units.ConfigParser.LeadersByCountry["ARD"].setElements.Count);
    }

    /// <summary>The map's name of province 1, from the map cache (map.bin) when an earlier start left one.</summary>
    static string Province1() => AssetLoader.MapBuilder.provincesById.Values.Single(p => p.ProvinceId == 1).Name;

    [Fact]
    public void TheModsReplacedFileWinsOverTheGames()
    {
        // Loads the same game with the mod file standin.mod.
        StandIn.Load("standin.mod");
        try
        {
            Assert.Equal("Ardenburg (mod)", AssetLoader.Localisation["PROV1"][1]);
            Assert.Equal("Ardenburg (mod)", Province1());
            // ResolveFile takes a path with backslashes; the result is normalized to slashes so
            // the checks hold with either separator.
            Assert.EndsWith("localisation/provinces.csv", AssetLoader.Files.ResolveFile("localisation\\provinces.csv").Replace('\\', '/'));
            Assert.Contains("/mod/", AssetLoader.Files.ResolveFile("localisation\\provinces.csv").Replace('\\', '/'));
        }
        finally
        {
            StandIn.Load();
        }
        // After the reload without the mod, the map must show the game's name again, including
        // when the name comes from the map cache.
        Assert.Equal("Ardenburg", Province1());
    }

    [Fact]
    public void AModsUserFolderWithoutAGameFolderOfItsOwnLeavesTheGamesFiles()
    {
        StandIn.Load();
        // The mod's user folder among the documents holds nothing but its saves.
        string user = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ModInfo.GameFolder, "standin_user");
        string mod = Path.Combine(Path.GetTempPath(), "standin_user.mod");
        // The user folder gets only a save games folder, and the mod file names that folder
        // through user_dir.
        Directory.CreateDirectory(Path.Combine(user, "save games"));
        File.WriteAllText(mod, "name=\"User folder\"\nuser_dir=\"standin_user\"\n");
        try
        {
            AssetLoader.ModSelector.UseDocumentsMode = true;
            AssetLoader.ModSelector.GamePath = StandIn.Game;
            AssetLoader.ModSelector.SelectedModFile = mod;
            // The file locator, paths and assets are rebuilt from the changed settings.
            AssetLoader.CreateFileLocator();
            AssetLoader.CreatePaths();
            AssetLoader.LoadAssets();
            // The counts equal the plain game's, so the game's files were used.
            Assert.Equal(20, AssetLoader.Units.Count);
            Assert.Equal(3, AssetLoader.CountryFlags.Count);
        }
        finally
        {
            // The settings are reset and the folder and mod file deleted even when an assertion
            // fails.
            AssetLoader.ModSelector.UseDocumentsMode = false;
            AssetLoader.ModSelector.GamePath = "";
            Directory.Delete(user, true);
            File.Delete(mod);
            StandIn.Load();
        }
    }

    [Fact]
    public void AUnitTypeWithoutItsSpeedStopsLoading()
    {
        string game = Path.Combine(Path.GetTempPath(), "standin-broken");
        // A copy left by an earlier run is removed, since File.Copy fails on an existing file.
        if (Directory.Exists(game))
            Directory.Delete(game, true);
        foreach (string file in Directory.GetFiles(StandIn.Game, "*", SearchOption.AllDirectories))
        {
            string copy = game + file.Substring(StandIn.Game.Length);
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        string units = Path.Combine(game, "units", "land.txt");
        // Renaming maximum_speed leaves the unit types without their speed.
        File.WriteAllText(units, File.ReadAllText(units).Replace("maximum_speed", "speed"));
        AssetLoader.ModSelector.GamePath = game;
        AssetLoader.CreateFileLocator();
        AssetLoader.CreatePaths();
        Assert.Throws<DataIOException>(() => AssetLoader.LoadAssets());
        Assert.False(AssetLoader.IsAssetsLoaded());
        StandIn.Load();
    }
}
