/*
 * Drives the filter windows as a user would, calling their private handlers through reflection. A
 * timer answers the modal dialogs those handlers open: InTurn queues one step per dialog, and
 * while a handler's modal loop runs, the timer runs the next step on the newest visible modal form
 * and confirms it with OK. NewSet points the shared filter list at a fresh set file and Dispose
 * points it back. Saved reads the set file from disk, so the assertions check what was written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Filters2;
using App;
using App.Units;
using FilterEditor;
using Xunit;

public class FilterFormsTests : IDisposable
{
    /// <summary>
    /// Looks up a non-public instance method by name and invokes it; an exception thrown inside
    /// reaches the test wrapped in TargetInvocationException.
    /// </summary>
    static object Call(object form, string method, params object[] args) =>
        form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);

    static Filter NewFilter(string name, string expression) =>
        new Filter { Name = name, FilterId = name, BoolExpression = expression };

    /// <summary>Acts on the next modal dialogs in turn (e.g. choosing an item), then answers each with OK; stopped, it drops the steps left.</summary>
    static Timer InTurn(params Action<Form>[] steps)
    {
        var queue = new Queue<Action<Form>>(steps);
        Form last = null;
        // A Windows Forms timer ticks on the UI thread, so it keeps firing inside the message loop
        // that a modal ShowDialog runs.
        var timer = new Timer { Interval = 50 };
        timer.Tick += (sender, e) =>
        {
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            // The dialog just answered stays the newest until it has closed, so last keeps each
            // step from running twice on it.
            if (dialog == null || dialog == last)
                return;
            last = dialog;
            queue.Dequeue()(dialog);
            // On a modal form, setting DialogResult closes it and makes ShowDialog return OK.
            dialog.DialogResult = DialogResult.OK;
            // Once the last step has run the timer stops, so it cannot touch dialogs that later
            // tests open.
            if (queue.Count == 0)
                timer.Stop();
        };
        timer.Start();
        return timer;
    }

    /// <summary>
    /// Selects item in the dialog's list box. A dialog without one gets item typed into its single
    /// text box, and Single throws when there is none or more than one.
    /// </summary>
    static Action<Form> Choose(string item) => dialog =>
    {
        ListBox list = dialog.Controls.OfType<ListBox>().FirstOrDefault();
        if (list != null)
            list.SelectedItem = item;
        else
            dialog.Controls.OfType<TextBox>().Single().Text = item;
    };

    /// <summary>
    /// xUnit makes a new instance per test and calls Dispose after it, so form and before belong to
    /// one test.
    /// </summary>
    FilterForm form;
    string before;

    /// <summary>The window's filter list, switched by its Change set button to a new empty set fs_name.xml.</summary>
    FilterForm NewSet(string name)
    {
        MainWindow.Start();
        MainWindow.Call("ensureInitialized");
        form = MainWindow.Get<FilterForm>("filterForm");
        before = FilterManager.FileName;
        // Deleting the file first makes the name new even after an earlier run; File.Delete does
        // nothing if the file is missing.
        File.Delete(Path.Combine(FilterManager.Path, "fs_" + name + ".xml"));
        // The first dialog is answered with the create entry and the second, the name prompt, with
        // name; the set is then stored as fs_name.xml.
        InTurn(Choose("Create new filter set"), Choose(name));
        Call(form, "btnChangeFilterSet_Click", null, EventArgs.Empty);
        return form;
    }

    /// <summary>Chooses the set of before the test again: the tests after it expect the window's set.</summary>
    public void Dispose()
    {
        form?.Hide();
        // Only a set file with the fs_ prefix that still exists is chosen again; otherwise the
        // window keeps the test's set.
        if (form == null || !before.StartsWith("fs_") || !File.Exists(Path.Combine(FilterManager.Path, before)))
            return;
        InTurn(Choose(before));
        Call(form, "btnChangeFilterSet_Click", null, EventArgs.Empty);
    }

    /// <summary>Hands the grid the mouse events of a click (or a double click) on its first row.</summary>
    static void Mouse(DataGridView grid, int clicks, params string[] events)
    {
        // Column 1 of row 0; the events land 5 pixels inside its top-left corner, fed straight to
        // the grid's protected On* handlers.
        System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle(1, 0, false);
        foreach (string name in events)
            typeof(DataGridView).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(MouseEventArgs) }, null)
                .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, clicks, cell.X + 5, cell.Y + 5, 0) });
    }

    static string[] Saved() =>
        Filter.DeserializeFilters(Path.Combine(FilterManager.Path, FilterManager.FileName)).Select(f => f.BoolExpression).ToArray();

    [Fact]
    public void ANewSetIsCreatedChosenAndRemembered()
    {
        NewSet("made");
        Assert.Equal("fs_made.xml", FilterManager.FileName);
        // A new set starts empty and is remembered both in the settings object and in the settings
        // file.
        Assert.Empty(Saved());
        Assert.Equal("fs_made.xml", InternalSettings.Settings.FilterSet);
        Assert.Contains("<FilterSet>fs_made.xml</FilterSet>", File.ReadAllText(InternalSettings.SettingsFilePath));
    }

    [Fact]
    public void AddedFiltersAreSavedAndMovingOneToTheBottomSwapsItWithTheLast()
    {
        NewSet("moves");
        // Each btnAdd_Click opens one chooser, answered in turn, giving the three expressions
        // asserted below.
        InTurn(Choose("regiment"), Choose("division"), Choose("corps"));
        for (int i = 0; i < 3; i++)
            Call(form, "btnAdd_Click", null, EventArgs.Empty);
        Assert.Equal(new[] { "form(reg)", "form(div)", "form(cps)" }, Saved());
        Assert.All(FilterManager.Filters, filter => Assert.Equal(FilterValidity.Ok, filter.Validity));

        form.SelectedFilter = FilterManager.Filters[0];
        // The handler gets the BtnBottom item as sender. Moving the first of three filters to the
        // bottom swaps it with the last, the middle one stays, and the selection follows the moved
        // filter.
        Call(form, "MoveButton_Click", form.Controls.OfType<ToolStrip>().Single().Items["BtnBottom"], EventArgs.Empty);
        Assert.Equal(new[] { "form(cps)", "form(div)", "form(reg)" }, Saved());
        Assert.Equal("form(reg)", form.SelectedFilter.BoolExpression);
    }

    [Fact]
    public void ClosingTheFilterListRegroupsBulkGroupedByFilter()
    {
        MainWindow.Open("ARD");
        MainWindow.Get<ToolStripItem>("filterSupplyItem").PerformClick();
        NewSet("regroup");
        InTurn(Choose("division"));
        Call(form, "btnAdd_Click", null, EventArgs.Empty);
        // An empty step just confirms the filter list that OnPickFilterRequested opens; closing it
        // regroups the map's units by the new set.
        InTurn(dialog => { });
        MainWindow.Call("OnPickFilterRequested", null, EventArgs.Empty);
        string[] groups = MainWindow.Get<MapView>("detailMap").GetRoot().Children().Cast<UnitContainer>().Select(group => group.LabelText()).ToArray();
        // The window's grouping is put back before the assertion, so it is restored even when the
        // assertion fails.
        MainWindow.Call("SetFilterCategory", FilterCategory.Standard, FilterMode.Hierarchy);
        Assert.Equal(new[] { "New Filter", "No matching filter" }, groups.OrderBy(label => label));
    }

    [Fact]
    public void TheFilterListOpenedAgainAfterQuickSelectShowsTheSameColumns()
    {
        MainWindow.Open("ARD");
        MainWindow.Call("ShowDeployPanel");
        var quick = MainWindow.Get<ExpressionExplorerForm>("expressionExplorer");
        var shown = new List<string[]>();
        Action<Form> columns = dialog => shown.Add(((DataGridView)dialog.Controls["dgvFilters"]).Columns.Cast<DataGridViewColumn>().Where(column => column.Visible).Select(column => column.Name).ToArray());
        InTurn(columns);
        Call(quick, "LoadFilter");
        quick.Hide();
        // The list opened from the quick-select and the one the main window opens afterwards must
        // show the same five columns.
        InTurn(columns);
        MainWindow.Call("OnPickFilterRequested", null, EventArgs.Empty);
        Assert.All(shown, names => Assert.Equal(new[] { "Priority", "Name", "ID", "Expression", "Templates" }, names));
    }

    [Fact]
    public void ADoubleClickOnARowOfTheReadOnlyDefaultSetNeitherEditsNorOverwritesIt()
    {
        NewSet("unused");
        // Switches from the new set to the default set, whose file text is kept to compare at the
        // end.
        InTurn(Choose(FilterManager.defaultFiltersFn));
        Call(form, "btnChangeFilterSet_Click", null, EventArgs.Empty);
        string file = Path.Combine(FilterManager.Path, FilterManager.defaultFiltersFn), saved = File.ReadAllText(file);
        var doubleClick = new DataGridViewCellMouseEventArgs(1, 0, 5, 5, new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
        Action<Form> onFirstRow = dialog =>
        {
            // An editor the double-click opens gets another expression.
            Timer edit = InTurn(editor => editor.Controls.OfType<ExpressionEditor>().Single().ExpressionText = "form(div)");
            form.SelectedFilter = FilterManager.Filters[0];
            Call(dialog, "dgvFilters_CellMouseDoubleClick", dialog.Controls["dgvFilters"], doubleClick);
            // Stopping the inner timer drops its step if no editor opened, so it cannot act on a
            // later dialog.
            edit.Stop();
        };
        // The same double click is tried on the list the main window opens and on the one the
        // quick-select's SaveFilter opens.
        InTurn(onFirstRow);
        MainWindow.Call("OnPickFilterRequested", null, EventArgs.Empty);
        MainWindow.Call("ShowDeployPanel");
        InTurn(onFirstRow);
        Call(MainWindow.Get<ExpressionExplorerForm>("expressionExplorer"), "SaveFilter");
        MainWindow.Get<ExpressionExplorerForm>("expressionExplorer").Hide();
        Assert.Equal(saved, File.ReadAllText(file));
    }

    [Fact]
    public void AnExpressionSavedAsNewIntoAnEmptySetIsKeptAndStillShowsInAColumnNarrowerThanACharacter()
    {
        MainWindow.Open("ARD");
        NewSet("quick");
        MainWindow.Call("ShowDeployPanel");
        var quick = MainWindow.Get<ExpressionExplorerForm>("expressionExplorer");
        quick.Controls.OfType<ExpressionEditor>().Single().ExpressionText = "form(div)";
        InTurn(dialog =>
        {
            // Inside the list dialog, Save as new opens a name prompt, which is answered with
            // Quick before the outer step confirms the list.
            InTurn(Choose("Quick"));
            Call(dialog, "btnSaveAsNew_Click", null, EventArgs.Empty);
        });
        Call(quick, "SaveFilter");
        quick.Hide();
        Assert.Equal(new[] { "form(div)" }, Saved());

        // The user drags the Expression column as narrow as it goes; its cells are formatted again.
        var grid = (DataGridView)form.Controls["dgvFilters"];
        grid.Columns["Expression"].Width = grid.Columns["Expression"].MinimumWidth;
        var cell = new DataGridViewCellFormattingEventArgs(3, 0, "form(div)", typeof(string), grid.Columns["Expression"].DefaultCellStyle);
        // The formatting handler runs on another task with five seconds to finish, so a handler
        // that keeps looping fails the test instead of hanging it.
        Assert.True(Task.Run(() => Call(form, "dgvFilters_CellFormatting", grid, cell)).Wait(5000));
        // The formatted value must still be the whole expression.
        Assert.Equal("form(div)", cell.Value);
    }

    [Fact]
    public void AnInvalidExpressionShowsItsErrorAndTheFilterIsMarkedInvalidAndCanBeHidden()
    {
        NewSet("invalid");
        InTurn(Choose("division"));
        Call(form, "btnAdd_Click", null, EventArgs.Empty);
        // The list as Filters opens it, then shown to the mouse: a double click on the row edits it.
        InTurn(dialog => { });
        MainWindow.Call("OnPickFilterRequested", null, EventArgs.Empty);
        // Showing the form gives the grid a layout, which the cell rectangles that Mouse uses
        // depend on.
        form.Show();
        var grid = (DataGridView)form.Controls["dgvFilters"];
        string error = null;
        // The editor reports its parse result as soon as the text is set, and the step keeps it
        // for the assertions.
        InTurn(dialog =>
        {
            var editor = dialog.Controls.OfType<ExpressionEditor>().Single();
            editor.ExpressionText = "form(div) &";
            error = editor.ErrorText;
        });
        // A single click selects the row, and the double click that follows opens the editor for
        // it.
        Mouse(grid, 1, "OnMouseDown", "OnMouseClick", "OnMouseUp");
        Mouse(grid, 2, "OnMouseDown", "OnMouseDoubleClick", "OnMouseUp");
        // After the set is changed the list shows its row, and a click chooses it.
        InTurn(Choose("fs_invalid.xml"));
        Call(form, "btnChangeFilterSet_Click", null, EventArgs.Empty);
        Mouse(grid, 1, "OnMouseDown", "OnMouseClick", "OnMouseUp");
        Assert.Same(FilterManager.Filters.Single(), form.SelectedFilter);

        // The error text starts with the line number, and the invalid expression is saved as typed
        // and marked invalid.
        Assert.StartsWith("line 1:", error);
        Assert.Equal(new[] { "form(div) &" }, Saved());
        Assert.Equal(FilterValidity.InvalidExpression, FilterManager.Filters[0].Validity);
        ((CheckBox)form.Controls["panel1"].Controls["cbHideInvalid"]).Checked = true;
        // Hiding invalid filters empties the grid; the box is cleared again so later tests see
        // every row.
        Assert.Equal(0, grid.Rows.Count);
        ((CheckBox)form.Controls["panel1"].Controls["cbHideInvalid"]).Checked = false;
    }

    [Fact]
    public void TheEditorShowsErrorsAsYouTypeAndCancelPutsTheFilterBack()
    {
        Filter filter = NewFilter("a", "form(div)");
        filter.addTemplatesFromString("[***]%n% Division");
        using (var form = new EditFilterForm())
        {
            form.CurrentFilter = filter;
            var editor = form.Controls.OfType<ExpressionEditor>().Single();
            editor.ExpressionText = "min(ARM)";
            // Setting the text reparses it at once, so ErrorText changes without any other call.
            Assert.NotEqual("No errors.", editor.ErrorText);
            filter.Templates.Clear();
            // Cancel restores the expression and the templates, even though the templates were
            // cleared on the filter object itself.
            Call(form, "BtnCancel_Click", null, EventArgs.Empty);
            Assert.Equal("form(div)", filter.BoolExpression);
            Assert.Equal("[***]%n% Division", filter.Templates.Single().getCountryAndTemplateString());
        }
    }

    [Fact]
    public void AfterCancelInTheReusedEditorTheNextFilterShowsAndKeepsItsOwnTemplates()
    {
        MainWindow.Start();
        Filter armored = NewFilter("ARM", "form(div)"), mechanized = NewFilter("MEC", "form(div)");
        armored.addTemplatesFromString("[ARD]%n% Armored");
        mechanized.addTemplatesFromString("[***]%n% Mechanized");
        object shown = null;
        using (var form = new EditFilterForm())
        {
            // The first row's country is changed; a click on Cancel takes the focus from the grid.
            InTurn(dialog =>
            {
                ((ComboBox)((DataGridView)dialog.Controls["dgTemplates"]).EditingControl).SelectedItem = "***";
                dialog.Controls["BtnCancel"].Focus();
                ((Button)dialog.Controls["BtnCancel"]).PerformClick();
            });
            // The same EditFilterForm edits two filters in a row; EditFilter returns after the
            // step closes the dialog.
            form.EditFilter(armored, null);
            InTurn(dialog =>
            {
                // Read while the second filter is shown, this must be that filter's own country,
                // not the one changed before Cancel.
                shown = ((DataGridView)dialog.Controls["dgTemplates"]).Rows[0].Cells["Country"].EditedFormattedValue;
                dialog.Controls["BtnOK"].Focus();
                ((Button)dialog.Controls["BtnOK"]).PerformClick();
            });
            form.EditFilter(mechanized, null);
        }
        Assert.Equal("[ARD]%n% Armored", armored.Templates.Single().getCountryAndTemplateString());
        Assert.Equal("***", shown);
        Assert.Equal("[***]%n% Mechanized", mechanized.Templates.Single().getCountryAndTemplateString());
    }

    [Fact]
    public void TheFactoryBuildsDivisionsFromFreeBrigadesAtTheChosenProvinceIntoTheWindow()
    {
        MainWindow.Open("ARD");
        Country country = MainWindow.Get<Country>("country");
        var made = new List<Unit>();
        object availableBefore = null, availableAfter = null;
        bool limited = false;
        InTurn(dialog =>
        {
            ((DivisionFactoryForm)dialog).AddCreatedHandler((sender, e) => made.AddRange(e.Items));
            var pool = (DataGridView)dialog.Controls["dgPool"];
            Control panel = dialog.Controls["panel1"];
            int infantry = pool.Rows.Cast<DataGridViewRow>().First(row => (string)row.Cells["Type"].Value == "Infantry").Index;
            availableBefore = pool.Rows[infantry].Cells["Available"].Value;
            // As the grid formats its column headers (row -1) to paint them.
            Call(dialog, "dgPool_CellFormatting", pool, new DataGridViewCellFormattingEventArgs(4, -1, "Needed", typeof(string), new DataGridViewCellStyle()));
            // Puts infantry into slots 5 to 7, three brigades per division.
            for (int slot = 5; slot < 8; slot++)
                Call(dialog, "clickedOnCell", pool, new DataGridViewCellEventArgs(slot, infantry));
            var count = (NumericLeftRight.NumericSpinner)panel.Controls["nlrCount"];
            var build = (Button)panel.Controls["btnBuild"];
            // Three divisions would need nine of the six free brigades, so build is disabled; two
            // divisions use all six.
            count.Value = 3;
            limited = !build.Enabled;
            count.Value = 2;
            ((CheckBox)panel.Controls["chLocation"]).Checked = true;
            ((CheckBox)panel.Controls["chName"]).Checked = true;
            ((ComboBox)panel.Controls["cbLocation"]).SelectedItem = "[ARD]Millford";
            // Two divisions of three brigades each leave no infantry free, and the checked boxes
            // give them names and the chosen location.
            Call(dialog, "makeDivisionClick", build, EventArgs.Empty);
            availableAfter = pool.Rows[infantry].Cells["Available"].Value;
        });
        MainWindow.Call("ShowUnitTransferDialog", null, EventArgs.Empty);

        Assert.Equal(6, availableBefore);
        Assert.True(limited);
        Assert.Equal(0, availableAfter);
        Assert.Equal(new[] { 3, 3 }, made.Select(division => division.Units.Count));
        Assert.All(made, division => Assert.Equal(2, division.Location));
        // In the save's tree, each in an undeployed_unit block of the country's node, written with it.
        Assert.All(made, division => Assert.Same(country.countryConfig, division.Data.Parent.Parent));
        Assert.Equal(new[] { "A. Division", "B. Division" }, made.Select(division => division.Name));
        Assert.Equal(new[] { "1st Artillery Brigade", "3rd Infantry Division" }, country.Units.Except(made).Select(unit => unit.Name));
        // Every new division must be the first unit of some log entry in the window's bindings.
        Assert.Subset(new HashSet<Unit>(MainWindow.Get<BindingSource>("dataBindings").Cast<LogEntry>().Select(entry => entry.FirstUnit)), new HashSet<Unit>(made));
    }
}
