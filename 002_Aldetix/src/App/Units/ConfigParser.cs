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
		// The root of the open save, and its countries that keep leader state, by tag
		private static ConfigNode save;
		private static Dictionary<string, ConfigNode> savedCountries = new Dictionary<string, ConfigNode>();

		/// <summary>The open save; its countries with leader blocks are indexed once, as it is set.</summary>
		internal static ConfigNode Save {
			get { return save; }
			set {
				save = value;
				savedCountries = new Dictionary<string, ConfigNode>();
				if (save != null) {
					foreach (ConfigNode country in save.setElements) {
						if (country.GetChild("leader") != null && !savedCountries.ContainsKey(country.Code)) {
							savedCountries.Add(country.Code, country);
						}
					}
				}
			}
		}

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
			return Find(savedCountries, ref tag, id, anyCountry, node => node.Code == "leader" ? node.GetChild("id").GetChild("id").Value : null);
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
