/*
 * Checks that InternalSettings are written to InternalSettings.xml in the storage folder and read
 * back from it, replacing the value changed after the save.
 */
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
    public void SettingsAreKeptInTheStorageFolder()
    {
        MainWindow.Start();
        string file = Path.Combine(AssetLoader.GetStoragePath(), "InternalSettings.xml");
        InternalSettings.Settings.LastCountry = "BOR";
        InternalSettings.Save();
        InternalSettings.Settings.LastCountry = "CAL";
        // Load puts back the saved BOR over the in-memory CAL, which shows that the value came
        // from the file.
        InternalSettings.Load();
        Assert.Equal("BOR", InternalSettings.Settings.LastCountry);
        Assert.True(File.Exists(file));
    }
}
