using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aldetix.Hoi3.Art.Filters2;
using App;
using App.Units;
using FilterEditor;
using Xunit;

public class FilterFormsTests
{
    static object Call(object form, string method, params object[] args) =>
        form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);

    static Filter NewFilter(string name, string expression) =>
        new Filter { Name = name, FilterId = name, BoolExpression = expression };

    [Fact]
    public void TheFilterListKeepsTheSetsOrderAndSavesEachChange()
    {
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "filterlist" + Guid.NewGuid())).FullName;
        FilterManager.createEmptyFilterSet(folder, "fs_test.xml");
        FilterManager.addFilter(NewFilter("a", "form(div)"));
        var grid = new FilterGrid();
        Filter b = NewFilter("b", "min(ARM)"), c = NewFilter("c", "form(reg) & one(INF)");
        grid.AddFilter(b);
        grid.AddFilter(c);
        grid.SwapFilters(FilterManager.Filters[0], c);

        string[] order = { "c", "b", "a" };
        Assert.Equal(order, grid.Table.Rows.Cast<DataRow>().Select(row => ((Filter)row["Filter"]).Name));
        Assert.Equal(new[] { 1, 2, 3 }, grid.Table.Rows.Cast<DataRow>().Select(row => (int)row["Priority"]));
        Assert.Equal((int)FilterValidity.InvalidExpression, grid.Table.Rows[1]["Validity"]);
        Assert.Equal(order, Filter.DeserializeFilters(Path.Combine(folder, "fs_test.xml")).Select(filter => filter.Name));
        using (var form = new FilterForm())
        {
            form.BindFilterSet(grid);
            Assert.NotNull(form.Controls.OfType<ToolStrip>().Single().Items["BtnAdd"].Image);
        }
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
            Assert.NotEqual("No errors.", editor.ErrorText);
            filter.Templates.Clear();
            Call(form, "BtnCancel_Click", null, EventArgs.Empty);
            Assert.Equal("form(div)", filter.BoolExpression);
            Assert.Equal("[***]%n% Division", filter.Templates.Single().getCountryAndTemplateString());
            Assert.Equal(new System.Drawing.Size(32, 32), ((Button)form.Controls["BtnOK"]).Image.Size);
        }
    }

    [Fact]
    public void TheFactoryBuildsDivisionsFromFreeBrigadesUnderFreeNames()
    {
        StandIn.Load();
        var save = ConfigReader.Read(Path.Combine(StandIn.Game, "save games/standin_1941.hoi3"));
        var country = new Country(CountryLoader.FindCountryNode(save, "ARD"));
        country.SetCapacity(5);
        AssetLoader.MapBuilder.IndexByController(country);
        FilterManager.createDefaultFilterSet(Path.GetTempPath(), "fs_factory.xml");
        var made = new List<Unit>();
        using (var form = new DivisionFactoryForm())
        {
            form.LoadDivisions(UnitQueries.SortByName(UnitQueries.FilterSingleDivisions(country.Units)), country);
            form.AddCreatedHandler((sender, e) => made.AddRange(e.Items));
            var pool = (DataGridView)form.Controls["dgPool"];
            int infantry = pool.Rows.Cast<DataGridViewRow>().First(row => (string)row.Cells["Type"].Value == "Infantry").Index;
            Assert.Equal(6, pool.Rows[infantry].Cells["Available"].Value);
            for (int slot = 5; slot < 8; slot++)
                Call(form, "clickedOnCell", pool, new DataGridViewCellEventArgs(slot, infantry));
            var count = (NumericLeftRight.NumericSpinner)form.Controls["panel1"].Controls["nlrCount"];
            var build = (Button)form.Controls["panel1"].Controls["btnBuild"];
            count.Value = 3;
            Assert.False(build.Enabled);
            count.Value = 2;
            Call(form, "makeDivisionClick", build, EventArgs.Empty);
            Assert.Equal(0, pool.Rows[infantry].Cells["Available"].Value);
        }
        Assert.Equal(new[] { 3, 3 }, made.Select(division => division.Units.Count));
        Assert.Equal(2, made.Select(division => division.Name).Distinct().Count());
        Assert.Equal(new[] { "1st Artillery Brigade", "3rd Infantry Division" }, country.Units.Except(made).Select(unit => unit.Name));
    }
}
