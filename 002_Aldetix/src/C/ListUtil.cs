using System.Collections.Generic;

namespace C
{
    public static class ListUtil
    {
        /// <summary>Removes from list every item that toRemove holds.</summary>
        public static void RemoveElementsFromList<T>(List<T> list, List<T> toRemove)
        {
            list.RemoveAll(toRemove.Contains);
        }
    }
}
