/*
 * Static registry pairing each Unit with a TerritorySet that holds that unit's province list
 * inside its area_theatre node. Initialize rebuilds the pairing from the first unit's country AI
 * node and creates theatres for units that have none. Adding a province to one set removes it from
 * all the others, so a province belongs to at most one unit, while removing touches only the
 * chosen set. Most calls that take a unit look it up in the dictionary and throw
 * KeyNotFoundException for a unit that is not registered.
 */
namespace App.Units;
using System.Collections.Generic;
using System;
using FilterEditor;
internal class TerritoryRegistry
{
    private TerritoryRegistry()
    {
    }
    private static Dictionary<Unit, TerritorySet> provinceMappings = new Dictionary<Unit, TerritorySet>();
    internal static void Initialize(List<Unit> units)
    {
        provinceMappings.Clear();
        // Uses the first unit's ruleset, so the list must not be empty. Units with no matching
        // area get a new, empty one.
        List<ConfigNode> theatres = units[0].Country.aiNode.getAllFields("area_theatre");
        foreach (Unit unit in units)
        {
            ConfigNode area = findElementForUnit(unit, theatres);
            if (area == null)
            {
                RegisterTheatre(unit);
            }
            else
            {
                provinceMappings.Add(unit, new TerritorySet(area));
            }
        }
    }
    /// <summary>
    /// Compares the theatre's unit/id value with the unit's Id; the first match wins, and null
    /// means none.
    /// </summary>
    private static ConfigNode findElementForUnit(Unit unit, List<ConfigNode> el)
    {
        foreach (ConfigNode element in el)
        {
            ConfigNode theatre = element.GetChild("unit");
            theatre = theatre.GetChild("id");
            if (theatre.Value == unit.Id)
            {
                return element;
            }
        }
        return null;
    }
    /// <summary>
    /// Adding is exclusive: the province leaves every other unit's set.
    /// </summary>
    internal static void AddProvince(Unit selectedUnit, string prov)
    {
        AddProvince(provinceMappings[selectedUnit], prov);
    }
    internal static void AddProvinces(Unit selectedUnit, List<string> prov)
    {
        TerritorySet bs = provinceMappings[selectedUnit];
        foreach (string p in prov)
        {
            AddProvince(bs, p);
        }
    }
    private static void AddProvince(TerritorySet bs, string prov)
    {
        bs.AddProvince(prov);
        foreach (TerritorySet bsInt in provinceMappings.Values)
        {
            if (bsInt != bs)
            {
                bsInt.RemoveProvince(prov);
            }
        }
    }
    internal static void RemoveProvince(Unit selectedUnit, string prov)
    {
        RemoveProvince(provinceMappings[selectedUnit], prov);
    }
    internal static void RemoveProvinces(Unit selectedUnit, List<string> prov)
    {
        TerritorySet bs = provinceMappings[selectedUnit];
        foreach (string p in prov)
        {
            RemoveProvince(bs, p);
        }
    }
    private static void RemoveProvince(TerritorySet bs, string prov)
    {
        bs.RemoveProvince(prov);
    }
    /// <summary>
    /// Clears and then adds through the exclusive path, so the new provinces are also taken from
    /// other units.
    /// </summary>
    internal static void ReplaceProvinces(Unit selectedUnit, List<string> prov)
    {
        TerritorySet bs = provinceMappings[selectedUnit];
        bs.ClearProvinces();
        AddProvinces(selectedUnit, prov);
    }
    internal static HashSet<string> CollectProvinces(List<Unit> selected)
    {
        HashSet<string> result = new HashSet<string>();
        foreach (Unit unit in selected)
        {
            result.UnionWith(provinceMappings[unit].GetProvinces());
        }
        return result;
    }
    /// <summary>
    /// Braces are dropped and only spaces separate ids; "{ 12  7 }" gives 12 and 7, and empty
    /// pieces are skipped.
    /// </summary>
    internal static HashSet<string> ParseProvinceList(string val)
    {
        HashSet<string> result = new HashSet<string>();
        val = val.Replace("{", "");
        val = val.Replace("}", "");
        string[] disLinesp = val.Split(' ');
        foreach (string s in disLinesp)
        {
            string st = s.Trim();
            if (st.Length > 0)
            {
                result.Add(st);
            }
        }
        return result;
    }
    /// <summary>
    /// Moves every other selected unit's provinces into selectedUnit's set; the others end with
    /// empty sets but keep their theatre nodes.
    /// </summary>
    internal static void MergeUnits(Unit selectedUnit, List<Unit> selected)
    {
        TerritorySet bs = provinceMappings[selectedUnit];
        for (int i = selected.Count - 1; i >= 0; i--)
        {
            if (selected[i] != selectedUnit)
            {
                TerritorySet other = provinceMappings[selected[i]];
                bs.MergeFrom(other);
                ClearTheatre(selected[i]);
            }
        }
    }
    /// <summary>
    /// Creates a theatre node, attaches it to the unit's country AI node and registers it; a unit
    /// that is already registered makes Add throw.
    /// </summary>
    internal static void RegisterTheatre(Unit selectedUnit)
    {
        ConfigNode air = SaveTemplates.CreateAreaTheatre(selectedUnit);
        selectedUnit.Country.aiNode.addEl(air);
        provinceMappings.Add(selectedUnit, new TerritorySet(air));
    }
    /// <summary>
    /// Detaches the theatre node from the tree before forgetting the unit.
    /// </summary>
    internal static void UnregisterTheatre(Unit selectedUnit)
    {
        provinceMappings[selectedUnit].DetachNode();
        provinceMappings.Remove(selectedUnit);
    }
    internal static string GetProvinceText(Unit selectedUnit)
    {
        return provinceMappings[selectedUnit].GetText();
    }
    internal static void ClearTheatre(Unit u)
    {
        provinceMappings[u].ClearProvinces();
    }
    /// <summary>
    /// Only collapses repeated spaces in each set's text; the province sets themselves do not
    /// change.
    /// </summary>
    internal static void ResetAll()
    {
        foreach (TerritorySet bs in provinceMappings.Values)
        {
            bs.CollapseSpaces();
        }
    }
}
