/*
 * Keeps a unit's province ids in two forms that must stay in step: a HashSet for lookups and the
 * space-separated text of the first element under the theatre's provinces node, which is what the
 * save tree holds. Each change updates both, including merges and clears.
 */
namespace App.Units;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using System.Text;
using FilterEditor;
internal class TerritorySet
{
    private ConfigNode air;
    private ConfigNode provinces;
    private HashSet<string> bestStr;
    /// <summary>
    /// Makes sure a provinces child with at least one element exists, then works on element 0; old
    /// front blocks are folded in before the text is parsed.
    /// </summary>
    internal TerritorySet(ConfigNode air)
    {
        this.air = air;
        provinces = air.GetChild("provinces");
        if (provinces == null)
        {
            provinces = SaveTemplates.CreateProvinces();
            air.addEl(provinces);
        }
        else if (provinces.setElements.Count == 0)
        {
            provinces.addEl(new ConfigNode("MULTIVALUE"));
        }
        provinces = provinces.setElements[0];
        fixBackwardCompatibility();
        bestStr = TerritoryRegistry.ParseProvinceList(provinces.Value);
    }
    internal HashSet<string> GetProvinces()
    {
        return bestStr;
    }
    /// <summary>
    /// Appends each front's province text to the list and detaches the front from the tree.
    /// </summary>
    private void fixBackwardCompatibility()
    {
        List<ConfigNode> oldFronts = air.getAllFields("front");
        for (int i = oldFronts.Count - 1; i >= 0; i--)
        {
            ConfigNode def = oldFronts[i].GetChild("provinces").setElements[0];
            provinces.Value += " " + def.Value;
            oldFronts[i].detach();
        }
    }
    internal void ClearProvinces()
    {
        bestStr.Clear();
        provinces.Value = "";
    }
    internal void AddProvince(string prov)
    {
        // Text is appended only for an id not yet in the set, so adding never repeats an id.
        if (bestStr.Add(prov))
        {
            provinces.Value += " " + prov;
        }
    }
    internal void RemoveProvince(string prov)
    {
        if (bestStr.Remove(prov))
        {
            // Only the whole id is removed, never a part of a longer one.
            string regex = @"(?<!\S)" + Regex.Escape(prov) + @"(?!\S)";
            Regex re = new Regex(regex);
            Match ma = re.Match(provinces.Value);
            if (ma.Success)
            {
                // Removes the first whole match only and leaves the spaces around it: removing 2
                // from "1 12 2" gives "1 12 ", not touching 12.
                provinces.Value = provinces.Value.Remove(ma.Index, prov.Length);
            }
        }
    }
    internal void MergeFrom(TerritorySet other)
    {
        bestStr.UnionWith(other.bestStr);
        // The other set's text is appended before that set is cleared.
        provinces.Value += " " + other.provinces.Value;
        other.ClearProvinces();
    }
    internal void DetachNode()
    {
        air.detach();
    }
    internal string GetText()
    {
        return provinces.Value;
    }
    /// <summary>
    /// Turns each run of spaces into one, e.g. "a  b   c" becomes "a b c"; a single leading or
    /// trailing space stays.
    /// </summary>
    internal void CollapseSpaces()
    {
        StringBuilder sb = new StringBuilder(provinces.Value.Length);
        bool foundSpace = false;
        char c;
        foreach (char el in provinces.Value)
        {
            c = el;
            if (c == ' ')
            {
                if (!foundSpace) sb.Append(c);
                foundSpace = true;
            }
            else
            {
                foundSpace = false;
                sb.Append(c);
            }
        }
        provinces.Value = sb.ToString();
    }
}
