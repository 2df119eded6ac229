/*
 * Tests the save-text reader and writer, moving nodes between parents, CSV loading, number-to-text
 * conversion, and the id counters that read from and write back to the save tree.
 */
using System.Collections.Generic;
using System.IO;
using App;
using C;
using FilterEditor;
using Xunit;

public class ScriptFileTests
{
    /// <summary>
    /// The sample holds a comment line, a quoted value, nested blocks, a bare number list and an
    /// empty block, so both reading and writing are checked on each form.
    /// </summary>
    const string Save = @"# a comment
date=""1936.1.1.12""
id=
{
	id=41
	type=4713
}
theatre=7
GER=
{
	name=""Heer"" # trailing comment
	provinces=
	{
		12 13 14
	}
	empty=
	{
	}
}
";

    static string Temp(string text)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, text);
        return path;
    }

    [Fact]
    public void SaveTextReadsIntoATreeAndWritesBackTheSame()
    {
        ConfigNode root = ConfigReader.Read(Temp(Save));
        ConfigNode country = root.GetChild("GER");
        Assert.Equal("\"1936.1.1.12\"", root.GetChild("date").Value);
        Assert.Equal("\"Heer\"", country.GetChild("name").Value);
        // A bare list such as 12 13 14 is read as one child with the code ConfigNode.MultiValue,
        // whose value is the whole list.
        Assert.Equal("12 13 14", country.GetChild("provinces").setElements[0].Value);
        Assert.Equal(ConfigNode.MultiValue, country.GetChild("provinces").setElements[0].Code);
        // Root from a node two levels down is the tree's top node.
        Assert.Same(root, country.GetChild("empty").Root);

        string written = Path.GetTempFileName();
        var progress = new List<int>();
        // The callback collects progress values while writing; the argument 5 is passed along with
        // it.
        SaveWriter.Write(written, root, progress.Add, 5);
        // The written text starts at "date", because the leading comment line is dropped along
        // with the trailing comment; CRLF is changed to LF so that the check does not depend on
        // the platform.
        Assert.Equal(Save.Substring(Save.IndexOf('d')).Replace(" # trailing comment", ""), File.ReadAllText(written).Replace("\r\n", "\n"));
        // The last progress value reported equals the tree's line count.
        Assert.Equal(root.CountLines(), progress[progress.Count - 1]);
    }

    [Fact]
    public void NodesMoveBetweenParents()
    {
        var a = new ConfigNode("a");
        var b = new ConfigNode("b");
        var child = new ConfigNode("x", "1");
        a.addEl(child);
        // MoveTo takes the child out of a, so the node ends up with only one parent.
        child.MoveTo(b);
        Assert.Empty(a.setElements);
        Assert.Same(b, child.Parent);
        // detach removes the child from its current parent, here b.
        child.detach();
        Assert.Empty(b.setElements);
    }

    [Fact]
    public void CsvRowsAreTrimmedAndKeyedByTheirFirstField()
    {
        string path = Temp("CODE;ENGLISH;FRENCH;X\ninfantry ; Infantry Brigade;Brigade d'infanterie;X\n\nPROV1;Berlin;Berlin;X\ninfantry;Infantry;Infanterie;X\n");
        // Parse keeps every row: row 1 is the infantry line with its fields trimmed, for example
        // "infantry " becomes "infantry".
        Assert.Equal(new[] { "infantry", "Infantry Brigade", "Brigade d'infanterie", "X" }, CsvFile.Parse(path, ';', null)[1]);
        Dictionary<string, string[]> rows = CsvFile.Load(path, ';', null);
        Assert.Equal("Infantry", rows["infantry"][1]);
        // Load keys rows by their first field and skips the blank line; the second infantry row
        // replaces the first, which leaves 3 keys: CODE, infantry and PROV1.
        Assert.Equal(3, rows.Count);
    }

    [Theory]
    [InlineData(1, "1st", "I", "B")]
    [InlineData(12, "12th", "XII", "M")]
    [InlineData(22, "22nd", "XXII", "W")]
    [InlineData(1944, "1944th", "MCMXLIV", "BVU")]
    public void NumbersTurnIntoOrdinalRomanAndLetterText(int number, string ordinal, string roman, string letters)
    {
        // The expected texts for the same number are taken from the test data.
        Assert.Equal(ordinal, ColumnNameFactory.ConvertNumberToOrdinalString(number));
        Assert.Equal(roman, ColumnNameFactory.ConvertNumberToRomanNumeral(number));
        Assert.Equal(letters, ColumnNameFactory.ConvertNumberToAlphabetNumeral(number));
    }

    [Fact]
    public void IdCountersHandOutIdsFromTheSaveAndWriteTheNextBack()
    {
        ConfigNode root = ConfigReader.Read(Temp(Save));
        IdCounters.Load(root);
        // Ids come from the save's id block: 41 is handed out and 42 is written back.
        Assert.Equal("41", IdCounters.NextId());
        Assert.Equal("42", root.GetChild("id").GetChild("id").Value);
        // The theatre counter hands out 7 and writes 8 back into the tree.
        Assert.Equal("7", IdCounters.NextTheatreId());
        Assert.Equal("8", root.GetChild("theatre").Value);
    }
}
