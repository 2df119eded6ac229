using System.Collections.Generic;
using App.Units;
using Aldetix.Hoi3.Art.Core;
using FilterEditor;

namespace App
{
    /// <summary>
    /// The OOB view: the formations as an org chart on the main map (TreeLayout: each superior
    /// centred over its subordinates, top-level trees wrapping at the map's width) and, on the
    /// eight tab maps, the units of each level as cards in rows.
    /// </summary>
    class HierarchyView : ViewState
    {
        internal UnitContainer Theatres, ArmyGroups, Armies, Corps, Divisions, Brigades, Air, Naval;

        internal HierarchyView(MapViewContext context, SymbolSheet symbols)
            : base(context, symbols)
        {
        }

        protected override void Initialize()
        {
            root = CreateRoot(symbols.ArmySymbols, new TreeLayout(), MainLevel, context.PrimaryFilter, MapMargin);
        }

        /// <summary>
        /// The tree needs each formation right after its superior (depth-first order); the tabs
        /// take the formations by level.
        /// </summary>
        protected override void Execute()
        {
            List<Unit> formations = DepthFirst(Formations(context.AllElements));
            root.AddChildren(formations);
            // Left: the army group HQs stand in a column of their own, left of the tree.
            foreach (Unit formation in formations)
            {
                if (Unit.ArmyGroupHqsLeft && formation.Formation == FormationType.armygroup)
                {
                    formation.Slots[MainLevel].SetFlags(1);
                }
            }

            Theatres = CreateTab(symbols.NavySymbolsAlt, 0);
            ArmyGroups = CreateTab(symbols.AirSymbols, 1);
            Armies = CreateTab(symbols.AirSymbolsAlt, 2);
            Corps = CreateTab(symbols.ArmyFlags, 3);
            Divisions = CreateTab(symbols.ArmyFlagsAlt, 4);
            Brigades = CreateTab(symbols.SupplySymbols, 5);
            Air = CreateTab(symbols.SupplySymbolsAlt, 6);
            Naval = CreateTab(symbols.FuelSymbols, 7);
            foreach (Unit formation in formations)
            {
                AddToTab(formation);
            }
        }

        private UnitContainer CreateTab(MapView map, int index)
        {
            return CreateRoot(map, new BoundedLayoutBase(), FirstTabLevel + index, context.SecondaryFilter, SideMapMargin);
        }

        private void AddToTab(Unit unit)
        {
            // A division of a single brigade is listed with the brigades.
            UnitContainer tab = unit.IsSingleDivision() ? Brigades : TabOf(unit.Formation);
            // A unit shows once in its tab, even when it is reached twice.
            if (tab != null && unit.Slots[tab.level] == null)
            {
                tab.AddUnit(unit);
            }
        }

        private UnitContainer TabOf(FormationType type)
        {
            switch (type)
            {
                case FormationType.theatre:
                    return Theatres;
                case FormationType.armygroup:
                    return ArmyGroups;
                case FormationType.army:
                    return Armies;
                case FormationType.corps:
                    return Corps;
                case FormationType.division:
                    return Divisions;
                case FormationType.air:
                    return Air;
                case FormationType.navy:
                    return Naval;
            }
            return null;
        }
    }
}
