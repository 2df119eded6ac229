/*
 * Tests for the shared controls: the numeric spinner column of a DataGridView, the radio button
 * that reports double clicks, and the popup list box. Held modifier keys are sent through the
 * display with xdotool, so the spinner reads them as it would a real user's. Two small subclasses
 * make protected mouse handlers callable from the tests.
 */
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NumericLeftRight;
using Xunit;

public class LibraryTests
{
    class Radio : DoubleClickRadioButton
    {
        public void DoubleClickAt(int x, int y) => OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, x, y, 0));
    }

    class Popup : PopupListBox
    {
        public void Enter() => OnMouseEnter(System.EventArgs.Empty);
    }

    [Fact]
    public void SpinnerButtonsEditTheCellWithinItsLimits()
    {
        using (var form = new Form { Text = "SpinnerGrid" })
        {
            var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
            var column = new NumericLeftRightColumn();
            grid.Columns.Add(column);
            grid.Rows.Add((object)28);
            grid.Rows.Add((object)-8);
            // The limits are set after the rows exist, and the edits are still held within them.
            column.MinValue = -10;
            column.MaxValue = 30;
            form.Controls.Add(grid);
            form.Show();

            void Press(int row, string button, int times, string key = null)
            {
                grid.CurrentCell = grid.Rows[row].Cells[0];
                // Editing puts a NumericSpinner in the cell, and its + and - buttons are clicked
                // directly.
                grid.BeginEdit(true);
                var spinner = Assert.IsAssignableFrom<NumericSpinner>(grid.EditingControl);
                var b = spinner.Controls.OfType<Button>().Single(c => c.Text == button);
                // A held modifier reaches the program through the display, as a user's would.
                if (key != null)
                    Hold("search --name SpinnerGrid windowfocus keydown " + key);
                try
                {
                    for (int i = 0; i < times; i++)
                        b.PerformClick();
                }
                finally
                {
                    if (key != null)
                        Hold("keyup " + key);
                }
                grid.EndEdit();
            }

            Press(0, "+", 1);
            Assert.Equal(29, grid.Rows[0].Cells[0].Value);
            Press(0, "+", 3);
            // Three presses from 29 stop at the maximum of 30. Five presses from -8 likewise stop
            // at -10.
            Assert.Equal(30, grid.Rows[0].Cells[0].Value);
            Press(1, "-", 5);
            Assert.Equal(-10, grid.Rows[1].Cells[0].Value);
            Press(0, "-", 1, "shift");
            // With shift held, one press steps by 5: from 30 to 25.
            Assert.Equal(25, grid.Rows[0].Cells[0].Value);
            Press(0, "-", 1, "ctrl");
            Assert.Equal(0, grid.Rows[0].Cells[0].Value);
        }
    }

    [Fact]
    public void PaintedCellsShowTheirValueInTheirOwnLimits()
    {
        // Each grid paints its cells through the thread's one painting spinner, which it takes as a child; the first
        // grid's form is gone when the second paints.
        int Painted(int min, int max, int value)
        {
            using (var form = new Form())
            {
                var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
                var column = new NumericLeftRightColumn();
                grid.Columns.Add(column);
                column.MinValue = min;
                column.MaxValue = max;
                grid.Rows.Add((object)value);
                form.Controls.Add(grid);
                form.Show();
                using (var bitmap = new Bitmap(grid.Width, grid.Height))
                    grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, grid.Size));
                // After painting, the grid holds the painting spinner as a child, and its Value is
                // the cell value it was last set to.
                return grid.Controls.OfType<NumericSpinner>().Single().Value;
            }
        }

        Assert.Equal(500, Painted(0, 1000, 500));
        // The second range is wholly negative, so the value must be kept as -8 under the new
        // grid's limits.
        Assert.Equal(-8, Painted(-20, -5, -8));
    }

    static void Hold(string keys)
    {
        // Waits for the tool to exit, then pumps messages for about 200 ms so the key events reach
        // the form.
        Process.Start("xdotool", keys).WaitForExit();
        for (int i = 0; i < 20; i++)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void RadioButtonReportsDoubleClick()
    {
        var radio = new Radio();
        MouseEventArgs seen = null;
        radio.MouseDoubleClicked += (s, e) => seen = e;
        radio.DoubleClickAt(3, 4);
        Assert.Equal(3, seen.X);
    }

    [Fact]
    public void PopupListShowsItsOverlayOnTheHostFormAndHidesIt()
    {
        using (var form = new Form())
        {
            var other = new TextBox();
            var list = new Popup { Width = 50, Height = 40, PopupWidth = 200, PopupEnabled = true };
            list.Items.AddRange(new object[] { "a", "b", "c" });
            form.Controls.Add(other);
            form.Controls.Add(list);
            list.HostForm = form;
            form.Show();

            // The pointer comes to rest on the list: Mono raises its MouseEnter, then a MouseLeave on the overlay
            // that appears under the pointer.
            var pointer = Cursor.Position;
            Cursor.Position = list.PointToScreen(new System.Drawing.Point(10, 10));
            list.Enter();
            var overlay = list.GetActiveListBox();
            // The leave is raised by reflection on the overlay, as the pointer would raise it. The
            // overlay must stay open through it.
            typeof(Control).GetMethod("OnMouseLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(overlay, new object[] { System.EventArgs.Empty });
            Assert.Same(overlay, list.GetActiveListBox());
            Assert.NotSame(list, overlay);
            Assert.Same(form, overlay.Parent);
            // The overlay takes PopupWidth instead of the list's 50 and carries the list's three
            // items.
            Assert.Equal(200, overlay.Width);
            Assert.Equal(3, overlay.Items.Count);

            // The pointer goes back where it was, off the overlay, and the overlay loses the focus.
            Cursor.Position = pointer;
            other.Focus();
            Application.DoEvents();
            // Once the overlay loses focus, the active box is the list itself again.
            Assert.Same(list, list.GetActiveListBox());
        }
    }
}
