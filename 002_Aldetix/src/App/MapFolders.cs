/*
 * Holds the game-relative folders and resolved file paths that map, unit, interface and
 * localisation data are read from. The constructor asks the given resolver for each fixed file,
 * then lists the .gfx files under interface\\ and keeps only those whose path contains "counter".
 * All values are set once here and are plain public fields afterwards.
 */
namespace App
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	using System.Globalization;
	using System.Collections.Generic;

	using App.Events;

	internal class MapFolders
	{
		/// <summary>
		/// Relative folders left unresolved; some end in a backslash and some do not, so they
		/// should be joined with Path.Combine rather than concatenated.
		/// </summary>
		public string LeadersPath = "history\\leaders\\";
		public string PortraitsPath = "gfx\\pictures\\portraits\\";
		public string SmallCountersPath = "gfx\\mapitems\\smallcounters\\";
		public string InterfacePath = "gfx\\interface\\";
		public string UnitsPath = "units\\";
		public string LocalisationPath = "localisation\\";
		public string CountriesHistoryPath = "history\\countries";
		public string TechnologiesPath = "technologies";
		public string FlagsPath = "gfx\\flags";
		public string UnitModelsPath = "units\\models";
		public string LoadBoatButtonImage;
		public string LoadAirButtonImage;
		public string UnitStatusDelayImage;
		public string UnitUpgradesFile;
		public string TraitsFile;
		public string ProvinceDefinitionFile;
		public string ProvincesBitmap;
		public string ProvinceNamesFile;
		public string CountriesFile;
		public string UnknownCounterImage;
		public System.Collections.Generic.List<string> CounterGfxFiles;

		public MapFolders (ModInfo modInfo, FileResolverBase resolver)
		{
			this.LoadBoatButtonImage = resolver.ResolveFile ("gfx\\interface\\button_load_boat.dds");
			this.LoadAirButtonImage = resolver.ResolveFile ("gfx\\interface\\button_load_air.dds");
			this.UnitStatusDelayImage = resolver.ResolveFile ("gfx\\interface\\unitstatus_delay.dds");
			this.UnitUpgradesFile = resolver.ResolveFile ("common\\unit_upgrades.txt");
			this.TraitsFile = resolver.ResolveFile ("common\\traits.txt");
			this.ProvinceDefinitionFile = resolver.ResolveFile ("map\\definition.csv");
			this.ProvincesBitmap = resolver.ResolveFile ("map\\provinces.bmp");
			this.ProvinceNamesFile = resolver.ResolveFile ("localisation\\provinces.csv");
			this.CountriesFile = resolver.ResolveFile ("common\\countries.txt");
			this.UnknownCounterImage = resolver.ResolveFile (Path.Combine (this.SmallCountersPath, "unknown.dds"));
			List<string> gfxFiles = resolver.FindFiles ("interface\\", "*.gfx");
			this.CounterGfxFiles = new List<string> ();
			foreach (string file in gfxFiles) {
				// Lowercasing with the invariant culture keeps the match independent of the user's
				// locale, so Interface\\Counters.gfx is kept as well as interface\\counter.gfx.
				if (file.ToLower(CultureInfo.InvariantCulture).Contains ("counter")) {
					this.CounterGfxFiles.Add (file);
				}
			}
		}
	}
}
