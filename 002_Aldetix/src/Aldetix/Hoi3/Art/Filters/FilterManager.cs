/*
 * Keeps the program's current filter list, with the folder and file name it came from, and moves
 * it to and from XML. Load reads and compiles a file, records it as current and validates every
 * filter; Save writes the current list back to the same place. CreateDefaultFilters writes a stock
 * filter set to disk and points the settings at it. The template queries list per-country
 * templates from the current filters, so Load or CreateAndUseEmptyFilterSet must run before Save
 * or any query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Aldetix.Hoi3.Art.Core;
using ART.HOI3;

namespace Aldetix.Hoi3.Art.Filters
{
    class FilterManager
    {
        /// <summary>
        /// Static state shared across the program. It stays null until Load or
        /// CreateAndUseEmptyFilterSet runs.
        /// </summary>
        internal static List<Filter> filters;
        static string path;
        static string fn;

        private FilterManager()
        {
        }

        internal static string Path
        {
            get { return path; }
        }

        internal static string FileName
        {
            get { return fn; }
        }

        internal static void CreateDefaultFilters(string defaultPath, string defaultFn)
        {
            // This local list, like the local fn below, hides the static field. The defaults are
            // only written to the file and recorded in the settings; the current filter set is
            // left unchanged.
            List<Filter> filters = new List<Filter>();
            // Each composition string is the min and max child counts followed by terms.
            // "2,5+1LARM-5ARM" allows 2 to 5 children with at least one LARM and no ARM, because a
            // not count equal to the size drops ARM's max to 0.
            filters.Add(createFilter("Light Armored Division", "larmdiv", "[***]%n$. L. Armored Div.[GER]%n$. L. Panzer Div.", FormationType.division, "2,5+1LARM-5ARM"));
            filters.Add(createFilter("Medium Armored Division", "armdiv", "[***]%n$. M. Armored Div.[GER]%n$. Panzer Div.", FormationType.division, "2,5+1ARM"));
            filters.Add(createFilter("Mechanized Division", "mecdiv", "[***]%n$. Mech. Inf. Div.[GER]%n$. Pz. Gren. Div.", FormationType.division, "2,5+1MEC-5LARM-5ARM"));
            filters.Add(createFilter("Motorized Division", "motdiv", "[***]%n$. Mot. Inf. Div.[GER]%n$. Mot. Inf. Div.", FormationType.division, "2,5+1MOT-5LARM-5ARM-5MEC"));
            filters.Add(createFilter("Pioneer Division", "piodiv", "[***]%n$. Pioneer Div.[GER]%n$. Pionier Div.", FormationType.division, "2,5+1INF-5GAR-5MIL+1ENG"));
            filters.Add(createFilter("Infantry Division", "infdiv", "[***]%n$. Inf. Div.[GER]%n$. Inf. Div.", FormationType.division, "2,5+1INF-5GAR-5MIL-5POL"));
            // The largest can count, 5, zeroes every other type's max. Only POL, INF, MIL and GAR
            // may appear, and the must pass leaves exactly one POL.
            filters.Add(createFilter("Security Division", "secdiv", "[***]%n$. Security Div.[GER]%n$. Sicherungs-Div.", FormationType.division, "2,5+1POL#5INF#5MIL#5GAR"));
            filters.Add(createFilter("Garrison Division", "gardiv", "[***]%n$. Garrison Div.[GER]%n$. Garnisons-Div.", FormationType.division, "2,5+1GAR#5MIL#5GAR#5INF"));
            filters.Add(createFilter("Militia Division", "mildiv", "[***]%n$. Militia Div.[GER]%n$. Miliz Div.", FormationType.division, "2,5+1MIL#5MIL"));
            filters.Add(createFilter("Marines Division", "mardiv", "[***]%n$. Marines Div.[GER]%n$. Marine Div.", FormationType.division, "2,5+1MAR#5MAR"));
            filters.Add(createFilter("Airborne Division", "abdiv", "[***]%n$. Airborne Div.[GER]%n$. Fallschirmjäger Div.", FormationType.division, "2,5+1PAR#5PAR"));
            filters.Add(createFilter("Mountain Division", "mtndiv", "[***]%n$. Mountaineer Div.[GER]%n$. Gebirgsjäger Div.", FormationType.division, "2,5+1MTN#5MTN"));
            // With no terms, any division with 2 to 5 children matches.
            filters.Add(createFilter("Generic Division", "gendiv", "[***]%n$. Div.[GER]%n$. Div.", FormationType.division, "2,5"));
            filters.Add(createFilter("Corps", "corps", "[***]%r$. Corps[GER]%r$. Armeekorps", FormationType.corps, "1,5"));
            filters.Add(createFilter("Army", "army", "[***]%o$ Army[GER]%n$. Armee", FormationType.army, "1,5"));
            filters.Add(createFilter("Army Group", "armygrp", "[***]%o$. Army Group[GER]Heeresgruppe %c$", FormationType.armygroup, "1,5"));
            filters.Add(createFilter("Carrier Fleet", "ctf", "[***]%o$ Carrier Fleet[GER]%n$. Trägerflotte", FormationType.navy, "1,36+1CV"));
            filters.Add(createFilter("Battle Fleet", "sag", "[***]%o$ Battle Fleet[GER]%n$. Schlachtflotte", FormationType.navy, "1,36+1BB"));
            filters.Add(createFilter("ASW Fleet", "asw", "[***]%o$ ASW Fleet[GER]%n$. U-Jagd-Flotte", FormationType.navy, "1,36+1DD#36DD#36CL#36CVL"));
            // Nothing is required without a must term, but the can term still limits the fleet to
            // 1 to 36 SS.
            filters.Add(createFilter("Submarine Fleet", "subpack", "[***]%o$ Submarine Fleet[GER]%a$. U-Boot-Flotte", FormationType.navy, "1,36#36SS"));
            filters.Add(createFilter("Interceptors", "intgroup", "[***]%o$ Interceptor Group[GER]Jagdfliegerkorps %n$", FormationType.air, "1,4#4INTF"));
            filters.Add(createFilter("Tactical Bombers", "tacgroup", "[***]%o$ Bomber Group[GER]Kampffliegerkorps %n$", FormationType.air, "1,4#4TAC"));
            filters.Add(createFilter("Close Air Support", "casgroup", "[***]%o$ CAS Group[GER]Schlachtfliegerkorps %n$", FormationType.air, "1,4#4CAS"));
            filters.Add(createFilter("Strategic Bombers", "stratgroup", "[***]%o$ Strategic Bomber Group[GER]Großbomberkorps %n$", FormationType.air, "1,4#4STR"));
            filters.Add(createFilter("Multirole Fighters", "mrgroup", "[***]%o$ Fighter Group[GER]Mz.fliegerkorps %n$", FormationType.air, "1,4#4FTR"));
            // "1,1" with a must term means exactly one child, of that type.
            filters.Add(createFilter("Light Armored Brigade", "larmbde", "[***]L. Armored Brig. %n$[GER]L. Panzer Reg. %n$", FormationType.regiment, "1,1+1LARM"));
            filters.Add(createFilter("Medium Armored Brigade", "marmbde", "[***]M. Armored Brig. %n$[GER]Panzer Reg. %n$", FormationType.regiment, "1,1+1ARM"));
            filters.Add(createFilter("Mechanized Brigade", "mecbde", "[***]Mech. Inf. Brig. %n$[GER]Pz. Grenadier Reg. %n$", FormationType.regiment, "1,1+1MEC"));
            filters.Add(createFilter("Motorized Brigade", "motbde", "[***]Mot. Inf. Brig. %n$[GER]Mot. Inf. Reg. %n$", FormationType.regiment, "1,1+1MOT"));
            filters.Add(createFilter("Engineer Brigade", "engbde", "[***]Engineer Brig. %n$[GER]Pionier Reg. %n$", FormationType.regiment, "1,1+1ENG"));
            filters.Add(createFilter("Infantry Brigade", "infbde", "[***]Infantry  Brig. %n$[GER]Infanterie Reg. %n$", FormationType.regiment, "1,1+1INF"));
            filters.Add(createFilter("Police Brigade", "polbde", "[***]MP Brigade %n$[GER]Sicherungs-Reg. %n$", FormationType.regiment, "1,1+1POL"));
            filters.Add(createFilter("Garrison Brigade", "garbde", "[***]Garrison Brig. %n$[GER]Garnisons-Reg. %n$", FormationType.regiment, "1,1+1GAR"));
            filters.Add(createFilter("Militia Brigade", "milbde", "[***]Militia Brig. %n$[GER]Reserve Reg. %n$", FormationType.regiment, "1,1+1MIL"));
            filters.Add(createFilter("Marines Brigade", "marbde", "[***]Marines Brig. %n$[GER]Marine Reg. %n$", FormationType.regiment, "1,1+1MAR"));
            filters.Add(createFilter("Airborne Brigade", "abbde", "[***]Airborne Brig. %n$[GER]Fallschirmjäger Reg. %n$", FormationType.regiment, "1,1+1PAR"));
            filters.Add(createFilter("Mountaineer Brigade", "mtnbde", "[***]Mountaineer Brig. %n$[GER]Gebirgsjäger Reg. %n$", FormationType.regiment, "1,1+1MTN"));
            filters.Add(createFilter("Interceptor Wing", "intwing", "[***]Interceptor Wing %n$[GER]Jagdgeschwader %n$", FormationType.wing, "1,1+1INTF"));
            filters.Add(createFilter("Tactical Bomber Wing", "tacwing", "[***]Bomber Wing %n$[GER]Kampfgeschwader %n$", FormationType.wing, "1,1+1TAC"));
            filters.Add(createFilter("Close Air Support Wing", "caswing", "[***]CAS Wing %n$[GER]Schlachtgeschwader %n$", FormationType.wing, "1,1+1CAS"));
            filters.Add(createFilter("Strategic Bomber Wing", "stratwing", "[***]%o Strat. Bomber Wing[GER]Großbombergeschwader %n$", FormationType.wing, "1,1+1STR"));
            filters.Add(createFilter("Multirole Fighter Wing", "mrwing", "[***]%o Fighter Wing[GER]Mz.Jagdgeschwader %n$", FormationType.wing, "1,1+1FTR"));

            string fn = System.IO.Path.Combine(defaultPath, defaultFn);
            SerializeFilters(filters, fn);
            InternalSettings.Settings.FilterSet = fn;
        }

        /// <summary>
        /// Depends on Filter(name) having put the formation condition first and the composition
        /// condition second. The composition text is wrapped in "[comp:...]" so
        /// addTermsFromString's pattern matches. The conditions are left uncompiled here.
        /// </summary>
        private static Filter createFilter(string name, string id, string templates, FormationType ut, string comp)
        {
            Filter f = new Filter(name);
            f.Id = id;
            (f.conditions[0] as FormationCondition).addFormation(ut);
            (f.conditions[1] as CompositionCondition).addTermsFromString("[comp:" + comp + "]");
            f.addTemplatesFromString(templates);
            return f;
        }

        internal static void SerializeFilters(List<Filter> filters, string fn)
        {
            var s = new XmlSerializer(typeof(List<Filter>));
            // StreamWriter overwrites any existing file.
            using (TextWriter w = new StreamWriter(fn))
            {
                s.Serialize(w, filters);
            }
            // Compiling after the write leaves the in-memory filters ready for evaluate, which
            // needs the per-type arrays.
            Filter.compileFilters(filters);
        }

        internal static List<Filter> DeserializeFilters(string fn)
        {
            var s = new XmlSerializer(typeof(List<Filter>));
            List<Filter> filters;
            // The XmlReader refuses DTDs and resolves no external resources. A file with a DOCTYPE
            // makes reading throw an XmlException instead of being processed.
            using (TextReader r = new StreamReader(fn))
            using (XmlReader x = XmlReader.Create(r, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                filters = (List<Filter>)s.Deserialize(x);
            }
            Filter.compileFilters(filters);
            return filters;
        }

        internal static void Load(string path, string fn)
        {
            string ffn = System.IO.Path.Combine(path, fn);
            Art.ArtLog.GetLog().Debug("Loading filters from " + ffn);
            // The static fields change only after the read succeeds. If deserialization throws,
            // the previous filter set, path and file name stay current.
            var filters = DeserializeFilters(ffn);
            FilterManager.filters = filters;
            FilterManager.path = path;
            FilterManager.fn = fn;
            // Sets each filter's IsValid flag, which evaluate checks before any condition.
            validateFilters();
        }

        private static void validateFilters()
        {
            foreach (Filter f in filters)
            {
                f.validate();
            }
        }

        internal static void CreateAndUseEmptyFilterSet(string path, string fn)
        {
            // Nothing is written to disk until Save.
            FilterManager.path = path;
            FilterManager.fn = fn;
            filters = new List<Filter>();
        }

        internal static void Save()
        {
            // Uses the location recorded by Load or CreateAndUseEmptyFilterSet. If neither has
            // run, path and fn are null and Path.Combine throws.
            string ffn = System.IO.Path.Combine(path, fn);
            SerializeFilters(filters, ffn);
            Art.ArtLog.GetLog().Debug("Saved filters to " + ffn);
        }

        internal static List<string> getTemplatesForCountry(string country)
        {
            List<string> templates = new List<string>();

            foreach (Filter f in filters)
            {
                // Collects distinct non-empty template texts in filter order. Filters with neither
                // a matching template nor a "***" template contribute nothing.
                string t = f.getTemplateStringForCountry(country);
                if (t.Length > 0 && !templates.Contains(t))
                {
                    templates.Add(t);
                }
            }

            return templates;
        }

        internal static List<string> getNamedTemplatesForCountry(string country)
        {
            List<string> templates = new List<string>();

            foreach (Filter f in filters)
            {
                string t = f.getTemplateStringForCountry(country);
                if (t.Length > 0)
                {
                    // Duplicates are checked on the combined text, so one template under two
                    // filter names appears twice.
                    t = f.Name + " | " + t;
                    if (!templates.Contains(t))
                    {
                        templates.Add(t);
                    }
                }
            }

            return templates;
        }

        internal static List<string> getNamedTemplatesForCountry(string country, FormationType formation)
        {
            List<string> templates = new List<string>();

            foreach (Filter f in filters)
            {
                string t = f.getTemplateStringForCountry(country);
                if (t.Length > 0)
                {
                    t = f.Name + " | " + t;
                    // Casts conditions[0], which relies on the formation condition staying first.
                    // A filter with a different first condition throws InvalidCastException here.
                    if (!templates.Contains(t) && ((FormationCondition)f.conditions[0]).containsFormation(formation))
                    {
                        templates.Add(t);
                    }
                }
            }

            return templates;
        }
    }
}
