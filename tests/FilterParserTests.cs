/*
 * Parses filter expressions with the generated lexer and parser, then checks either the tree or
 * the reported syntax errors.
 */
using Aldetix.Hoi3.Art.Filters2;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using Xunit;

public class FilterParserTests
{
    static Filters2Parser Parse(string text, out CommonTree tree)
    {
        var parser = new Filters2Parser(new CommonTokenStream(new Filters2Lexer(new ANTLRStringStream(text))));
        // expression() is the start rule; its tree prints as nested parenthesized lists through
        // ToStringTree.
        tree = (CommonTree)parser.expression().Tree;
        return parser;
    }

    /// <summary>
    /// The trees show &amp; and | as left-associative: `a &amp; b &amp; c` becomes (&amp; (&amp; a
    /// b) c).
    /// </summary>
    [Theory]
    [InlineData("form(div) & min(MEC,1) & max(ARM,0)", "(& (& (form div) (min MEC 1)) (max ARM 0))")]
    [InlineData("form(flt) & size(2,0) & min(DD,CL,1) & only(DD,CL,CVL)", "(& (& (& (form flt) (size 2 0)) (min DD CL 1)) (only DD CL CVL))")]
    [InlineData("form(cps) & minf(armdiv,larmdiv,2)", "(& (form cps) (minf armdiv larmdiv 2))")]
    [InlineData("!(form(div) | form(cps)) & size(3)", "(& (! (| (form div) (form cps))) (size 3))")]
    // OR binds tighter than AND, also in words.
    [InlineData("form(reg) | one(LARM) and not sizef(1) or sizef(1,2)", "(and (| (form reg) (one LARM)) (or (not (sizef 1)) (sizef 1 2)))")]
    [InlineData("moreeqf(a,b) | most(a,b) & mostf(a) | mosteq(a,b,c) & mosteqf(x) & least(y,z)",
        "(& (& (& (| (moreeqf a b) (most a b)) (| (mostf a) (mosteq a b c))) (mosteqf x)) (least y z))")]
    // Names that begin with a keyword or a formation stay names.
    [InlineData("one(formx,sizef2,agx,nota,leasteqfx)", "(one formx sizef2 agx nota leasteqfx)")]
    public void ValidExpressionsGiveTheirTree(string text, string expected)
    {
        // An expression counts as valid only when the parser collected no errors.
        var parser = Parse(text, out var tree);
        Assert.Empty(parser.getErrors());
        Assert.Equal(expected, tree.ToStringTree());
    }

    /// <summary>
    /// Each text breaks the grammar, by a wrong argument count, a trailing comma or empty input;
    /// the parser must record an error, not throw.
    /// </summary>
    [Theory]
    [InlineData("min(ARM)")]
    [InlineData("form(division)")]
    [InlineData("one(A,)")]
    [InlineData("more(a,b,c)")]
    [InlineData("")]
    [InlineData("size()")]
    [InlineData("minf(2)")]
    [InlineData("moreeqf(a)")]
    public void InvalidExpressionsReportASyntaxError(string text)
    {
        Assert.NotEmpty(Parse(text, out _).getErrors());
    }
}
