/*
 * Bundles two values of independent types in public, writable fields.
 */
namespace Aldetix.Common.DataTypes
{
    public class Pair<T1, T2>
    {
        public T1 first;
        public T2 second;
    }
}
