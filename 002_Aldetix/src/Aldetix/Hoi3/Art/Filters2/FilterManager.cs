/*
 * Keeps one process-wide rule list used to classify units, together with the folder and file name
 * it came from and a revision counter. The add, insert, remove, exchange and replace methods
 * change the list, bump the revision and then revalidate each rule against the whole set. Units
 * stamped with an older revision are therefore matched again. classifyUnits groups units by
 * formation level and matches the lower levels first. getMatchingFilter walks the list in order,
 * so a rule's position is its priority.
 */
using System.Collections.Generic;
using Aldetix.Hoi3.Art.Core;
using App;

namespace Aldetix.Hoi3.Art.Filters2
{
    internal class FilterManager
    {
        /// <summary>
        /// The Filters getter hands out this same list. Changes made directly to the returned list
        /// do not bump the revision or revalidate; the methods below do both.
        /// </summary>
        private static List<Filter> _filters = new List<Filter>();
        /// <summary>
        /// Starts at 1 and is bumped by every structural edit. A unit whose FilterRevision differs
        /// from it gets evaluated again.
        /// </summary>
        static int _filterRev = 1;
        /// <summary>
        /// AllowModify compares the current file name with this constant.
        /// </summary>
        public const string defaultFiltersFn = "fs_default.xml";
        public const string customFiltersFn = "fs_custom.xml";
        
        private static string _path;
        private static string _fn;

        public static string Path
        {
            get { return _path; }
        }

        public static string FileName
        {
            get { return _fn; }
        }

        public static List<Filter> Filters
        {
            get { return _filters; }
            // Replacing the whole list revalidates it, because rules check themselves against the
            // full set.
            set 
            {
                _filters = value;
                changeRevision();
                validateFilters();
            }
        }

        private FilterManager() { }

        /// <summary>
        /// Starts a blank set at the given location. Unlike load, it neither bumps the revision nor
        /// validates, so units stamped earlier keep their stored match hash.
        /// </summary>
        internal static void createEmptyFilterSet(string path, string fn)
        {
            _path = path;
            _fn = fn;
            _filters = new List<Filter>();
        }

        /// <summary>
        /// Writes the factory set to defaultPath joined with defaultFn and stores that combined
        /// path as the configured filter set. _path and _fn are not changed here.
        /// </summary>
        public static void createDefaultFilterSet(string defaultPath, string defaultFn)
        {
            List<Filter> defaultFilters;
            FilterFactory.createDefaultFilters(out defaultFilters);
            _filters = defaultFilters;
            var p = System.IO.Path.Combine(defaultPath, defaultFn);
            Filter.SerializeFilters(_filters, p);
            InternalSettings.Settings.FilterSet = p;            
        }

        /// <summary>
        /// Remembers path and fn so that save() writes back to the same file. The revision bump
        /// makes every stamped unit be matched again.
        /// </summary>
        public static void load(string path, string fn)
        {
            string p = System.IO.Path.Combine(path, fn);
            C.AppLog.Logger.Debug("Loading filters from "+ p);
            _filters = Filter.DeserializeFilters(p);
            _path = path;
            _fn = fn;
            changeRevision();
            validateFilters();
        }

        internal static void save()
        {
            string p = System.IO.Path.Combine(_path, _fn);
            Filter.SerializeFilters(_filters, p);
            C.AppLog.Logger.Debug("Saved filters to " + p);
        }

        public static void addFilter(Filter filter)
        {
            _filters.Add(filter);
            changeRevision();
            validateFilters();
        }

        public static void insertFilter(Filter before, Filter filter)
        {
            // before must be in the list: otherwise IndexOf returns -1 and Insert throws
            // ArgumentOutOfRangeException. The new rule takes before's index, so it is tried just
            // ahead of before.
            int x = _filters.IndexOf(before);
            _filters.Insert(x, filter);
            changeRevision();
            validateFilters();
        }

        public static void removeFilter(Filter filter)
        {
            _filters.Remove(filter);
            changeRevision();
            validateFilters();
        }

        internal static void exchangeFilters(Filter filter1, Filter filter2)
        {
            int i1, i2;
            // Swapping positions swaps the two rules' priority. Both rules must be present,
            // because an index of -1 makes the list indexer throw.
            i1 = _filters.IndexOf(filter1);
            i2 = _filters.IndexOf(filter2);
            _filters[i1] = filter2;
            _filters[i2] = filter1;
            changeRevision();
            validateFilters();
        }
        
        /// <summary>
        /// Returns "Name | template" for each rule that has a non-empty template for country and
        /// targets formation, in list order and without exact duplicates. The formation is matched
        /// through its enum value as text, so a FormationType with value 2 is looked for as "2" in
        /// TargetFormations.
        /// </summary>
        internal static List<string> getNameAndTemplateFromAll(string country, FormationType formation)
        {
            var list = new List<string>();
            foreach (var item in _filters)
            {
                string s = item.getTemplateString(country);

                if (s.Length > 0)
                {
                    s = item.Name + " | " + s;
                    if (!list.Contains(s))
                    {
                        if (item.TargetFormations.Contains( ((int)formation).ToString() ))
                        {
                            list.Add(s);
                        }
                    }
                }
            }
            return list;
        }

        public static void changeRevision()
        {
            _filterRev++;
        }

        public static void validateFilters()
        {
            foreach (var item in _filters)
            {
                item.validate(_filters);
            }
        }

        internal static void classifyUnits(List<Unit> units)
        {
            // Index 4 collects any formation not named in the branches below.
            List<Unit>[] unitLevels = new List<Unit>[5];// divisions/air/navy, corps, armies, army groups, 
            for (int i = 0; i < unitLevels.Length; i++)
            {
                unitLevels[i] = new List<Unit>();
            }
            foreach (var item in units)
            {
                if (item.Formation == FormationType.division || item.Formation == FormationType.air || item.Formation == FormationType.navy)
                {
                    unitLevels[0].Add(item);
                }
                else if (item.Formation == FormationType.corps)
                {
                    unitLevels[1].Add(item);
                }
                else if (item.Formation == FormationType.army)
                {
                    unitLevels[2].Add(item);
                }
                else if (item.Formation == FormationType.armygroup)
                {
                    unitLevels[3].Add(item);
                }
                else
                {
                    unitLevels[4].Add(item);
                }
            }
            // Buckets are processed in index order: divisions, air and navy groups before corps,
            // corps before armies, and armies before army groups. In the default set, corps and
            // army rules name the ids of lower-level rules, so the lower levels are matched first.
            foreach (var x in unitLevels)
            {
                foreach (var item in x)
                {
                    // Units already stamped with the current revision are skipped. The return
                    // value is not used here; the effect that matters is the stamp and TypeHash
                    // that the call leaves on non-IsUnit units.
                    if (item.FilterRevision != _filterRev)
                    {
                        getMatchingFilter(item);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first rule whose expression accepts the unit, or null if none does. A match
        /// of a non-IsUnit entry records the rule's id hash and stamps the unit with the current
        /// revision; IsUnit entries keep their type hash and are evaluated each time. With a
        /// current stamp, the rule is looked up again by that stored hash instead of being
        /// evaluated.
        /// </summary>
        internal static Filter getMatchingFilter(Unit unit)
        {
            Filter filter = null;
            if (unit.FilterRevision != _filterRev)
            {
                foreach (Filter f in _filters)
                {
                    // The first accepting rule wins. With an empty list, or when no rule accepts
                    // the unit, filter stays null and the unit is not stamped, so it is evaluated
                    // again on the next call.
                    if (f.evaluate(unit))
                    {
                        filter = f;
                        if (!unit.IsUnit)
                        {
                            unit.TypeHash = f.FilterIdHash;
                            unit.FilterRevision = _filterRev;
                        }
                        break;
                    }
                }
            }
            else 
            {
                foreach (Filter f in _filters)
                {
                    // Returns the first rule carrying the stored hash, or null if no rule in the
                    // current list has it.
                    if (f.FilterIdHash == unit.TypeHash)
                    {
                        filter = f;
                        break;
                    }
                }
            }
            return filter;
        }


        /// <summary>
        /// Tries F00000, F00001 and so on, and returns the first id that no other rule uses. filter
        /// itself is ignored, so a rule holding F00000 that no other rule shares gets F00000 back.
        /// Example: if other rules hold F00000 and F00001, the result is F00002.
        /// </summary>
        internal static string getUniqueFilterId(Filter filter)
        {
            int k = 0;
            string fid;
            bool success;
            do
            {
                success = true;
                fid = "F" + k.ToString("D5");
                foreach (Filter f in _filters)
                {
                    if (f.FilterId == fid && f != filter)
                    {
                        success = false;
                        break;
                    }
                }
                k++;
            } while (!success);
            return fid;
        }

        internal static void replaceFilter(Filter filter, Filter newFilter)
        {
            // filter must be present; otherwise the -1 index makes setFilter throw.
            int i = _filters.IndexOf(filter);
            setFilter(i, newFilter);
        }

        /// <summary>
        /// Replaces in place, so the rule keeps its priority. index must be in range.
        /// </summary>
        internal static void setFilter(int index, Filter newFilter)
        {
            _filters[index] = newFilter;
            changeRevision();
            validateFilters();
        }

        internal static bool AllowModify
        {
            get 
            {
                // Exact, case-sensitive comparison of the bare file name, so only a set whose file
                // name is exactly fs_default.xml is reported as not modifiable.
                return _fn != defaultFiltersFn;
            }
        }
    }
}
