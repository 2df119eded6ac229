using System;
using System.IO;
using Aldetix.Hoi3.Art;
using App;

/// <summary>The stand-in game of stubs/game, loaded once for the tests that need it.</summary>
static class StandIn
{
    internal static readonly string Game = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/game"));
    static bool loaded;

    /// <summary>Loads the stand-in game the way the program does at start (optionally with its mod).</summary>
    internal static void Load(string mod = "")
    {
        if (loaded && AssetLoader.ModSelector.GamePath == Game && AssetLoader.ModSelector.SelectedModFile == mod)
            return;
        string storage = AssetLoader.GetStoragePath();
        InternalSettings.SettingsFilePath = Path.Combine(storage, "InternalSettings.xml");
        AssetLoader.ModSelector.GamePath = Game;
        AssetLoader.ModSelector.SelectedModFile = mod;
        AssetLoader.CreateFileLocator();
        AssetLoader.CreatePaths();
        AssetLoader.LoadAssets();
        loaded = true;
    }

    internal static string Save => Path.Combine(Game, "save games", "standin_1941.hoi3");
}
