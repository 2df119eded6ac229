using System.Collections.Generic;
using System.Globalization;
using Aldetix.Hoi3.Art.Core;
using App.Units;
using FilterEditor;

namespace App
{
	/// <summary>Unit members for the edits of the order of battle.</summary>
	public partial class Unit
	{
		private static float lastManpowerUsed;

		/// <summary>The manpower the last FillManpower took from the country.</summary>
		internal static float LastManpowerUsed()
		{
			return lastManpowerUsed;
		}

		/// <summary>The unit itself if it is an HQ, otherwise its nearest superior HQ, or null.</summary>
		internal Unit GetHeadquarters()
		{
			Unit current = this;
			while (current != null && !current.IsHq())
			{
				current = current.Superior;
			}
			return current;
		}

		/// <summary>
		/// Brings an element to the full strength of its type. The manpower it needs, at the
		/// type's cost per strength (the rate DisbandElement refunds), is taken from the country
		/// as far as the country has it.
		/// </summary>
		internal void FillManpower()
		{
			lastManpowerUsed = 0f;
			if (!IsUnit || Strength >= UnitType.MaxStrength)
			{
				return;
			}
			float needed = (UnitType.MaxStrength - Strength) / UnitType.MaxStrength * UnitType.ManpowerCost;
			float available = Country.GetManpower();
			float used = needed <= available ? needed : available;
			float strength = Strength + (needed > 0f ? (UnitType.MaxStrength - Strength) * used / needed : UnitType.MaxStrength - Strength);
			Country.SetManpower(available - used);
			lastManpowerUsed = used;
			SetValue("strength", strength.ToString("0.000", CultureInfo.InvariantCulture));
			LoadStrength();
		}

		/// <summary>Whether one of the element's equipment levels is below the country's level.</summary>
		internal bool IsEquipmentOutdated()
		{
			if (!IsUnit)
			{
				return false;
			}
			foreach (KeyValuePair<string, MapLabel> current in UnitType.Technologies)
			{
				MapLabel own;
				if (techLevels.TryGetValue(current.Key, out own) && own.Level < current.Value.Level)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Raises every equipment level of an element to the country's current level of that
		/// technology (the levels AssetLoader.ApplyTechnologyLevels read from the save).
		/// </summary>
		internal void FillEquipment()
		{
			if (!IsUnit)
			{
				return;
			}
			foreach (KeyValuePair<string, MapLabel> current in UnitType.Technologies)
			{
				ConfigNode node = Data.GetChild(current.Key);
				MapLabel own;
				if (node != null && techLevels.TryGetValue(current.Key, out own) && own.Level < current.Value.Level)
				{
					node.setElements[0].Value = current.Value.Level.ToString(CultureInfo.InvariantCulture) + " " + own.Caption;
				}
			}
			LoadTechLevels();
			CalculateRank();
			Invalidate(false);
		}

		/// <summary>Recounts a formation's totals and bars from its elements, after they changed.</summary>
		internal void Recalculate()
		{
			CalculateAggregates();
			UpdateFormationPerformanceBars();
			Invalidate(false);
		}

		/// <summary>A static formation stays in place as a reserve (the save's is_reserve).</summary>
		internal bool IsStatic()
		{
			ConfigNode node = Data.GetChild("is_reserve");
			return node != null && node.Value.Equals("yes");
		}

		internal void SetStatic(bool value)
		{
			SetValue("is_reserve", value ? "yes" : "no");
			Invalidate(false);
		}

		private void SetValue(string code, string value)
		{
			ConfigNode node = Data.GetChild(code);
			if (node == null)
			{
				node = new ConfigNode(code);
				Data.addEl(node);
			}
			node.Value = value;
		}
	}
}
