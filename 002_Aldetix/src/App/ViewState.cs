using System;
using System.Collections.Generic;
using System.Drawing;
using App.Units;
using Aldetix.Hoi3.Art.Core;
using FilterEditor;

namespace App
{
    /// <summary>
    /// One way of showing the country's units on the main window's maps (SymbolSheet). The main map
    /// (ArmySymbols) gets its root container from Initialize and its units from Execute, the hooks
    /// the views override; every view also shows the undeployed units (ArmySymbolsAlt) and keeps
    /// the selection map's root (NavySymbols) for its owner to fill. Each map puts its markers on a
    /// slot level of its own (Unit.Slots): the levels below.
    /// </summary>
    class ViewState
    {
        internal const int MainLevel = 0;
        internal const int UndeployedLevel = 1;
        internal const int SelectionLevel = 2;
        /// <summary>
        /// The tab maps take one level each from here on.
        /// </summary>
        internal const int FirstTabLevel = 3;
        /// <summary>
        /// Room between a map's edge and its root container.
        /// </summary>
        protected const int MapMargin = 20;
        protected const int SideMapMargin = 4;

        protected MapViewContext context;
        protected SymbolSheet symbols;
        /// <summary>
        /// Root container of the main map.
        /// </summary>
        protected UnitContainer root;
        /// <summary>
        /// Containers built below the roots (groups, province frames).
        /// </summary>
        protected List<UnitContainer> containers = new List<UnitContainer>();
        private List<UnitContainer> roots = new List<UnitContainer>();
        /// <summary>
        /// Root of the selection map, empty until the owner adds the selected units.
        /// </summary>
        internal UnitContainer SelectionContainer;

        internal ViewState(MapViewContext context, SymbolSheet symbols)
        {
            this.context = context;
            this.symbols = symbols;
            // Markers of an earlier view must not be found through the units any more.
            ClearSlots(context.AllElements);
            ClearSlots(context.VisibleElements);
            ClearSlots(context.SelectedElements);
            Initialize();
            Execute();
            UnitContainer undeployed = CreateRoot(symbols.ArmySymbolsAlt, new BoundedLayoutBase(), UndeployedLevel, context.SecondaryFilter, SideMapMargin);
            if (context.SelectedElements != null)
            {
                undeployed.AddChildren(context.SelectedElements);
            }
            SelectionContainer = CreateRoot(symbols.NavySymbols, new BoundedLayoutBase(), SelectionLevel, context.TertiaryFilter, SideMapMargin);
            LayOut();
        }

        /// <summary>
        /// Builds the main map's root container: by default rows of cards as wide as the map.
        /// </summary>
        protected virtual void Initialize()
        {
            root = CreateRoot(symbols.ArmySymbols, new BoundedLayoutBase(), MainLevel, context.PrimaryFilter, MapMargin);
        }

        /// <summary>
        /// Fills the main map; by default it stays empty.
        /// </summary>
        protected virtual void Execute()
        {
        }

        /// <summary>
        /// Empties the view before it is dropped or filled again: its containers let go of their
        /// markers (which leave their units' slots); the containers stay where they are. The maps
        /// are laid out again.
        /// </summary>
        internal virtual void Refresh()
        {
            foreach (UnitContainer container in roots)
            {
                ReleaseMarkers(container);
            }
            foreach (UnitContainer container in containers)
            {
                ReleaseMarkers(container);
            }
            LayOut();
        }

        private static void ReleaseMarkers(UnitContainer container)
        {
            foreach (IUnitRecord item in container.Children())
            {
                FormationMarker marker = item as FormationMarker;
                if (marker != null && marker.Formation != null)
                {
                    marker.Release();
                }
            }
            container.Children().RemoveAll(item => item is FormationMarker);
        }

        /// <summary>
        /// Lays every map of the sheet out again at its width.
        /// </summary>
        protected void LayOut()
        {
            MapView[] maps = { symbols.ArmySymbols, symbols.ArmySymbolsAlt, symbols.NavySymbols, symbols.NavySymbolsAlt,
                symbols.AirSymbols, symbols.AirSymbolsAlt, symbols.ArmyFlags, symbols.ArmyFlagsAlt,
                symbols.SupplySymbols, symbols.SupplySymbolsAlt, symbols.FuelSymbols };
            foreach (MapView map in maps)
            {
                if (map != null)
                {
                    map.RefreshLayout();
                }
            }
        }

        /// <summary>
        /// A root container for the map (which may be missing: the container is built anyway),
        /// showing cards of the given style spaced for them (context.ZoomSizes), margin away from
        /// the map's edge.
        /// </summary>
        protected UnitContainer CreateRoot(MapView map, DisplaySizeProvider layout, int level, TerrainKind style, int margin)
        {
            UnitContainer container = new UnitContainer(layout, level);
            container.SetOffsetX(margin);
            container.SetOffsetY(margin);
            container.SetTerrain(style);
            if (context.ZoomSizes != null && (int)style < context.ZoomSizes.Length && !context.ZoomSizes[(int)style].IsEmpty)
            {
                container.ResizeRecursive(context.ZoomSizes[(int)style]);
            }
            if (map != null)
            {
                map.SetRoot(container);
            }
            roots.Add(container);
            return container;
        }

        /// <summary>
        /// Fills the main map with one framed, labelled group per key: the divisions and the air
        /// and naval formations that share the key, in a grid. A unit key is labelled with its
        /// name; units without a key share the group noKey. Groups come in the order of their
        /// first unit.
        /// </summary>
        protected void FillGroups(Func<Unit, object> keyOf, string noKey)
        {
            Dictionary<object, UnitContainer> groups = new Dictionary<object, UnitContainer>();
            foreach (Unit unit in context.AllElements)
            {
                if (unit.Formation == FormationType.division || unit.Formation == FormationType.air || unit.Formation == FormationType.navy)
                {
                    object key = keyOf(unit) ?? noKey;
                    UnitContainer group;
                    if (!groups.TryGetValue(key, out group))
                    {
                        Unit keyUnit = key as Unit;
                        group = new UnitContainer(new GridLayout(Rectangle.FromLTRB(5, 23, 5, 7)), MainLevel);
                        group.SetLabel(true, keyUnit != null ? keyUnit.Name : key.ToString(), null, null);
                        group.SetBorder(true, null);
                        root.AttachContainer(group, true, false);
                        containers.Add(group);
                        groups.Add(key, group);
                    }
                    group.AddUnit(unit);
                }
            }
        }

        /// <summary>
        /// The units that are formations (not regiments, wings or ships), in the given order.
        /// </summary>
        protected static List<Unit> Formations(List<Unit> units)
        {
            List<Unit> result = new List<Unit>();
            foreach (Unit unit in units)
            {
                if (!unit.IsUnit)
                {
                    result.Add(unit);
                }
            }
            return result;
        }

        /// <summary>
        /// The units in depth-first order: each one followed by its subordinates among them, in
        /// their given order. Units whose superior is not among them start a tree of their own.
        /// </summary>
        protected static List<Unit> DepthFirst(List<Unit> units)
        {
            HashSet<Unit> members = new HashSet<Unit>(units);
            Dictionary<Unit, List<Unit>> subordinates = new Dictionary<Unit, List<Unit>>();
            List<Unit> tops = new List<Unit>();
            foreach (Unit unit in units)
            {
                if (unit.Superior != null && members.Contains(unit.Superior))
                {
                    List<Unit> list;
                    if (!subordinates.TryGetValue(unit.Superior, out list))
                    {
                        list = new List<Unit>();
                        subordinates.Add(unit.Superior, list);
                    }
                    list.Add(unit);
                }
                else
                {
                    tops.Add(unit);
                }
            }
            List<Unit> ordered = new List<Unit>();
            foreach (Unit top in tops)
            {
                AddSubtree(top, subordinates, ordered);
            }
            return ordered;
        }

        private static void AddSubtree(Unit unit, Dictionary<Unit, List<Unit>> subordinates, List<Unit> ordered)
        {
            ordered.Add(unit);
            List<Unit> list;
            if (subordinates.TryGetValue(unit, out list))
            {
                foreach (Unit subordinate in list)
                {
                    AddSubtree(subordinate, subordinates, ordered);
                }
            }
        }

        private static void ClearSlots(List<Unit> units)
        {
            if (units != null)
            {
                Unit.ClearSlots(units);
            }
        }
    }
}
