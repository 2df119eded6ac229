/*
 * Checks saving and closing in the main window. A save on a temporary copy makes a backup only
 * when BackupFiles is Yes, and a save that fails leaves the file unchanged. Closing with unsaved
 * changes asks first, and Cancel stops the close. The map screenshot covers the whole chart
 * without moving the view.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Core;
using App;
using App.Units;
using FilterEditor;
using Xunit;

public class SavingTests
{
    [Theory]
    [InlineData(YesNoOption.Yes, true)]
    [InlineData(YesNoOption.No, true)]
    [InlineData(YesNoOption.Yes, false)]
    public void SavingBacksUpTheOldFileWhenAskedAndASaveThatFailsLeavesItWhereItWas(YesNoOption backup, bool country)
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string save = Path.Combine(folder, "copy.hoi3");
        Directory.CreateDirectory(folder);
        File.Copy(StandIn.Save, save);
        MainWindow.Open("ARD", save);
        // Clearing the private country field puts the form in the state where saving fails; Answer
        // then takes care of the failure message.
        if (!country)
        {
            // As at the start, when "Select country" is closed without a choice: the save fails with its message.
            typeof(MainForm).GetField("country", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(MainWindow.Form, null);
            MainWindow.Answer(null);
        }
        // Set after Open and before the save; the save reads it at that point.
        AppSettings.Settings.BackupFiles = backup;
        MainWindow.Call("saveFile", false);

        // Backups are looked for by the "copy_ART_" name pattern in the copy's folder; exactly one
        // is expected when backups are on and the save works.
        string[] backups = Directory.GetFiles(folder, "copy_ART_*.hoi3");
        Assert.Equal(backup == YesNoOption.Yes && country ? 1 : 0, backups.Length);
        // The backup, or the unchanged save when saving failed, must match the original file byte
        // for byte.
        if (backups.Length == 1 || !country)
            Assert.Equal(File.ReadAllBytes(StandIn.Save), File.ReadAllBytes(country ? backups[0] : save));
        Directory.Delete(folder, true);
    }

    [Fact]
    public void ClosingWithUnsavedChangesAsksAndCancellingKeepsTheWindowOpen()
    {
        MainWindow.Open("ARD");
        // markUnsaved sets the flag that makes closing ask first.
        MainWindow.Call("markUnsaved");
        FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
        MainWindow.Answer(null, DialogResult.Cancel);
        // The handler gets the event args directly, and Cancel on the queued answer has to set
        // closing.Cancel so that the window stays open.
        MainWindow.Call("ConfirmSaveOnClose", null, closing);
        Assert.True(closing.Cancel);
    }

    [Fact]
    public void TheScreenshotIsTheWholeChartAndTheViewStaysPut()
    {
        MainWindow.Open("ARD");
        MapView map = MainWindow.Get<MapView>("detailMap");
        Rectangle view = map.GetViewport();
        // ContentSize is non-public, so it is read by reflection; it gives the full chart size.
        Size chart = (Size)typeof(MapView).GetMethod("ContentSize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(map, null);
        Bitmap image = (Bitmap)MainWindow.Call("CaptureMapImage");

        // The image is as large as the chart but never smaller than the view in either dimension.
        Assert.Equal(new Size(Math.Max(chart.Width, view.Width), Math.Max(chart.Height, view.Height)), image.Size);
        Assert.True(image.Height > view.Height);
        // Capturing the whole chart must not leave the view scrolled somewhere else.
        Assert.Equal(view, map.GetViewport());
        // The first and the last view of the chart are in the picture where they belong.
        foreach (int corner in new[] { 0, int.MaxValue })
        {
            // Scrolling to 0 and to int.MaxValue shows the first and the last view; pixels along
            // the diagonal of each view, every 5 pixels, are compared with the image at the
            // canvas' offset.
            map.ScrollTo(corner, corner, false, true);
            Rectangle part = map.CanvasBounds();
            for (int i = 0; i < Math.Min(part.Width, part.Height); i += 5)
                Assert.Equal(map.Canvas().GetPixel(i, i), image.GetPixel(part.X + i, part.Y + i));
        }
    }
}
