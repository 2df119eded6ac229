using System;
using System.Collections.Generic;
using FilterEditor;

namespace App
{
	/// <summary>Finds the countries of a save and the unit blocks inside them.</summary>
	internal static class CountryLoader
	{
		// Each undeployed unit sits in a block of its own, directly in the country's block.
		internal const string UndeployedKey = "undeployed_unit";
		// A unit being upgraded is named by a block whose first child holds the unit's id.
		internal const string UpgradeKey = "upgrade";

		/// <summary>The tags of the countries that the save holds.</summary>
		internal static List<string> GetCountryTags(ConfigNode root)
		{
			List<string> tags = new List<string>();
			foreach (ConfigNode node in root.setElements)
			{
				if (Array.IndexOf(AssetLoader.CountryCodes, node.Code) >= 0 && !tags.Contains(node.Code))
				{
					tags.Add(node.Code);
				}
			}
			return tags;
		}

		/// <summary>The block of one country, or null.</summary>
		internal static ConfigNode FindCountryNode(ConfigNode root, string tag)
		{
			return root.GetChild(tag);
		}

		/// <summary>The formation blocks directly inside a country's or a unit's block.</summary>
		internal static List<ConfigNode> GetFormations(ConfigNode node)
		{
			return node.setElements.FindAll(child => Array.IndexOf(AssetLoader.FormationLongNames, child.Code) >= 0);
		}

		/// <summary>The formation blocks of the country's undeployed units.</summary>
		internal static List<ConfigNode> GetUndeployed(ConfigNode country)
		{
			List<ConfigNode> units = new List<ConfigNode>();
			foreach (ConfigNode wrapper in country.getAllFields(UndeployedKey))
			{
				units.AddRange(GetFormations(wrapper));
			}
			return units;
		}

		internal static List<ConfigNode> GetUpgrades(ConfigNode country)
		{
			return country.getAllFields(UpgradeKey);
		}
	}
}
