/*
 * Fragment that passes the counter straight to its GenerateNumeral delegate and returns that
 * delegate's string, so output can change with each counter.
 */
namespace Aldetix.Hoi3.Art.Filters2
{
    public class FragSmartGen : Fragment
    {
        private readonly GenerateNumeral _generator;

        public FragSmartGen(GenerateNumeral generator)
        {
            _generator = generator;
        }

        #region Overrides of Fragment

        public override string generate(int counter)
        {
            return _generator(counter);
        }

        #endregion
    }
}
