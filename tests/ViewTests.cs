using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App;
using FilterEditor;
using Xunit;

public class ViewTests
{
    class Slider : OutlinerFilter
    {
        internal void Drag(int x1, int x2)
        {
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x1, 18, 0));
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x2, 18, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x2, 18, 0));
        }
    }

    [Fact]
    public void RatioSliderReportsTheValueWhereADragEnds()
    {
        var slider = new Slider { Size = new Size(40, 37) };
        slider.SetTrackLength(20);
        int changes = 0;
        slider.AddValueChanged((s, e) => changes++);
        // The track runs from x 10 to 30.
        slider.Drag(10, 25);
        Assert.Equal(0.75f, slider.GetDefault(), 3);
        slider.Drag(0, 100);
        Assert.Equal(1f, slider.GetDefault());
        slider.Drag(30, 30);
        slider.SetValue(-1f);
        Assert.Equal(0f, slider.GetDefault());
        Assert.Equal(2, changes);
    }

    [Fact]
    public void MapViewLaysTheChartOutAtTheLayoutRatio()
    {
        using (var view = new MapView { Size = new Size(300, 200) })
        {
            // Empty boxes of 100 x 60 (their padding), in rows as wide as the chart.
            var boxes = Enumerable.Range(0, 6).Select(i => (IUnitRecord)new LayoutContainer(new BoundedLayoutBase(Rectangle.FromLTRB(50, 30, 50, 30)), 0)).ToList();
            var root = new LayoutContainer(boxes, new BoundedLayoutBase(), 0);
            view.SetRoot(root);
            view.RefreshLayout();
            Assert.Equal(2, boxes.Count(b => b.Morale() == 0));
            view.SetLayoutRatio(2f);
            view.RefreshLayout();
            Assert.Equal(5, boxes.Count(b => b.Morale() == 0));
        }
    }
}
