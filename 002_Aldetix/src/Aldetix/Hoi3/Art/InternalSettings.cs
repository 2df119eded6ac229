/*
 * Holds internal application settings as one shared instance that is saved to and loaded from an
 * XML file. Save serializes the current instance to SettingsFilePath. Load replaces the instance
 * with one read from that file, so SettingsFilePath must be set before either call. Values are
 * exposed as public read/write properties, which are what XmlSerializer writes and reads. Every
 * property is hidden from property grids by Browsable(false).
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using Aldetix.Hoi3.Art.Gui;

namespace Aldetix.Hoi3.Art
{
	[Serializable]
	public class InternalSettings
	{
		/// <summary>
		/// Private, so the only instances are the static one and those created by deserialization.
		/// </summary>
		private InternalSettings()
		{
		}
	
		/// <summary>
		/// Load replaces this instance, and code still holding the previous one keeps reading the
		/// old values.
		/// </summary>
		private static InternalSettings _instance = new InternalSettings();
		
		
		/// <summary>
		/// Gets the one instance of the internal settings.
		/// </summary>
		/// <value>The instance of the class InternalSettings.</value>
		public static InternalSettings Settings { get { return _instance; } }
		
		//Default values
		private const double DefLayoutRatioOobMode = 0.2;
		private const double DefLayoutRatioBulkMode = 5;
		private const bool DefSuppressUpdateNotification = false;
		

		/// <summary>
		/// String settings start as empty text. When a loaded file lacks an element, the initial
		/// value stays, because the deserializer starts from a freshly constructed object.
		/// </summary>
		private string _mapHashProvincesBitmap = "";
		private string _mapHashDefinitions = "";
		private string _mapHashProvinceNames = "";
		private string _lastCountry = "";
		private string _suppressUpdateNotification = "";
		private string _filterSet = "";

		/// <summary>
		/// Default identifier for HQ regiments, which a loaded settings file can override.
		/// </summary>
		private string _typeStrHQ = "hq_brigade";


		/// <summary>
		/// Eleven column widths, all zero until set or loaded.
		/// </summary>
		private int[] _leaderTableColumnWidths = new int[11];
		/// <summary>
		/// Not initialised here, so both ratios are 0 unless set or loaded.
		/// </summary>
		private float _layoutRatioOob;
		private float _layoutRatioBulk;
		private YesNoOption _verboseLogging;
		private LoadOption _lastLoadOption;

		/// <summary>
		/// Serializes the settings to file.
		/// </summary>
		internal static void Save()
		{
			// FileMode.Create overwrites an existing file, and a null SettingsFilePath makes the
			// FileStream constructor throw.
			using (Stream s = new FileStream(SettingsFilePath, FileMode.Create, FileAccess.Write, FileShare.Write))
			{
				XmlSerializer ser = new XmlSerializer(typeof(InternalSettings));
				ser.Serialize(s, _instance);
			}
		}

		/// <summary>
		/// Deserializes the settings from file.
		/// </summary>
		internal static void Load()
		{
			using (Stream s = new FileStream(SettingsFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				XmlSerializer d = new XmlSerializer(typeof(InternalSettings));
				// FileMode.Open throws if the file is missing, which leaves the previous instance
				// in place.
				_instance = (InternalSettings)d.Deserialize(s);
			}
		}
		#region user-settings
		
		[Browsable(false)]
		[DisplayName("Verbose logging")]
		[Category("Internal")]
		public YesNoOption VerboseLogging { get { return _verboseLogging; } set { _verboseLogging = value; } }

		[Category("Internal")]
		[Browsable(false)]
		[DisplayName("Last country")]
		public String LastCountry { get { return _lastCountry; }set { _lastCountry = value; }}

		#endregion
		
		[Browsable(false)]
		[DisplayName("Supress Update Notification")]
		[Category("Internal")]
		[Description("Supress Update Notification")]
		public String SuppressUpdate { get { return _suppressUpdateNotification; }set { _suppressUpdateNotification = value; }}

		[Browsable(false)]
		[DisplayName("HQ regiment ID string")]
		[Description("The string used to identify HQ regiments")]
		[Category("Internal")]
		public String TypeStrHQ { get { return _typeStrHQ; } set { _typeStrHQ = value; } }

		[Browsable(false)]
		[DisplayName("Last load option")]
		[Description("The save game loading option selected the last time ART was run")]
		[Category("Internal")]
		public LoadOption LastLoadOption { get { return _lastLoadOption; }set { _lastLoadOption = value; }}

		[Browsable(false)]
		[DisplayName("Filter set")]
		[Description("The file name of the filter set to use")]
		[Category("Internal")]
		public String FilterSet { get { return _filterSet; } set { _filterSet = value; } }

		[Browsable(false)]
		[DisplayName("Layout ratio OOB")]
		[Description("The layout ratio for the main view while in OOB mode")]
		[Category("Internal")]
		public float LayoutRatioOob { get { return _layoutRatioOob; } set { _layoutRatioOob = value; } }

		[Browsable(false)]
		[DisplayName("Layout ratio")]
		[Description("The layout ratio for the main view while in bulk mode")]
		[Category("Internal")]
		public float LayoutRatioBulk { get { return _layoutRatioBulk; } set { _layoutRatioBulk = value; } }

		/// <summary>
		/// The getter returns the live array, so changing its elements changes the settings
		/// directly; the setter swaps in a whole new set of widths.
		/// </summary>
		[Browsable(false)]
		[DisplayName("LeaderTableNameCol")]
		[Description("The width of the Name column of the leader table")]
		[Category("Internal")]
		public int[] LeaderTableColumnWidths { get { return _leaderTableColumnWidths; } set { _leaderTableColumnWidths = value; } }

		/// <summary>
		/// The three map hash strings are only stored as text here and start empty.
		/// </summary>
		[Browsable(false)]
		[DisplayName("MD5 hash of provinces.bmp")]
		[Description("MD5 hash of provinces.bmp")]
		[Category("Internal")]
		public string MapHashProvincesBitmap { get { return _mapHashProvincesBitmap; } set { _mapHashProvincesBitmap = value; } }

		[Browsable(false)]
		[DisplayName("MD5 hash of definitions.csv")]
		[Description("MD5 hash of definitions.csv")]
		[Category("Internal")]
		public string MapHashDefinitions { get { return _mapHashDefinitions; } set { _mapHashDefinitions = value; } }
		
		[Browsable(false)]
		[DisplayName("MD5 hash of provincenames.csv")]
		[Description("MD5 hash of provincenames.csv")]
		[Category("Internal")]
		public string MapHashProvinceNames { get { return _mapHashProvinceNames; } set { _mapHashProvinceNames = value; } }

		// Path variables

		/// <summary>
		/// The path to the file containing the saved settings.
		/// </summary>
		public static string SettingsFilePath;
	}
}
