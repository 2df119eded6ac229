using System;
using System.IO;
using System.Xml.Serialization;
using Aldetix.Hoi3.Art.Gui;
using System.ComponentModel;
using System.Collections.Specialized;


namespace Aldetix.Hoi3.Art
{
	/// <summary>
	/// Class that contains any and all user settings.
	/// </summary>
	[Serializable]
	public class PathSettings
	{
		//Default values
		private const bool DefVerboseLogging = false;

		// Full paths settings variables
		private string _hoiInstallPath = "";
		/// <summary>
		/// Holds the paths used last, kept in one shared instance saved as XML at SettingsFilePath.
		/// </summary>
		private string _lastModPath = "";
		private string _lastSaveFile = "";
		/// <summary>
		/// False until a loaded file sets it.
		/// </summary>
		private bool _useTfh;

		/// <summary>
		/// Key name collection of user's hoi's root paths
		/// </summary>
		private StringCollection _rootPathCollection = new StringCollection();

		#region Singleton: PathSettings
		/// <summary>
		/// Private, but XmlSerializer can still create it when Load runs.
		/// </summary>
		private PathSettings()
		{
		}
	
		/// <summary>
		/// Load swaps this object out, so references taken earlier keep the old values.
		/// </summary>
		private static PathSettings _instance = new PathSettings();
		
		
		/// <summary>
		/// Gets the one instance of the user settings.
		/// </summary>
		/// <value>The instance of the class PathSettings.</value>
		public static PathSettings Settings { get { return _instance; } }
		#endregion
		
		/// <summary>
		/// Serializes the settings to file.
		/// </summary>
		internal static void Save()
		{
			// An existing file is truncated first; the path must be set before calling.
			using (Stream s = new FileStream(SettingsFilePath, FileMode.Create, FileAccess.Write, FileShare.Write))
			{
				XmlSerializer ser = new XmlSerializer(typeof(PathSettings));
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
				XmlSerializer d = new XmlSerializer(typeof(PathSettings));
				// A missing or unreadable file throws and leaves the old instance in place.
				_instance = (PathSettings)d.Deserialize(s);
			}
		}
		
		#region construct settings
		#region instance variable accessers

		[Browsable(false)]
		[Category("Internal")]
		[DisplayName("A list of HoI3 root folders")]
		public StringCollection RootPathCollection { get { return _rootPathCollection; } }
		
		[Browsable(false)]
		[DisplayName("The path of the HoI3 root folder used last")]
		[Category("Internal")]
		public String LastRootPath { get { return _hoiInstallPath; } set { _hoiInstallPath = value; } }

		[Browsable(false)]
		[DisplayName("The name of the mod used last")]
		[Category("Internal")]
		public String LastModFile { get { return _lastModPath; }set { _lastModPath = value; }}
		
		[Category("Internal")]
		[DisplayName("The name of the save game loaded last")]
		[Browsable(false)]
		public String LastFile { get { return _lastSaveFile; } set { _lastSaveFile = value; } }
		
		[Category("Internal")]
		[DisplayName("Was Tfh used the last time?")]
		[Browsable(false)]
		public bool LastUseTfh { get { return _useTfh; }set { _useTfh = value; }}

		#endregion
		#endregion
		
		#region file paths
		
		/// <summary>
		/// The path to the file containing the saved settings.
		/// </summary>
		public static string SettingsFilePath;
		#endregion
	}
}
