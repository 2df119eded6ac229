using System;
using System.Collections.Generic;

namespace FilterEditor
{
    /// <summary>
    /// Raised by a MapView when a click or a box picks items: the items now picked, and Moved when
    /// that changed what was picked before (Blocked when it did not).
    /// </summary>
    public class MapSelectionEventArgs : EventArgs
    {
        private List<IUnitRecord> items;
        private MoveResult result;

        public MapSelectionEventArgs(List<IUnitRecord> items, MoveResult result)
        {
            this.items = items;
            this.result = result;
        }

        public List<IUnitRecord> GetItems()
        {
            return items;
        }

        public MoveResult GetResult()
        {
            return result;
        }
    }
}
