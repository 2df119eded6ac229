/*
 * Renames units from filter templates. It builds a NameGenerator for the unit and tries counters
 * from 1 upward until the generated name differs from every other unit's name.
 */
using System.Collections.Generic;

using App;
using Aldetix.Hoi3.Art.Utils;

namespace Aldetix.Hoi3.Art.Filters2
{
	public class Renamer
	{
		private Renamer() {}

		private const char protectionChar = '.';

		/// <summary>
		/// Keeps the current name when there is no filter or its template for the unit's owner is
		/// empty.
		/// </summary>
		public static string getNextFreeNameFromFilter(List<Unit> units, Filter filter, Unit unit)
		{
			string result = unit.Name;
			if (filter != null)
			{
				string template = filter.getTemplateString(unit.GetOwner());

				if (template.Length > 0)
					result = Renamer.getNextFreeName(units, unit, template);
			}
			return result;
		}

		internal static string getNextFreeName(List<Unit> units, Unit unit, string template)
		{
			int numer = 0;
			string newName = "";

			NameGenerator newNameGenerator = new NameGenerator(template, unit);
			bool dup;
			// A constant template gives the same name for any counter, so the loop stops after the
			// first try even if that name is taken.
			do
			{
				numer++;
				newName = newNameGenerator.generateWithoutNickname(numer);
				dup = false;

				foreach (Unit u in units)
				{
					string otherName = u.Name;
					// When the template has a nickname, other units' names are compared with their
					// nickname disabled, to match the nickname-free candidate.
					if (newNameGenerator.IncludesNickname)
						otherName = TextTools.disableNickname(otherName, newNameGenerator.NickNameTagChar);
					// unit != u keeps the unit's own current name from counting as a clash.
					if (newName == otherName && unit != u)
					{
						dup = true;
						break;
					}
				}
			} while (dup && !newNameGenerator.IsConstant);

			// The chosen name is regenerated with the same counter so that the nickname is
			// included.
			if (newNameGenerator.IncludesNickname)
				newName = newNameGenerator.generateWithNickname(numer);

			return newName;
		}
		
		internal static bool isNameProtected(string name)
		{
			// A name is protected when its last two characters are both '.', as in "Name..".
			return name.Length > 1 && name[name.Length - 2] == protectionChar && name[name.Length - 1] == protectionChar;
		}
	}
}
