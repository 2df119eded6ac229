/*
 * Checks filter expressions against units of the ARD country. It covers single expressions, the
 * default set's first match and naming, the rule a regiment keeps, and a set written and read
 * back. Find loads the country and the default filters once into static fields that later tests
 * reuse.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aldetix.Hoi3.Art.Filters2;
using App;
using App.Units;
using Xunit;

public class FilterTests
{
    static Country ard;
    static List<Filter> defaults;

    static Unit Find(string id)
    {
        // Only the first call opens the window, installs and validates the default set, and
        // classifies the country's units.
        if (ard == null)
        {
            MainWindow.Open("ARD");
            ard = MainWindow.Get<Country>("country");
            FilterFactory.createDefaultFilters(out defaults);
            FilterManager.Filters = defaults;
            FilterManager.validateFilters();
            FilterManager.classifyUnits(ard.GetSortedUnits());
        }
        // Single throws if no unit, or more than one, has this id.
        return ard.GetOrderedUnits().Single(u => u.Id == id);
    }

    static Filter Make(string expression)
    {
        Filter filter = FilterFactory.createFilter("test", "test", expression, "[***]%n%. Test");
        // Validation fills Errors, which each case asserts is empty.
        filter.validate(new List<Filter> { filter });
        return filter;
    }

    /// <summary>
    /// Neighbouring cases differ in a single number: min(INF,3) holds for unit 108 and min(INF,4)
    /// does not.
    /// </summary>
    [Theory]
    [InlineData("form(div) & min(INF,3)", "108", true)]
    [InlineData("form(div) & min(INF,4)", "108", false)]
    [InlineData("form(div) & one(ART) & only(INF,ART)", "108", true)]
    [InlineData("form(div) & only(INF)", "108", false)]
    [InlineData("size(4) & !form(cps)", "108", true)]
    [InlineData("more(INF,ENG) & least(ENG)", "113", true)]
    [InlineData("form(cps) | form(div) & min(INF,3)", "106", false)]
    [InlineData("(form(cps) | form(div)) & max(ARM,0)", "117", false)]
    [InlineData("form(cps) & minf(infdiv,3)", "106", true)]
    [InlineData("form(cps) & minf(infdiv,4)", "106", false)]
    [InlineData("form(cps) & onef(armdiv)", "106", true)]
    public void ExpressionsClassifyTheStandInUnits(string expression, string unitId, bool expected)
    {
        Unit unit = Find(unitId);
        Filter filter = Make(expression);
        Assert.Empty(filter.Errors);
        Assert.Equal(expected, filter.evaluate(unit));
    }

    [Fact]
    public void TheDefaultSetClassifiesAndNamesDivisions()
    {
        Unit division = Find("113");
        Filter filter = FilterManager.getMatchingFilter(division);
        Assert.Equal("infdiv", filter.FilterId);
        // The first free name from the matching filter's template, trimmed of surrounding
        // whitespace.
        Assert.Equal("1. Infantry Div.", Renamer.getNextFreeNameFromFilter(ard.GetOrderedUnits(), filter, division).Trim());
        Assert.Equal("armdiv", FilterManager.getMatchingFilter(Find("117")).FilterId);
    }

    [Fact]
    public void ARegimentMatchedAgainKeepsTheRuleThatTookIt()
    {
        Unit regiment = Find("108").Units[0];
        Filter guard = FilterFactory.createFilter("Guard Brigade", "GRD", "form(reg) & one(INF)", "[***]Guard Bde %n%");
        // The list is replaced for this test and restored in finally, since the other tests share
        // FilterManager's default set.
        FilterManager.Filters = new List<Filter> { guard, defaults.Single(f => f.FilterId == "INF") };
        try
        {
            // The element renamer asks again for each rename under the same revision.
            Assert.Same(guard, FilterManager.getMatchingFilter(regiment));
            // A second lookup of the same regiment must return the same filter object.
            Assert.Same(guard, FilterManager.getMatchingFilter(regiment));
        }
        finally
        {
            FilterManager.Filters = defaults;
        }
    }

    [Fact]
    public void AFilterSetWrittenAndReadBackIsTheSame()
    {
        Find("108");
        // GetTempFileName creates a new empty file under the temp folder.
        string path = Path.GetTempFileName();
        Filter.SerializeFilters(defaults, path);
        List<Filter> read = Filter.DeserializeFilters(path);
        // Each filter is compared as its id, expression and template for `***` joined into one
        // string, in list order.
        Assert.Equal(defaults.Select(f => f.FilterId + f.BoolExpression + f.getTemplateString("***")), read.Select(f => f.FilterId + f.BoolExpression + f.getTemplateString("***")));
    }
}
