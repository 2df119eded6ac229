using System.Drawing;
using System.Linq;
using App;
using Xunit;

public class StatusWindowTests
{
    [Fact]
    public void MessagesAreKeptWithTheirPrefixAndMarkedDoneWithoutShowingTheWindow()
    {
        StatusForm status = StatusForm.GetInstance();
        Assert.Same(status, StatusForm.GetInstance());
        status.ClearMessages();
        int outer = status.LogMessage("Loading assets");
        status.SetPrefix(" -> ");
        status.LogMessage("Loading units");
        status.AppendLine("a note");
        status.ShowStatus(-1);
        status.ShowStatus(-1);
        status.SetPrefix("");
        status.ShowStatus(outer);

        Assert.False(status.Visible);
        Assert.Equal(new object[] { "Loading assets ... done", " -> Loading units ... done", " -> a note" },
            status.messageList.Items.Cast<object>().ToArray());
        status.ClearMessages();
        status.ShowStatus(-1);
        Assert.Empty(status.messageList.Items);
    }

    [Fact]
    public void ExperienceSheetCutsIntoElevenIconsOnItsBackground()
    {
        using (Bitmap sheet = IconFactory.ExperienceSheet())
        {
            Assert.Equal(new Size(328, 8), sheet.Size);
            Color background = sheet.GetPixel(0, 0);
            // Slot i holds level 10 - i: the bar is filled to level tenths of 24 pixels.
            Assert.Equal(Color.Goldenrod.ToArgb(), sheet.GetPixel(25, 3).ToArgb());
            Assert.Equal(Color.White.ToArgb(), sheet.GetPixel(300 + 25, 3).ToArgb());
            Assert.Equal(background.ToArgb(), sheet.GetPixel(28, 3).ToArgb());
        }
    }
}
