using System.Collections.Generic;
using Aldetix.Hoi3.Art.Core;
using App.Units;
using FilterEditor;

namespace App
{
	/// <summary>Filters over lists of units.</summary>
	internal static class UnitQueries
	{
		/// <summary>The units of one formation type.</summary>
		internal static List<Unit> FilterByType(List<Unit> units, FormationType type)
		{
			return units.FindAll(unit => unit.Formation == type);
		}

		/// <summary>The units with all their subordinate formations, each unit before its subordinates.</summary>
		internal static List<Unit> WithSubordinates(List<Unit> units)
		{
			List<Unit> result = new List<Unit>();
			foreach (Unit unit in units)
			{
				result.Add(unit);
				result.AddRange(WithSubordinates(unit.Elements));
			}
			return result;
		}

		/// <summary>The elements (brigades, wings, ships) of the units.</summary>
		internal static List<Unit> GetElements(List<Unit> units)
		{
			List<Unit> result = new List<Unit>();
			foreach (Unit unit in units)
			{
				result.AddRange(unit.Units);
			}
			return result;
		}

		/// <summary>Leaves out the units whose superior, at any level, is in the list as well.</summary>
		internal static void RemoveSubordinates(List<Unit> units)
		{
			units.RemoveAll(unit =>
			{
				for (Unit superior = unit.Superior; superior != null; superior = superior.Superior)
				{
					if (units.Contains(superior))
					{
						return true;
					}
				}
				return false;
			});
		}

		/// <summary>The elements of one unit type (Unit.TypeIndex).</summary>
		internal static List<Unit> OfSameType(List<Unit> units, int typeIndex)
		{
			return units.FindAll(unit => unit.TypeIndex == typeIndex);
		}

		/// <summary>Whether any unit is of the domain: land (Land), air (Air) or naval (Naval).</summary>
		internal static bool HasRecruitMode(List<Unit> units, RecruitMode domain)
		{
			return units.Exists(unit => unit.Domain == domain);
		}

		/// <summary>Whether the formation, or one of its elements (a carrier's ships), carries other units.</summary>
		internal static bool HasCargo(Unit unit)
		{
			return unit.Cargo.Count > 0 || unit.Units.Exists(element => element.Cargo.Count > 0);
		}

		/// <summary>The units the formation and its elements carry: cargo first, then each element's CAGs.</summary>
		internal static List<Unit> GetCargo(Unit unit)
		{
			List<Unit> result = new List<Unit>(unit.Cargo);
			foreach (Unit element in unit.Units)
			{
				result.AddRange(element.Cargo);
			}
			return result;
		}

		/// <summary>The units that stand in the province (Unit.CurrentProvince).</summary>
		internal static List<Unit> InProvince(List<Unit> units, int province)
		{
			return units.FindAll(unit => unit.CurrentProvince == province);
		}

		/// <summary>The units that have a marker anywhere on the view's chart, in the order of the list.</summary>
		internal static List<Unit> InView(List<Unit> units, MapView view)
		{
			List<Unit> shown = new List<Unit>();
			if (view.GetRoot() != null)
			{
				AddMarkedUnits(view.GetRoot(), shown);
			}
			return units.FindAll(shown.Contains);
		}

		private static void AddMarkedUnits(LayoutContainer container, List<Unit> shown)
		{
			foreach (IUnitRecord item in container.Children())
			{
				if (item is LayoutContainer)
				{
					AddMarkedUnits((LayoutContainer)item, shown);
				}
				else if (item is FormationMarker)
				{
					shown.Add(((FormationMarker)item).Formation);
				}
			}
		}

		/// <summary>
		/// The units that stand in a province owned by one of the owners (country tags); a province
		/// missing from the table owns nothing.
		/// </summary>
		internal static List<Unit> InTerritories(List<Unit> units, List<string> owners, Dictionary<int, Province> provinces)
		{
			return units.FindAll(unit =>
			{
				Province province;
				return provinces.TryGetValue(unit.CurrentProvince, out province) && owners.Contains(province.Owner);
			});
		}

		/// <summary>The units the user has tagged (Unit.Marked).</summary>
		internal static List<Unit> GetFlaggedUnits(List<Unit> units)
		{
			return units.FindAll(unit => unit.Marked);
		}

		/// <summary>Whether any unit is an HQ, whose AI and stances can be set.</summary>
		internal static bool ContainsHq(List<Unit> units)
		{
			return units.Exists(unit => unit.IsHq());
		}

		/// <summary>Whether any unit is a group of CAGs, which can rebase to a carrier.</summary>
		internal static bool ContainsCagGroup(List<Unit> units)
		{
			return units.Exists(unit => unit.IsCagGroup());
		}

		/// <summary>How many of the units there are of each formation type, by type.</summary>
		internal static SortedDictionary<FormationType, int> CountByType(List<Unit> units)
		{
			SortedDictionary<FormationType, int> counts = new SortedDictionary<FormationType, int>();
			foreach (Unit unit in units)
			{
				int count;
				counts.TryGetValue(unit.Formation, out count);
				counts[unit.Formation] = count + 1;
			}
			return counts;
		}

		/// <summary>
		/// The unit after (or, backwards, before) current in the list, or by group the first unit of
		/// the next (previous) run of another formation type: the country's sorted list runs from the
		/// highest formation level down, so its groups are the levels. Both wrap around at the ends;
		/// a current unit not in the list gives the first (last) unit.
		/// </summary>
		internal static Unit FindNeighbour(List<Unit> units, Unit current, bool backwards, bool byGroup)
		{
			int count = units.Count;
			int index = units.IndexOf(current);
			if (count == 0 || index < 0)
			{
				return (count == 0) ? null : units[backwards ? count - 1 : 0];
			}
			if (!byGroup)
			{
				return units[(index + (backwards ? count - 1 : 1)) % count];
			}
			int start = GroupStart(units, index);
			if (backwards)
			{
				return units[GroupStart(units, (start + count - 1) % count)];
			}
			int end = index;
			while (end < count - 1 && units[end + 1].Formation == units[index].Formation)
			{
				end++;
			}
			return units[(end + 1) % count];
		}

		private static int GroupStart(List<Unit> units, int index)
		{
			while (index > 0 && units[index - 1].Formation == units[index].Formation)
			{
				index--;
			}
			return index;
		}
		/// <summary>The divisions of a single brigade: the game's independent brigades.</summary>
		internal static List<Unit> FilterSingleDivisions(List<Unit> units)
		{
			return units.FindAll(unit => unit.IsSingleDivision());
		}

		/// <summary>The units in a new list, ordered by name.</summary>
		internal static List<Unit> SortByName(List<Unit> units)
		{
			List<Unit> result = new List<Unit>(units);
			result.Sort((first, second) => string.Compare(first.Name, second.Name, System.StringComparison.CurrentCulture));
			return result;
		}
	}
}
