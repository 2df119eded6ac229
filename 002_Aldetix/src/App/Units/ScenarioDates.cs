/*
 * Keeps scenario data read from a config node in static fields, and offers helpers for dates
 * written as year.month.day.hour strings. Load must run first: before it, CurrentDate returns an
 * empty string, and GetRelatedCountries needs the faction and diplomacy nodes it sets. Quoted
 * config values are returned without their first and last characters.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using FilterEditor;

namespace App.Units
{
	internal class ScenarioDates
	{
		/// <summary>
		/// Date strings use the year.month.day.hour form that AddDays and CompareDates split on
		/// dots.
		/// </summary>
		internal const string MinDate = "1948.1.1.0";

		internal const string ZeroDate = "1.1.1.0";

		internal static List<string> CountryTags;

		private static ConfigNode dateNode;

		private static ConfigNode factionNode;

		private static ConfigNode diplomacyNode;

		private ScenarioDates()
		{
		}

		internal static string CurrentDate()
		{
			// Returns the date value without its first and last characters. It returns an empty
			// string until Load finds a date node.
			return ScenarioDates.dateNode == null ? "" : ScenarioDates.dateNode.Value.Substring(1, ScenarioDates.dateNode.Value.Length - 2);
		}

		public static void Load(ConfigNode node)
		{
			CountryTags = CountryLoader.GetCountryTags(node);
			dateNode = node.GetChild("date");
			factionNode = node.GetChild("faction");
			diplomacyNode = node.GetChild("diplomacy");
		}

		internal static List<string> GetRelatedCountries(string country)
		{
			List<string> related = new List<string>();
			// Config values keep their quote marks, so the tag is quoted before comparing.
			// Returned tags are unquoted.
			country = '"' + country + '"';
			// Only the first faction listing the country is used. All its other members are added.
			foreach (ConfigNode faction in factionNode.setElements)
			{
				List<string> members = faction.GetValues("country");
				if (members.Contains(country))
				{
					foreach (string member in members)
					{
						if (!member.Equals(country))
						{
							related.Add(member.Substring(1, member.Length - 2));
						}
					}
					break;
				}
			}
			// Each diplomacy entry naming the country as first or second adds the other side. Tags
			// already in the list, including faction members, are not added twice.
			foreach (ConfigNode relation in diplomacyNode.setElements)
			{
				string first = relation.GetChild("first").Value;
				string second = relation.GetChild("second").Value;
				string partner;
				if (first.Equals(country))
				{
					partner = second;
				}
				else
				{
					if (!second.Equals(country))
					{
						continue;
					}
					partner = first;
				}
				string partnerTag = partner.Substring(1, partner.Length - 2);
				if (!related.Contains(partnerTag))
				{
					related.Add(partnerTag);
				}
			}
			return related;
		}

		/// <summary>
		/// The result moves forward by at most one month. 1948.1.30.0 plus 5 gives 1948.2.4.0, and
		/// 1948.12.30.0 plus 5 gives 1949.1.4.0.
		/// </summary>
		internal static string AddDays(string date, int days)
		{
			int[] daysInMonth = new int[]{31,28,31,30,31,30,31,31,30,31,30,31};
			string[] parts = date.Split(new char[]{'.'});
			int year = int.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture);
			int month = int.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
			int day = int.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
			int hour = int.Parse(parts[3], System.Globalization.CultureInfo.InvariantCulture);
			// Gregorian leap-year rule. It lengthens February to 29 days only when the start month
			// is February.
			bool leapYear = year % 4 == 0 && (year % 100 != 0 || year % 400 == 0);
			if (month == 2 && leapYear)
			{
				daysInMonth[1]++;
			}
			int monthLength = daysInMonth[month - 1];
			day += days;
			if (day > monthLength)
			{
				month++;
				if (month > 12)
				{
					month = 1;
					year++;
				}
				day -= monthLength;
			}
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", new object[]{year, month, day, hour});
		}

		/// <summary>
		/// Returns 0, 1 or -1, comparing year, then month, day and hour as numbers. So 1948.10.1.0
		/// is later than 1948.9.30.0, although it sorts first as text.
		/// </summary>
		internal static int CompareDates(string first, string second)
		{
			string[] parts = first.Split(new char[]{'.'});
			int year = int.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture);
			int month = int.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
			int day = int.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
			int hour = int.Parse(parts[3], System.Globalization.CultureInfo.InvariantCulture);
			string[] otherParts = second.Split(new char[]{'.'});
			int otherYear = int.Parse(otherParts[0], System.Globalization.CultureInfo.InvariantCulture);
			int otherMonth = int.Parse(otherParts[1], System.Globalization.CultureInfo.InvariantCulture);
			int otherDay = int.Parse(otherParts[2], System.Globalization.CultureInfo.InvariantCulture);
			int otherHour = int.Parse(otherParts[3], System.Globalization.CultureInfo.InvariantCulture);
			if (year == otherYear && month == otherMonth && day == otherDay && hour == otherHour)
			{
				return 0;
			}
			if (year > otherYear || (year == otherYear && month > otherMonth) || (year == otherYear && month == otherMonth && day > otherDay) || (year == otherYear && month == otherMonth && day == otherDay && hour > otherHour))
			{
				return 1;
			}
			return -1;
		}
	}
}
