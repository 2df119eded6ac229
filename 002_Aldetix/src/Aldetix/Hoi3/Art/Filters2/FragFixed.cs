/*
 * Fragment whose generate returns the string given at construction, whatever counter is passed.
 */
namespace Aldetix.Hoi3.Art.Filters2
{
    public class FragFixed : Fragment
    {
        private readonly string _fixedString;

        public FragFixed(string fixedString)
        {
            _fixedString = fixedString;
        }

        #region Overrides of Fragment

        public override string generate(int counter)
        {
            return _fixedString;
        }

        #endregion
    }
}
