using System.Collections.Generic;
using Aldetix.Hoi3.Art.Core;
using App.Units;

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

		/// <summary>Whether any unit is of the domain: land (Auto), air (AutoAlt) or naval (Manual).</summary>
		internal static bool HasRecruitMode(List<Unit> units, RecruitMode domain)
		{
			return units.Exists(unit => unit.Domain == domain);
		}

		/// <summary>The tagged units (Unit.Marked).</summary>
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
	}
}
