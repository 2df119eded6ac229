using System.Collections.Generic;
using System.Drawing;
using App;
using App.Units;
using Aldetix.Hoi3.Art.Core;

namespace FilterEditor
{
    /// <summary>
    /// Container that builds FormationMarker children from units and passes its terrain style on to
    /// every child it takes.
    /// </summary>
    internal class UnitContainer : LayoutContainer, IUnitRecord, IUnitOrders
    {
        public TerrainKind style;
        public UnitContainer(List<Unit> units, DisplaySizeProvider layoutMethod, int layoutGap)
            : base(layoutMethod, layoutGap)
        {
            this.AddChildren(units);
        }

        public UnitContainer(DisplaySizeProvider layoutMethod, int layoutGap)
            : base(layoutMethod, layoutGap)
        {
        }

        private bool filterEnabled = true;

        /// <summary>
        /// Hides the base ChildCount and returns the filter flag rather than a count.
        /// </summary>
        public bool ChildCount()
        {
            return filterEnabled;
        }

        /// <summary>
        /// Hides the base SetFilterActive and sets only this class's flag, not the subtree.
        /// </summary>
        public void SetFilterActive(bool value)
        {
            filterEnabled = value;
        }

        public void SetTerrain(TerrainKind terrain)
        {
            // Every child must implement IUnitOrders, or the foreach cast throws.
            foreach (IUnitOrders m in children)
            {
                m.SetTerrain(terrain);
            }
            style = terrain;
        }

        public void ResizeRecursive(Size spacing)
        {
            foreach (IUnitOrders m in children)
            {
                UnitContainer am = m as UnitContainer;
                if (am != null)
                {
                    am.ResizeRecursive(spacing);
                }
            }
            algorithm.SetSize(spacing);
        }

        internal void AddChildren(List<Unit> units)
        {
            foreach (Unit m in units)
            {
                this.AddUnitItem(new FormationMarker(m, level));
            }
        }

        internal override void AddChildren(List<IUnitRecord> l)
        {
            foreach (IUnitOrders m in l)
            {
                this.AddUnitItem(m);
            }
        }


        internal void AddUnit(Unit unit)
        {
            this.AddUnitItem(new FormationMarker(unit, level));
        }

        internal void AddUnitItem(IUnitOrders before)
        {
            this.AddChild((IUnitRecord)before);
            before.SetTerrain(style);
        }

        /// <summary>
        /// Attaches first, then styles and resizes; resize passes this layout's spacing down the
        /// whole attached subtree.
        /// </summary>
        internal void AttachContainer(UnitContainer container, bool applyStyle, bool resize)
        {
            this.AddChild((IUnitRecord)container);
            if (applyStyle)
            {
                container.SetTerrain(style);
            }
            if (container != null)
            {
                if (resize)
                {
                    container.ResizeRecursive(algorithm.GetDefaultSize());
                }
            }
        }

        /// <summary>
        /// Returns the child at index, or null past the end; a negative index throws.
        /// </summary>
        internal IUnitRecord ArrangeChildren(int index)
        {
            if (index >= children.Count)
            {
                return null;
            }
            return children[index];
        }
    }
}
