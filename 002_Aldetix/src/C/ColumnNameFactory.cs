using System.Globalization;

namespace C
{
    /// <summary>Turns numbers into the texts used for names and column headers.</summary>
    public static class ColumnNameFactory
    {
        /// <summary>1 gives "1st", 2 "2nd", 11 "11th", 22 "22nd".</summary>
        public static string ConvertNumberToOrdinalString(int number)
        {
            string suffix = "th";
            if (number % 100 < 11 || number % 100 > 13)
            {
                switch (number % 10)
                {
                    case 1: suffix = "st"; break;
                    case 2: suffix = "nd"; break;
                    case 3: suffix = "rd"; break;
                }
            }
            return number.ToString(CultureInfo.InvariantCulture) + suffix;
        }

        /// <summary>4 gives "IV", 1944 "MCMXLIV"; 0 gives "".</summary>
        public static string ConvertNumberToRomanNumeral(int number)
        {
            int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            string result = "";
            for (int i = 0; i < values.Length; i++)
            {
                for (; number >= values[i]; number -= values[i])
                    result += numerals[i];
            }
            return result;
        }

        /// <summary>Counts from 0 like spreadsheet columns: 0 gives "A", 25 "Z", 26 "AA".</summary>
        public static string ConvertNumberToAlphabetNumeral(int number)
        {
            string result = "";
            for (number++; number > 0; number = (number - 1) / 26)
                result = (char)('A' + (number - 1) % 26) + result;
            return result;
        }
    }
}
