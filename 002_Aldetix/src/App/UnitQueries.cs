using System.Collections.Generic;
using Aldetix.Hoi3.Art.Core;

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
