namespace Aldetix.Hoi3.Art.Utils
{
    /// <summary>
    /// Picks parts out of unit names: a nickname or other text enclosed by a tag character, and
    /// single words.
    /// </summary>
    public static class TextTools
    {
        /// <summary>
        /// The text between the first and the last tagChar, e.g. "Das Reich" from
        /// "2. Div. \"Das Reich\"" with '"'; "" when tagChar occurs less than twice.
        /// </summary>
        public static string getSubStr(string str, char tagChar)
        {
            int start = str.IndexOf(tagChar);
            int end = str.LastIndexOf(tagChar);
            return start != end ? str.Substring(start + 1, end - start - 1) : "";
        }

        /// <summary>
        /// Word wordNumber (counted from 1) of str split at separator. A number past the end gives
        /// the last word, a number below 1 gives "".
        /// </summary>
        public static string getStrFromWord(string str, char separator, int wordNumber)
        {
            string[] words = str.Split(separator);
            if (wordNumber > words.Length)
                wordNumber = words.Length;
            return wordNumber > 0 ? words[wordNumber - 1] : "";
        }

        /// <summary>
        /// The nickname with its tag characters, e.g. "'Wien'" from "2. Div. 'Wien'" with '\'', so
        /// that it can be put back into a new name as it was; "" when there is none.
        /// </summary>
        public static string getNickname(string name, char tagChar)
        {
            int start = name.IndexOf(tagChar);
            int end = name.LastIndexOf(tagChar);
            return start != end ? name.Substring(start, end - start + 1) : "";
        }

        /// <summary>
        /// The name without its nickname and without the one space before it, e.g. "2. Div." from
        /// "2. Div. 'Wien'", as NameGenerator.generateWithoutNickname builds names.
        /// </summary>
        public static string disableNickname(string name, char tagChar)
        {
            string nickname = getNickname(name, tagChar);
            if (nickname.Length == 0)
                return name;
            int start = name.IndexOf(tagChar);
            if (start > 0 && name[start - 1] == ' ')
                start--;
            return name.Remove(start, name.IndexOf(tagChar) + nickname.Length - start);
        }
    }
}
