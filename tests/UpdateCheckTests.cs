/*
 * Checks the update check end to end. The checker reads a version from a URI and hands the raw
 * text to its callback, and IsNewer compares that text with the running version. The main window
 * then shows its update button only for a newer version that the settings do not suppress.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;
using App.Units;
using Xunit;

public class UpdateCheckTests
{
    [Fact]
    public void TheServedVersionReachesTheCallbackAndOnlyANewerOneCounts()
    {
        // A temporary file read through a file URI stands in for the served version text, so no
        // network is needed.
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "1.3\n");
        string served = null;
        new UpdateChecker(new Uri(file).AbsoluteUri, text => served = text).CheckForUpdate();
        File.Delete(file);

        // The callback gets the text exactly as served, trailing newline included.
        Assert.Equal("1.3\n", served);
        Assert.True(UpdateChecker.IsNewer(served, "1.2.9+0abc"));
        Assert.False(UpdateChecker.IsNewer(served, "1.3.0.0"));
        Assert.False(UpdateChecker.IsNewer("not found", "1.0"));
    }

    [Theory]
    [InlineData("99.0\n", "", true)]
    [InlineData("99.0\n", "99.0", false)]
    [InlineData(null, "", false)]
    public void TheUpdateButtonShowsForANewerVersionThatIsNotSuppressed(string served, string suppressed, bool shown)
    {
        MainWindow.Start();
        ToolStripButton button = MainWindow.Get<ToolStripButton>("pauseButton");
        // The button starts hidden, so a true result can only come from ShowUpdateIfNewer.
        button.Available = false;
        InternalSettings.Settings.SuppressUpdate = suppressed;
        // Without a served version the window gets its own product version, which is never newer.
        MainWindow.Call("ShowUpdateIfNewer", served ?? Application.ProductVersion);
        // The suppression is cleared before the assertion so that a failing case cannot leave it
        // set for the other tests.
        InternalSettings.Settings.SuppressUpdate = "";
        Assert.Equal(shown, button.Available);
    }
}
