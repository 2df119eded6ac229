/*
 * Renames units from filter templates: the first filter matching a unit supplies a template for
 * its tag, and NameGenerator numbers it upward until no other unit of that type holds the name.
 * Names ending in two periods count as protected.
 */
using System.Collections.Generic;

namespace Aldetix.Hoi3.Art.Filters
{
	#region Using directives

	using System;

	using Aldetix.UI.Countries.CountryData.Units;

	#endregion

	internal class Renamer
	{
		#region Constants

		private const char protectionChar = '.';

		#endregion

		#region Constructors and Destructors

		private Renamer()
		{
		}

		#endregion

		#region Methods

        /// <summary>
        /// Keeps the current name when no filter matches or the template for the tag is empty;
        /// filters are tried in list order.
        /// </summary>
        public static string getNextFreeNameForMatchingFilterTemplate(
            List<Unit> units, List<Filter> filters, Unit unit)
        {
            string name = unit.getName();
            Filter filter = null;
            foreach (Filter currFilter in filters)
            {
                if (currFilter.evaluate(unit))
                {
                    filter = currFilter;
                    break;
                }
            }

            if (filter != null)
            {
                var country = unit.HasOwnTag ? unit.getTag() : unit.Country.Tag;
                var template = filter.getTemplateStringForCountry(country);
                if (template.Length > 0)
                {
                    name = GetNextFreeName(units, unit, template);
                }
            }

            return name;
        }

		/// <summary>
		/// Tries 1, 2, 3 and so on: if "1 Corps" and "2 Corps" are taken, "%n$ Corps" gives "3
		/// Corps". A constant template is tried once and returned even if taken.
		/// </summary>
		internal static String GetNextFreeName(List<Unit> units, Unit unit, string template)
		{
			NameGenerator nameGenerator = new NameGenerator(template, unit);
			int counter = 0;
			string generatedUnitName = "";
			while (counter == 0 || !nameGenerator.isConstant())
			{

				counter++;
				generatedUnitName = nameGenerator.generate(counter);

				Unit tempUnit = UnitList.find(units, generatedUnitName, unit.getUnitType());
				if (tempUnit == null || tempUnit == unit)
				{
					break;
				}
			}

			return generatedUnitName;
		}

		/// <summary>
		/// "Guards.." counts as protected; a one-character name never does.
		/// </summary>
		internal static bool isNameProtected(String name)
		{
			return name.Length > 1 && name[name.Length - 2] == protectionChar &&
				   name[name.Length - 1] == protectionChar;
		}

		#endregion
	}
}
