using System;
using System.Collections.Generic;
using App;

namespace FilterEditor
{
    /// <summary>
    /// Case-insensitive substring search over units, kept as a list of matches to step through.
    /// </summary>
    internal class EntitySearch
    {
        private List<Unit> source, matches;
        private int index;
        private bool active, searchNames, searchElements, searchLeaders;
        private string query = "";

        internal EntitySearch()
        { }

        internal void Search(List<Unit> units, HashSet<DisplayMode> modes, string text)
        {
            source = units;
            // Each display mode flag turns on one search field: unit, element or leader names.
            searchNames = modes.Contains(DisplayMode.UnitNames);
            searchElements = modes.Contains(DisplayMode.ElementNames);
            searchLeaders = modes.Contains(DisplayMode.LeaderNames);
            query = text.ToUpperInvariant();

            matches = new List<Unit>();
            foreach (Unit item in source)
            {
                if (item.IsUnit)
                {
                    // An element match adds its superior, not the element itself; the same superior
                    // can be added more than once.
                    if (searchElements && item.Name.ToUpperInvariant().Contains(query))
                    {
                        matches.Add(item.Superior);
                    }
                }
                else if ((searchNames && item.Name.ToUpperInvariant().Contains(query)) || (searchLeaders && item.AssignedLeader.Name.ToUpperInvariant().Contains(query)))
                {
                    matches.Add(item);
                }
            }
            // Starts before the first match, so Current returns null until Step is called.
            index = -1;
            active = true;
        }

        internal void Deactivate()
        {
            active = false;
        }

        public Unit Current()
        {
            Unit ret = null;
            if (active)
            {
                if (index != -1 && matches.Count > 0)
                {
                    ret = matches[index];
                }
            }
            return ret;
        }

        public Unit Step(bool dir)
        {
            Unit ret = null;
            if (active)
            {
                if (matches.Count > 0)
                {
                    // true steps back, false steps forward; both stop at the ends without
                    // wrapping. Before the first step either way lands on the first match.
                    if (dir && index > 0)
                    {
                        index--;
                    }
                    else if (dir == false && index < matches.Count - 1)
                    {
                        index++;
                    }
                    if (index < 0)
                    {
                        index = 0;
                    }
                    ret = matches[index];
                }
            }
            return ret;
        }

        internal List<Unit> GetResults()
        {
            if (matches != null)
            {
                return new List<Unit>(matches);
            }
            return new List<Unit>();
        }
    }
}
