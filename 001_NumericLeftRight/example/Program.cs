/*
 * Builds one window showing the library's three controls: a grid column limited to 0 through 50, a
 * radio button with a double-click event, and a list box with a popup wider than itself. It then
 * runs that window as the application's main form.
 */
using System;
using System.Windows.Forms;
using NumericLeftRight;

// A small window with the library's three controls.
static class Program
{
    [STAThread]
    static void Main()
    {
        var form = new Form { Text = "NumericLeftRight example", Width = 420, Height = 320 };

        // Without the new-row line, the grid holds only the two rows added below.
        var grid = new DataGridView { Dock = DockStyle.Top, Height = 130, AllowUserToAddRows = false };
        grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Unit", HeaderText = "Unit" });
        var count = new NumericLeftRightColumn { Name = "Count", HeaderText = "Count (0..50)", Width = 140 };
        grid.Columns.Add(count);
        count.MinValue = 0;
        count.MaxValue = 50;
        grid.Rows.Add("Infantry", 3);
        grid.Rows.Add("Armour", 48);

        var radio = new DoubleClickRadioButton { Text = "Double-click me", Top = 140, Left = 10, Width = 200 };
        // The double-click event retitles the window.
        radio.MouseDoubleClicked += (s, e) => form.Text = "Double-clicked";

        var list = new PopupListBox { Top = 170, Left = 10, Width = 120, Height = 60, PopupWidth = 250, PopupEnabled = true };
        list.Items.AddRange(new object[] { "First item", "Second item, wider than the list", "Third item", "Fourth item" });

        form.Controls.Add(list);
        form.Controls.Add(radio);
        form.Controls.Add(grid);
        list.HostForm = form;
        Application.Run(form);
    }
}
