/*
 * Builds unit names from a template string in which codes written between '%' and '$' are
 * expanded. The constructor scans the template once. Uppercase numeral codes are filled from a
 * counter that all instances share. Unit references such as "%sa$" are resolved through
 * parseReference and the unit's name, type or country. The first lowercase numeral code is kept
 * for later, and generate fills it with the number it is given, so one instance can yield a series
 * of names. A start value written as in "%N5$" takes effect only if
 * SetCounterAndRemoveValueFromTemplate strips it and seeds the counter before the generator is
 * built.
 */
namespace Aldetix.Hoi3.Art.Filters
{
    using System;
    using System.Globalization;
    using Aldetix.Common;
    using Aldetix.Hoi3.Model;
    using Aldetix.UI.Countries.CountryData.Units;

    internal class NameGenerator
    {
        #region Fields

        /// <summary>
        /// Null when the template has no lowercase numeral code; isConstant and generate both
        /// depend on this.
        /// </summary>
        private GenerateNumeral generateNumeral;

        /// <summary>
        /// Starts as the caller's template and, once the constructor ends, holds it with uppercase
        /// numeral codes and unit references already replaced.
        /// </summary>
        private string template;

        /// <summary>
        /// The exact text, such as "%r$", that generate replaces; it stays empty when
        /// generateNumeral is null.
        /// </summary>
        private string generatorPlaceholder;
        
        /// <summary>
        /// Static, so it is shared across all instances: each uppercase code the constructor fills
        /// uses the current value and then advances it by one.
        /// </summary>
        private static int counter = 0;

        #endregion

        #region Constructors and Destructors

        public NameGenerator(string inputTemplate, Unit unit)
        {
            this.template = inputTemplate;
            this.generatorPlaceholder = "";
            // Stops one short of the end because a '%' in the last position has no code character
            // after it.
            for (int i = 0; i < this.template.Length - 1; i++)
            {
                if (this.template[i] == '%')
                {
                    int j = i + 1;
                    // Finds the first '$' after the '%'; a '%' with no later '$' is left as plain
                    // text.
                    while (j < this.template.Length && this.template[j] != '$')
                    {
                        j++;
                    }

                    if (j < this.template.Length)
                    {
                        char c = this.template[i + 1];
                        // Only the first lowercase code picks the generator; any later lowercase
                        // code, say "%r$" after "%n$", is stepped over and stays in the output as
                        // written.
                        if (c == 'n' || c == 'o' || c == 'r' || c == 'a')
                        {
                            if (this.generateNumeral == null)
                            {
                                this.generatorPlaceholder = "%" + c + "$";
                                switch (c)
                                {
                                    case 'n':
                                        this.generateNumeral = generateArabicNumeral;
                                        break;
                                    case 'o':
                                        this.generateNumeral = generateOrdinalNumeral;
                                        break;
                                    case 'r':
                                        this.generateNumeral = generateRomanNumeral;
                                        break;
                                    case 'a':
                                        this.generateNumeral = generateAlphabeticalNumeral;
                                        break;
                                    default:
                                        this.generateNumeral = null;
                                        break;
                                }
                            }
                            // Assumes a three-character code and moves to its '$', so the loop
                            // increment passes the whole code.
                            i += 2;
                        }
                        else if (c == 'N' || c == 'O' || c == 'R' || c == 'A')
                        {
                            string placeholder = "%" + c + "$";
                            String str = "";
                            switch (c)
                            {
                                case 'N':
                                    str = generateArabicNumeral(counter);
                                    break;
                                case 'O':
                                    str = generateOrdinalNumeral(counter);
                                    break;
                                case 'R':
                                    str = generateRomanNumeral(counter);
                                    break;
                                case 'A':
                                    str = generateAlphabeticalNumeral(counter);
                                    break;
                            }
                            counter++;

                            // Replace fills every occurrence at once, so repeated codes share one
                            // number and the counter moves only once; with counter 3, "%N$/%N$"
                            // becomes "3/3".
                            this.template = this.template.Replace(placeholder, str);

                            // Moves the index to the last inserted character, so the loop increment
                            // lands just past the inserted text and digits or letters it contains
                            // are never scanned as the start of a new placeholder.
                            i += str.Length - 1;
                        }
                        else
                        {
                            // Any other code, such as "%sw2!.$", is a unit reference running from
                            // the '%' to this first '$'.
                            string reference = this.template.Substring(i, j - i + 1);
                            // replaceReference rewrites the template and returns the inserted
                            // length; subtracting one puts i on the last inserted character, and
                            // an empty replacement moves i back one so the loop rechecks the
                            // character now at this position.
                            i += NameGenerator.replaceReference(unit, ref this.template, reference) - 1;
                        }
                    }
                }
            }
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Turns a position number into its text form; chosen once in the constructor and called by
        /// generate.
        /// </summary>
        private delegate string GenerateNumeral(int number);

        #endregion

        #region Methods

        private static string generateArabicNumeral(int number)
        {
            return number.ToString(CultureInfo.InvariantCulture);
        }

        private static string generateOrdinalNumeral(int number)
        {
            return Maths.toOrdinalString(number);
        }

        private static string generateRomanNumeral(int number)
        {
            return Maths.ToRomanString(number);
        }

        private static string generateAlphabeticalNumeral(int number)
        {
            // Shifts to a zero-based index, so number 1 is passed to Maths as 0.
            return Maths.ToAlphabeticalString(number - 1);
        }

        /// <summary>
        /// Resolves one reference by its mode: 's' reads the unit's Original and 't' the result of
        /// assignedOrShadow. 'f' gives the unit type name from Globals.UnitTypes with its first
        /// letter upper-cased, and 'p' gives the tag of the unit's country. 'q', 'r' and any other
        /// mode give an empty string. Every occurrence of the reference text is replaced, and the
        /// returned length lets the constructor's scan skip the inserted text.
        /// </summary>
        private static int replaceReference(Unit unit, ref string template, string reference)
        {
            string replacement = "";
            var parsed = parseReference(reference);
            switch (parsed.mode)
            {
                case 's':
                    replacement = getReplacementFromUnitName(unit.Original, parsed);
                    break;
                case 't':
                    replacement = getReplacementFromUnitName(unit.assignedOrShadow(), parsed);
                    break;
                case 'f':
                    var temp = Globals.UnitTypes[(int)unit.getUnitType()];
                    replacement = char.ToUpper(temp[0]) + temp.Substring(1);
                    break;
                case 'p':
                    replacement = Globals.ModFile.Countries[unit.getCountryIndex()].Tag;
                    break;
                case 'q':
                    break;
                case 'r':
                    break;
            }

            template = template.Replace(reference, replacement);
            return replacement.Length;
        }

        /// <summary>
        /// Picks text from the given unit's name by sub-mode; a null unit, or a sub-mode other than
        /// 'e', 'a', 'w' or 'c', yields an empty string.
        /// </summary>
        private static string getReplacementFromUnitName(Unit parent, ParsedReference parsed)
        {
            string replacement = "";
            if (parent != null)
            {
                switch (parsed.subMode)
                {
                    case 'e':
                        replacement = extractTaggedString(parent.getName(), parsed.parameter[0]);
                        break;
                    case 'a':
                        replacement = parent.getName();
                        break;
                    case 'w':
                        // The parameter is null when parseReference found no digit from 1 to 9
                        // after 'w'; the reference then becomes empty.
                        if (parsed.parameter != null)
                        {
                            replacement = extractWord(parent.getName(), Int32.Parse(parsed.parameter, CultureInfo.InvariantCulture));
                        }

                        break;
                    case 'c':
                        // The parameter has the form input?trueText:falseText. For the name "1st
                        // Guards Corps", the parameter "guard?G:" matches case-insensitively and
                        // gives "G", and a name without "guard" gives the empty text after the
                        // colon. A missing or misplaced '?' or ':' gives an empty result.
                        int questionMarkPos = parsed.parameter.IndexOf('?');
                        int colonMarkPos = parsed.parameter.IndexOf(':');
                        if (questionMarkPos != -1 && colonMarkPos != -1 && colonMarkPos > questionMarkPos)
                        {
                            string input = parsed.parameter.Substring(0, questionMarkPos);
                            string trueOutput = parsed.parameter.Substring(questionMarkPos + 1, colonMarkPos - questionMarkPos - 1);
                            string falseOutput = parsed.parameter.Substring(colonMarkPos + 1, parsed.parameter.Length - colonMarkPos - 1);

                            replacement = (parent.getName().ToLower().Contains(input.ToLower()) ? trueOutput : falseOutput);
                        }

                        break;
                    case 'b':
                        break;
                    case 'd':
                        break;
                }

                // Trailing periods are dropped unless the reference carried the "!.$" option. As a
                // result, two trailing periods, which Renamer.isNameProtected reads as a
                // protection mark, are not copied into a new name by default.
                if (!parsed.optKeepPeriod)
                {
                    replacement = replacement.TrimEnd('.');
                }
            }

            return replacement;
        }

        /// <summary>
        /// Splits the reference on '!': the part starting with '%' gives mode, sub-mode and
        /// parameter, and a part exactly equal to ".$" turns on optKeepPeriod. For "%sw2!.$" the
        /// result is mode 's', sub-mode 'w', parameter "2" and the period kept; sub-modes are read
        /// only for modes 's' and 't'.
        /// </summary>
        private static NameGenerator.ParsedReference parseReference(string reference)
        {
            NameGenerator.ParsedReference parsed = new NameGenerator.ParsedReference();
            string[] subStrings = reference.Split('!');
            foreach (string part in subStrings)
            {
                if (part[0] == '%')
                {
                    if (part.Length > 1)
                    {
                        parsed.mode = part[1];
                        if ((part[1] == 's' || part[1] == 't') && part.Length > 2)
                        {
                            // An unrecognised character leaves subMode at ' ', so the switch below
                            // sets no parameter.
                            if (part[2] == 'a' || part[2] == 'c' || part[2] == 'e' || part[2] == 'w')
                            {
                                parsed.subMode = part[2];
                            }

                            switch (parsed.subMode)
                            {
                                case 'a':
                                case 'd':
                                    break;
                                case 'c':
                                    // Drops the three leading characters and the final '$', which
                                    // the main part has only when no option such as "!.$" follows.
                                    parsed.parameter = part.Substring(3).TrimEnd('$');
                                    break;
                                case 'e':
                                    // Without its own tag character, as in "%se$", the double
                                    // quote is the tag.
                                    parsed.parameter = "\"";
                                    if (part.Length > 3 && part[3] != '$')
                                    {
                                        parsed.parameter = part[3].ToString();
                                    }

                                    break;
                                case 'w':
                                    if (part.Length > 3)
                                    {
                                        // Only a single digit is read, so word numbers run from 1
                                        // to 9.
                                        if (part[3] >= '1' && part[3] <= '9')
                                        {
                                            parsed.parameter = part[3].ToString();
                                        }
                                    }

                                    break;
                            }
                        }
                    }
                }
                else if (part.Equals(".$"))
                {
                    parsed.optKeepPeriod = true;
                }
            }

            return parsed;
        }

        /// <summary>
        /// Returns the text between the first and last occurrence of tagChar, so with '"' the name
        /// 1st "Iron" Corps yields Iron. Fewer than two occurrences give an empty string, and with
        /// three the middle one stays inside the result.
        /// </summary>
        private static string extractTaggedString(string str, char tagChar)
        {
            int startIndex = str.IndexOf(tagChar);
            int endIndex = str.LastIndexOf(tagChar);
            return (startIndex != endIndex && startIndex != -1 && endIndex != -1) ? str.Substring(startIndex + 1, endIndex - startIndex - 1) : "";
        }

        /// <summary>
        /// Splits on single spaces and clamps the one-based wordNumber to the last word, so word 5
        /// of "3rd Tank Army" gives "Army"; zero or less gives an empty string.
        /// </summary>
        private static string extractWord(string str, int wordNumber)
        {
            string[] words = str.Split(' ');
            if (wordNumber > words.Length)
            {
                wordNumber = words.Length;
            }
            return (wordNumber > 0) ? words[wordNumber - 1] : "";
        }

        #endregion

        /// <summary>
        /// Reads a start value written into an uppercase numeral code, sets the shared counter to
        /// it and cuts the whole code out of the template. For example, "%N12$ Corps" becomes "
        /// Corps" with the counter at 12. Only the first uppercase code is handled before
        /// returning.
        /// </summary>
        internal static void SetCounterAndRemoveValueFromTemplate(ref string template)
        {
            for (int i = 0; i < template.Length - 1; i++)
            {
                if (template[i] == '%')
                {
                    int j = i + 1;
                    while (j < template.Length && template[j] != '$')
                    {
                        j++;
                    }

                    if (j < template.Length)
                    {
                        char c = template[i + 1];
                        if (c == 'N' || c == 'O' || c == 'R' || c == 'A')
                        {
                            string valueString = template.Substring(i + 2, j - (i + 2));
                            // On a missing or unparsable value, scanning stops and the template and
                            // the counter stay unchanged.
                            int value;
                            if (valueString.Length <= 0 || !Int32.TryParse(valueString, out value))
                            {
                                break;
                            }

                            counter = value;

                            template = template.Substring(0, i) + template.Substring(j + 1, template.Length - (j + 1));

                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the kept lowercase code with the text form of i: "%n$ Corps" with i = 4 gives
        /// "4 Corps". A constant template comes back unchanged whatever i is.
        /// </summary>
        internal string generate(int i)
        {
            if (this.generateNumeral != null)
            {
                return this.template.Replace(this.generatorPlaceholder, this.generateNumeral(i));
            }
            else
            {
                return template;
            }
        }

        /// <summary>
        /// True when the template has no lowercase code, so every call to generate returns the same
        /// name.
        /// </summary>
        internal bool isConstant()
        {
            return this.generateNumeral == null;
        }

        /// <summary>
        /// Holds one parsed reference: ' ' in mode or subMode means nothing was recognised, and
        /// parameter stays null unless the sub-mode sets one.
        /// </summary>
        private class ParsedReference
        {
            #region Fields

            public char mode = ' ';

            public char subMode = ' ';

            public string parameter;

            public bool optKeepPeriod;

            #endregion
            public ParsedReference()
            {
            }
        }
    }
}
