/*
 * Checks the text helpers that pull pieces out of unit names: quoted parts, single words and
 * tagged nicknames, each against expected strings.
 */
using Aldetix.Hoi3.Art.Utils;
using Xunit;

public class TextToolsTests
{
    [Theory]
    [InlineData("2. Div. \"Das Reich\"", '"', "Das Reich")]
    [InlineData("2. Div. 'Wien'", '"', "")]
    [InlineData("2. Div. \"Wien", '"', "")]
    public void SubStrIsTheTextBetweenTheTags(string name, char tag, string expected)
    {
        // Only text between two tag characters counts: a name without the tag, or with only one,
        // gives an empty string.
        Assert.Equal(expected, TextTools.getSubStr(name, tag));
    }

    [Theory]
    [InlineData(2, "Armored")]
    [InlineData(9, "Div.")]
    [InlineData(0, "")]
    public void StrFromWordPicksOneWord(int word, string expected)
    {
        // Words count from 1, so 2 picks "Armored"; 9 runs past the three words and still gives
        // the last one, and 0 gives an empty string.
        Assert.Equal(expected, TextTools.getStrFromWord("1st Armored Div.", ' ', word));
    }

    [Theory]
    [InlineData("2. Div. 'Wien'", "'Wien'", "2. Div.")]
    [InlineData("2. 'Wien' Div.", "'Wien'", "2. Div.")]
    [InlineData("2. Div.", "", "2. Div.")]
    public void NicknameKeepsItsTagsAndDisablingDropsItWithTheSpaceBefore(string name, string nickname, string disabled)
    {
        // The nickname comes back with its tags, and an empty string when the name has none.
        Assert.Equal(nickname, TextTools.getNickname(name, '\''));
        // Removing "'Wien'" from "2. 'Wien' Div." also removes the space before it, so exactly one
        // space is left between "2." and "Div.".
        Assert.Equal(disabled, TextTools.disableNickname(name, '\''));
    }
}
