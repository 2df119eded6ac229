/*
 * A LayoutContainer whose children are IUnitOrders: plain units are wrapped in FormationMarker at
 * this container's level, every added child receives the container's current terrain style, and
 * SetTerrain and ResizeRecursive push terrain and spacing down through nested containers.
 */
using System.Collections.Generic;
using System.Drawing;
using App;
using App.Units;
using Aldetix.Hoi3.Art.Core;

namespace FilterEditor
{
    internal interface IUnitOrders : IUnitRecord
    {
        void SetTerrain(TerrainKind terrain);
    }

    internal class UnitContainer : LayoutContainer, IUnitRecord, IUnitOrders
    {
        public TerrainKind style;
        /// <summary>
        /// Goes through the List&lt;Unit&gt; overload of AddChildren; style still holds its default
        /// then, so the wrapped markers get the default terrain.
        /// </summary>
        public UnitContainer(List<Unit> units, DisplaySizeProvider layoutMethod, int level)
            : base(layoutMethod, level)
        {
            this.AddChildren(units);
        }

        public UnitContainer(DisplaySizeProvider layoutMethod, int level)
            : base(layoutMethod, level)
        {
        }

        private bool showFrames = true;

        /// <summary>
        /// Whether the markers in this container draw their frames (outline and badge corners).
        /// </summary>
        public bool ShowsFrames()
        {
            return showFrames;
        }

        public void SetShowFrames(bool value)
        {
            showFrames = value;
        }

        public void SetTerrain(TerrainKind terrain)
        {
            // The foreach casts each child to IUnitOrders, so a child added through the base class
            // without that interface raises InvalidCastException here.
            foreach (IUnitOrders m in children)
            {
                m.SetTerrain(terrain);
            }
            style = terrain;
        }

        /// <summary>
        /// Nested UnitContainers are resized before this one, so the whole subtree ends up with the
        /// same spacing.
        /// </summary>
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

        /// <summary>
        /// Attaching also detaches the item from a previous LayoutContainer parent and gives it
        /// this view; the current style is applied afterwards.
        /// </summary>
        internal void AddUnitItem(IUnitOrders item)
        {
            this.AddChild(item);
            item.SetTerrain(style);
        }

        /// <summary>
        /// Attaches first, then styles and resizes; resize passes this layout's spacing down the
        /// whole attached subtree. A null container is ignored.
        /// </summary>
        internal void AttachContainer(UnitContainer container, bool applyStyle, bool resize)
        {
            if (container != null)
            {
                this.AddChild(container);
                if (applyStyle)
                {
                    container.SetTerrain(style);
                }
                if (resize)
                {
                    container.ResizeRecursive(algorithm.GetDefaultSize());
                }
            }
        }
    }
}
