/*
 * Fragment whose generate returns the nickname given at construction regardless of counter; the
 * tag character is stored alongside it in the instance.
 */
namespace Aldetix.Hoi3.Art.Filters2
{
    internal class FragNickname : Fragment
    {
        private readonly string _nickname;
        private readonly char _tagChar;

        public FragNickname(string nickname, char tagChar)
        {
            _nickname = nickname;
            _tagChar = tagChar;
        }

        #region Overrides of Fragment

        public override string generate(int counter)
        {
            return _nickname;
        }

        #endregion
    }
}
