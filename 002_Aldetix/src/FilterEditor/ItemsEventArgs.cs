/*
 * Event data that carries a list of units for UnitChangedHandler. The list is stored as it was
 * passed in, so handlers receive the same list object that the raiser holds.
 */
#region Using

using System;
using System.Collections.Generic;
using App;

#endregion

namespace FilterEditor
{
    #region UnitChangedHandler (delegate)
    internal delegate void UnitChangedHandler(object sender, ItemsEventArgs e);
    #endregion

    public class ItemsEventArgs : EventArgs
    {
        private List<Unit> items;
        public ItemsEventArgs(List<Unit> items)
        {
            this.items = items;
        }

        #region Properties

        public List<Unit> Items
        {
            get { return this.items; }
        }

        #endregion
    }

}
