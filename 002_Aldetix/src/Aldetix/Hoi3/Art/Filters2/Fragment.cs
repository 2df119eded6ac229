/*
 * Base for text pieces: each subclass turns a counter into a string through generate.
 */
namespace Aldetix.Hoi3.Art.Filters2
{
    public abstract class Fragment
    {
        public abstract string generate(int counter);
    }
}
