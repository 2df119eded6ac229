using System.Collections.Generic;
using FilterEditor;

namespace App.Units {
	/// <summary>
	/// The leaders: their definitions from the game's leader files, grouped by country tag, and
	/// their state in the open save (rank, skill, experience), kept in the country's `leader`
	/// blocks, each naming its leader by `id = { id type }`.
	/// </summary>
	static class ConfigParser {
		// Leader definitions of each country tag, one child per leader, keyed by the leader id
		internal static Dictionary<string, ConfigNode> LeadersByCountry = new Dictionary<string, ConfigNode>();
		// The root of the open save
		internal static ConfigNode Save;

		/// <summary>Forgets every leader definition read so far.</summary>
		internal static void Reset() {
			LeadersByCountry = new Dictionary<string, ConfigNode>();
		}

		/// <summary>Adds the leaders of one leader file to the countries they name.</summary>
		internal static void Register(string file) {
			foreach (ConfigNode leader in new List<ConfigNode>(ConfigReader.Read(file).setElements)) {
				string tag = leader.GetChild("country").Value;
				ConfigNode country;
				if (!LeadersByCountry.TryGetValue(tag, out country)) {
					country = new ConfigNode(tag);
					LeadersByCountry.Add(tag, country);
				}
				country.addEl(leader);
			}
		}

		/// <summary>
		/// The definition of a leader, first among the country's leaders; with anyCountry, among
		/// all, and then tag becomes the leader's own country. Null if there is none.
		/// </summary>
		internal static ConfigNode FindLeader(ref string tag, string id, bool anyCountry) {
			return Find(LeadersByCountry, ref tag, id, anyCountry, node => node.Code);
		}

		/// <summary>The leader's state in the save, found as FindLeader finds its definition.</summary>
		internal static ConfigNode FindAssignment(ref string tag, string id, bool anyCountry) {
			Dictionary<string, ConfigNode> countries = new Dictionary<string, ConfigNode>();
			if (Save != null) {
				foreach (ConfigNode country in Save.setElements) {
					if (country.GetChild("leader") != null && !countries.ContainsKey(country.Code)) {
						countries.Add(country.Code, country);
					}
				}
			}
			return Find(countries, ref tag, id, anyCountry, node => node.Code == "leader" ? node.GetChild("id").GetChild("id").Value : null);
		}

		private static ConfigNode Find(Dictionary<string, ConfigNode> countries, ref string tag, string id, bool anyCountry, System.Func<ConfigNode, string> idOf) {
			ConfigNode country;
			if (countries.TryGetValue(tag, out country)) {
				ConfigNode found = country.setElements.Find(node => idOf(node) == id);
				if (found != null || !anyCountry) {
					return found;
				}
			}
			if (anyCountry) {
				foreach (KeyValuePair<string, ConfigNode> other in countries) {
					ConfigNode found = other.Value.setElements.Find(node => idOf(node) == id);
					if (found != null) {
						tag = other.Key;
						return found;
					}
				}
			}
			return null;
		}
	}
}
