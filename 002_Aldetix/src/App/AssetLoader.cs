/*
 * Loads the game data the tool works with and keeps it in static fields: localisation text, unit
 * types with their counter images, leader traits, country tags, colours and flags, formation
 * names, technologies, unit models and the province map. The file resolver and folder set must
 * exist before loading, so CreateFileLocator runs first, then CreatePaths, because the loaders
 * take their paths from them. LoadAssets runs the loaders in a fixed order, since later loaders
 * read tables filled by earlier ones, and reports progress through the shared status form. Run
 * mode and storage folder are detected lazily on first request, and the cached map binary lives in
 * that folder.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using FilterEditor;
using App.Units;
using App.Events;
using C;
using Aldetix.Hoi3.Art.Core;



namespace App
{
	public class AssetLoader
	{
		/// <summary>
		/// NotStarted means detection has not run yet; GetRunMode and GetStoragePath trigger it on
		/// first use.
		/// </summary>
		public enum RunMode
		{
			NotStarted,
			Normal,
			Portable
		}
		/// <summary>
		/// Folder below the user's application data folder, used as storage only in normal mode.
		/// </summary>
		private const string StorageFolderName = "aldetix\\ART";
		/// <summary>
		/// Cleared at the start of LoadAssets and set only after every step, the map included, has
		/// finished.
		/// </summary>
		private static bool assetsLoaded;
		private static RunMode runMode = RunMode.NotStarted;
		private static string storagePath;
		internal const string AppTitle = "Army Restructuring Tool";
		internal const string AppAcronym = "ART";
		internal const int Revision = 1;
		internal const int MapBuildSteps = 4;
		/// <summary>
		/// Folders and Files stay null until CreatePaths and CreateFileLocator run, and the loaders
		/// use them without checks.
		/// </summary>
		internal static MapFolders Folders = null;
		internal static FileResolverBase Files = null;
		internal static ModInfo ModSelector = new ModInfo();
		/// <summary>
		/// Keyed by localisation key; every reader here takes the display text from index 1 of the
		/// entry's array.
		/// </summary>
		internal static Dictionary<string, string[]> Localisation = null;
		internal static Dictionary<string, Color> CountryColors = null;
		internal static Bitmap EmptyPositionIcon = null;
		/// <summary>
		/// Each array holds the ten markers laid out by CreateMarkerSet; the Small sets use 8x8
		/// glyphs and the Large sets 6x6, and the Mirrored sets stack glyphs vertically and centre
		/// them.
		/// </summary>
		internal static Bitmap[] MarkersSmallPlain = null, MarkersSmallMirrored = null, MarkersLargePlain = null, MarkersLargeMirrored = null;
		internal static Bitmap LoadAirIcon = null, LoadBoatIcon = null, DelayIcon = null, AirBaseIcon = null, NavalBaseIcon = null, SoftnessIcon = null, SuppliesBarIcon = null, FuelBarIcon = null, SuppliesHighIcon = null, SuppliesLowIcon = null, NoSuppliesIcon = null, FuelHighIcon = null, FuelLowIcon = null, NoFuelIcon = null, SpeedBarIcon = null, RangeBarIcon = null, CombinedArmsIcon = null;
		internal static Bitmap[] ExperienceIcons = null;
		/// <summary>
		/// Placeholder sizes; LoadInfoAreaAssets replaces both with sizes derived from the
		/// experience icon width.
		/// </summary>
		internal static Size CounterSizeLarge = new Size(17, 6);
		internal static Size CounterSizeSmall = new Size(17, 6);
		internal static Dictionary<string, Bitmap> CountryFlags = null;
		internal static Bitmap[] TraitIcons = null;
		internal static Dictionary<string, int> TraitIndexByName = null;
		internal static Dictionary<int, string> TraitNames = null;
		internal static Bitmap[] RankIcons = null;
		internal static string[] RankLabels = null;
		/// <summary>
		/// Maps a unit's position in Units to the positions of the units listed as its upgrade
		/// targets.
		/// </summary>
		internal static Dictionary<int, List<int>> UpgradePaths = null;
		/// <summary>
		/// All three map a unit key to the unit's position in Units, and LoadUnits fills them
		/// together so the same index is stored in each.
		/// </summary>
		internal static Dictionary<string, int> UnitIndexByKey = null, UnitIndexByTitle = null, UnitIndexByName = null;
		internal static List<UnitIcon> Units = null;
		internal static ProvinceMap MapBuilder = null;
		internal static Dictionary<string, MapLabel> Technologies = null;
		/// <summary>
		/// Created empty so lookups work before LoadTechnologies runs; that method replaces them
		/// with fresh dictionaries keyed by technology code.
		/// </summary>
		internal static Dictionary<string, int> TechDivisionSizes = new Dictionary<string, int>();
		internal static Dictionary<string, float> TechArmorValues = new Dictionary<string, float>();
		internal static Dictionary<string, float> TechSpeeds = new Dictionary<string, float>();
		internal static Dictionary<string, int> TechRanges = new Dictionary<string, int>();
		/// <summary>
		/// These formation arrays are parallel and indexed by the numeric value of FormationType,
		/// as set up in LoadFormationData.
		/// </summary>
		internal static string[] FormationLongNames = null, FormationPlainNames = null, FormationSymbols = null;
		internal static int[] FormationLevelCounts = null;
		internal static string[] FormationShortNames = null, FormationPluralNames = null, FormationStackedSymbols = null, CountryCodes = null;
		internal static Dictionary<string, Aldetix.Hoi3.Art.Core.FormationType> FormationTypeByLongName = null, FormationTypeByShortName = null;
		internal static Dictionary<string, UnitFlags> UnitGroupByKey = null;


		/// <summary>
		/// Entries hold syntax and description separated by ';'; headings such as "References;"
		/// have an empty description or a short note after the separator.
		/// </summary>
		internal static string[] ScriptHelpLines = new string[]
		{
			"Smart generators;",
			"%n%;Arabic numeral (1,2,3, ...)",
			"%o%;Ordinal numeral (1st, 2nd, 3rd, ...)",
			"%r%;Roman numeral (I, II, III, ...)",
			"%a%;Alphanumeric numeral (A, B, C, ...)",
			"References;",
			"%ta%;The complete name of the parent theatre",
			"%tcx?y:z%;If the parent theatre's name contains x, replace with y else with z (x,y,z: strings)",
			"%tex%;Any part of the parent theatre's name enclosed by x. x is optional and denotes the character enclosing the nickname (default: \" ).",
			"%twx%;The word at the position indicated by x in the parent theatre's name (x: single digit)",
			"%sa%, %scx?y:z%, %sex%, %twx%; As above, but reference the parent HQ's name instead",
			"%f%;The formation type of the unit",
			"%p%;The name of the province in which the unit currently resides",
			"%hx%;Preserve the unit's nickname and re-insert it at the position of this placeholder. x is optional and denotes the character enclosing the nickname (default: ' ).",
			"Options;Insert directly before the closing '%'",
			"!.;Keep any trailing periods in the referenced string"
		};
		internal static string[] ConditionHelpLines = new string[]
		{
			"Boolean operators;",
			"& or 'and';And",
			"| or 'or';Or",
			"! or 'not';Not",
			"(...);evaluation of expressions inside parentheses takes precedence",
			"General Conditions;",
			"form(x);Formation is x",
			"Element Conditions;",
			"size(n);Unit consists of exactly n elements.",
			"size(m,n);Unit consists of m to n elements. n is ignored if it is 0.",
			"min(x,n);Unit consists of at least n elements of the given type(s).",
			"max(x,n);Unit consists of at most n elements of the given type(s).",
			"one(x);Unit contains exactly one element of the given types(s).",
			"none(x);Unit contains no elements of the given type(s).",
			"only(x);Unit contains only elements of the given type(s).",
			"more(x,y);Unit contains more elements of type x than y (1).",
			"moreeq(x,y);Unit contains more or an equal number of elements of type x than/as y (1).",
			"most(x);Most of the elements of the unit are of the given type.",
			"mosteq(x);Most or an equal number of elements of the unit are of the given type.",
			"least(x);Least of the elements of the unit are of the given type.",
			"least(x);Least or the an equal number of elements of the unit are of the given type.",
			"Unit Conditions;",
			"<element condition>f;Syntax and evaluation are similar to the element conditions, but the conditions are evaluated against the subordinate units.",
			"Note;For most expressions 'x' represents either a single type or a comma-delimited list of alternative types. If an expression only accepts a single type argument, this is noted by '(1)'"
		};




		public static bool IsAssetsLoaded()
		{
			return AssetLoader.assetsLoaded;
		}
		public static void ClearAssetsLoaded()
		{
			AssetLoader.assetsLoaded = false;
		}
		/// <summary>
		/// Detection runs once; later calls return the stored mode.
		/// </summary>
		public static RunMode GetRunMode()
		{
			if (runMode == RunMode.NotStarted)
			{
				DetectRunMode();
			}
			return runMode;
		}
		public static string GetStoragePath()
		{
			if (runMode == RunMode.NotStarted)
			{
				DetectRunMode();
			}
			return storagePath;
		}
		/// <summary>
		/// A file named isPortable.txt next to the executable selects portable mode, which stores
		/// data in the executable's folder; otherwise data goes to the application data folder.
		/// </summary>
		static void DetectRunMode()
		{
			string markerPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "isPortable.txt");
			runMode = File.Exists(markerPath) ? RunMode.Portable : RunMode.Normal;
			AppLog.Logger.Info(runMode == RunMode.Portable ? "Running in portable mode" : "Running in normal mode");
			// runMode is already set above, so this call returns it directly and does not re-enter
			// DetectRunMode.
			if (GetRunMode() == RunMode.Portable)
			{
				storagePath = Path.GetDirectoryName(Application.ExecutablePath);
			}
			else
			{
				// In normal mode the folder is created when missing, so later writes such as
				// map.bin have a target.
				storagePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AssetLoader.StorageFolderName);
				if (!Directory.Exists(storagePath))
				{
					Directory.CreateDirectory(storagePath);
					AppLog.Logger.Info("Created storage folder");
				}
			}
			AppLog.Logger.Info("Storage folder: " + storagePath);
		}
		/// <summary>
		/// Runs every loader and then builds or loads the map, switching the status form's progress
		/// style between the unit and leader loads, which report steps, and the rest.
		/// </summary>
		internal static void LoadAssets()
		{
			try
			{
				AssetLoader.assetsLoaded = false;
				StatusForm status = StatusForm.GetInstance();
				status.ClearMessages();
				int messageIndex = status.LogMessage("Loading assets");
				status.SetPrefix(" -> ");
				// The order matters: LoadUnits reads Localisation, LoadTechnologies scans Units,
				// LoadUnitModels needs UnitIndexByKey, Technologies and Localisation, and LoadMap
				// hands Localisation to the province map.
				BackgroundTask.Run(new BackgroundTask.Work(AssetLoader.LoadLocalisation));
				BackgroundTask.Run(new BackgroundTask.Work(AssetLoader.LoadUnits));
				BackgroundTask.Run(new BackgroundTask.Work(AssetLoader.LoadLeaders));
				status.SetMarqueeStyle();
				BackgroundTask.Run(new BackgroundTask.Work(AssetLoader.LoadCountryCodes));
				BackgroundTask.Run(new BackgroundTask.Work(AssetLoader.LoadCountryColors));
				BackgroundTask.Run(new BackgroundTask.Work(AssetLoader.LoadFormationData));
				BackgroundTask.Run(new BackgroundTask.Work(AssetLoader.LoadInfoAreaAssets));
				BackgroundTask.Run(new BackgroundTask.Work(AssetLoader.LoadCountryFlags));
				BackgroundTask.Run(new BackgroundTask.Work(AssetLoader.CreateMarkers));
				BackgroundTask.Run(new BackgroundTask.Work(AssetLoader.LoadSpecialIcons));
				BackgroundTask.Run(new BackgroundTask.Work(AssetLoader.LoadTechnologies));
				BackgroundTask.Run(new BackgroundTask.Work(AssetLoader.LoadUnitModels));
				status.SetContinuousStyle();
				AssetLoader.LoadMap(StatusForm.GetInstance());
				AssetLoader.assetsLoaded = true;
				status.ShowStatus(messageIndex);
				status.SetPrefix("");
				AppLog.Logger.Info("Assets loaded");
			}
			catch (Exception ex)
			{
				// Any loader failure, including a duplicate unit key rethrown by LoadUnits,
				// surfaces as a DataIOException and leaves assetsLoaded false.
				throw new DataIOException("AssetLoadingException", ex);
			}
		}
		/// <summary>
		/// Chooses the resolver from the mod settings; this must run before CreatePaths, which
		/// passes Files into MapFolders.
		/// </summary>
		public static void CreateFileLocator()
		{
			if (AssetLoader.ModSelector.UseDocumentsMode)
			{
				AssetLoader.Files = new UserDirResolver(AssetLoader.ModSelector);
				return;
			}
			AssetLoader.Files = new ReplacePathResolver(AssetLoader.ModSelector);
		}
		public static void CreatePaths()
		{
			Folders = new MapFolders(ModSelector, Files);
		}
		/// <summary>
		/// Builds the province map from the definitions file and provinces bitmap, then either
		/// compiles it from source or reads the cached map.bin from the storage folder.
		/// </summary>
		private static void LoadMap(StatusForm status)
		{
			MapBuilder = new ProvinceMap(AssetLoader.Folders.ProvinceDefinitionFile, AssetLoader.Folders.ProvincesBitmap, Localisation, new ProgressCallback(status.SetProgressValue));
			string mapPath = Path.Combine(AssetLoader.GetStoragePath(), "map.bin");
			// The cached map holds the province names, so it is reused only if the file exists and
			// the hashes of the definitions source, the provinces bitmap and the province names
			// (the mod's file while a mod has one) still match the stored ones; any change to one
			// of them forces a rebuild.
			bool upToDate = File.Exists(mapPath)
				&& FileHash.Matches(FileHash.Compute(Folders.ProvinceDefinitionFile), Aldetix.Hoi3.Art.InternalSettings.Settings.MapHashDefinitions)
				&& FileHash.Matches(FileHash.Compute(Folders.ProvincesBitmap), Aldetix.Hoi3.Art.InternalSettings.Settings.MapHashProvincesBitmap)
				&& FileHash.Matches(FileHash.Compute(Folders.ProvinceNamesFile), Aldetix.Hoi3.Art.InternalSettings.Settings.MapHashProvinceNames);
			if (!upToDate)
			{
				// Progress runs from 1 to MapBuildSteps (4), reported by the province map through
				// the callback passed to its constructor.
				status.SetProgressRange(1L, MapBuildSteps);
				status.LogMessage("Compiling map data");
				AssetLoader.MapBuilder.LoadAsync();
				// The hashes are recorded only after the binary has been written, so a failed
				// build never stores hashes for a map.bin that was not saved.
				AssetLoader.MapBuilder.SaveBinary(mapPath);
				Aldetix.Hoi3.Art.InternalSettings.Settings.MapHashProvincesBitmap = FileHash.ToText(FileHash.Compute(Folders.ProvincesBitmap));
				Aldetix.Hoi3.Art.InternalSettings.Settings.MapHashDefinitions = FileHash.ToText(FileHash.Compute(Folders.ProvinceDefinitionFile));
				Aldetix.Hoi3.Art.InternalSettings.Settings.MapHashProvinceNames = FileHash.ToText(FileHash.Compute(Folders.ProvinceNamesFile));
				Aldetix.Hoi3.Art.InternalSettings.Save();
				status.ShowStatus(-1);
				return;
			}
			status.LogMessage("Loading map data");
			AssetLoader.MapBuilder.LoadFile(mapPath);
			status.ShowStatus(-1);
		}
		/// <summary>
		/// Collects every CSV file in the localisation folder into one table.
		/// </summary>
		static void LoadLocalisation()
		{
			StatusForm.GetInstance().LogMessage("Loading localisation data");
			List<string> files = AssetLoader.Files.FindFiles(AssetLoader.Folders.LocalisationPath, "*.csv");
			foreach (string file in files)
			{
				// Passing the current table back in lets each file add to the same dictionary
				// instead of replacing it.
				AssetLoader.Localisation = CsvFile.Load(file, ';', AssetLoader.Localisation);
			}
			StatusForm.GetInstance().ShowStatus(-1);
		}
		/// <summary>
		/// Three icons are read from game images and scaled to 16x16; the others are drawn by
		/// IconFactory.
		/// </summary>
		static void LoadSpecialIcons()
		{
			StatusForm.GetInstance().LogMessage("Preparing special icons");
			int size = 16;
			AssetLoader.LoadAirIcon = AssetLoader.LoadScaledBitmap(AssetLoader.Folders.LoadAirButtonImage, size, size);
			AssetLoader.LoadBoatIcon = AssetLoader.LoadScaledBitmap(AssetLoader.Folders.LoadBoatButtonImage, size, size);
			AssetLoader.DelayIcon = AssetLoader.LoadScaledBitmap(AssetLoader.Folders.UnitStatusDelayImage, size, size);
			AssetLoader.AirBaseIcon = IconFactory.AirBaseIcon();
			AssetLoader.NavalBaseIcon = IconFactory.NavalBaseIcon();
			AssetLoader.SoftnessIcon = IconFactory.SoftnessIcon();
			AssetLoader.CombinedArmsIcon = IconFactory.CombinedArmsIcon();
			AssetLoader.FuelHighIcon = IconFactory.FuelHighIcon();
			AssetLoader.FuelLowIcon = IconFactory.FuelLowIcon();
			AssetLoader.NoFuelIcon = IconFactory.NoFuelIcon();
			AssetLoader.SuppliesHighIcon = IconFactory.SuppliesHighIcon();
			AssetLoader.SuppliesLowIcon = IconFactory.SuppliesLowIcon();
			AssetLoader.NoSuppliesIcon = IconFactory.NoSuppliesIcon();
			StatusForm.GetInstance().ShowStatus(-1);
		}
		/// <summary>
		/// Always returns a new bitmap of the requested size: the source is stretched onto it and
		/// disposed, or, when the image cannot be loaded, it is filled red and a warning is logged.
		/// </summary>
		static Bitmap LoadScaledBitmap(string path, int width, int height)
		{
			Bitmap bitmap = new Bitmap(width, height);
			Bitmap source = AssetLoader.LoadBitmap(path);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				if (source == null)
				{
					AppLog.Logger.Warn(path + " not found - using error image");
					graphics.Clear(Color.Red);
				}
				else
				{
					graphics.DrawImage(source, new Rectangle(0, 0, width, height));
					source.Dispose();
				}
			}
			return bitmap;
		}
		/// <summary>
		/// One black 2 pixel pen draws all four sets and is disposed afterwards.
		/// </summary>
		static void CreateMarkers()
		{
			StatusForm.GetInstance().LogMessage("Preparing markers");
			using (Pen pen = new Pen(Brushes.Black, 2f))
			{
				AssetLoader.MarkersSmallPlain = AssetLoader.CreateMarkerSet(pen, 6, 8, 8, 2, false, false);
				AssetLoader.MarkersSmallMirrored = AssetLoader.CreateMarkerSet(pen, 6, 8, 8, 2, true, true);
				AssetLoader.MarkersLargePlain = AssetLoader.CreateMarkerSet(pen, 6, 6, 6, 2, false, false);
				AssetLoader.MarkersLargeMirrored = AssetLoader.CreateMarkerSet(pen, 6, 6, 6, 2, true, true);
			}
			StatusForm.GetInstance().ShowStatus(-1);
		}
		/// <summary>
		/// Builds a single set by calling CreateMarker with the same glyph size and layout for
		/// every slot.
		/// </summary>
		static Bitmap[] CreateMarkerSet(Pen pen, int maxCount, int width, int height, int spacing, bool vertical, bool centered)
		{
			// Fixed layout read by index elsewhere: 0-5 are Land with 1-6 glyphs, 6-7 Air with
			// 1-2, 8-9 Naval with 1-2. Keep maxCount at least 6 or the Land markers need more
			// room than the bitmap has.
			Bitmap[] markers = new Bitmap[10];
			markers[0] = AssetLoader.CreateMarker(1, maxCount, width, height, spacing, pen, RecruitMode.Land, vertical, centered);
			markers[1] = AssetLoader.CreateMarker(2, maxCount, width, height, spacing, pen, RecruitMode.Land, vertical, centered);
			markers[2] = AssetLoader.CreateMarker(3, maxCount, width, height, spacing, pen, RecruitMode.Land, vertical, centered);
			markers[3] = AssetLoader.CreateMarker(4, maxCount, width, height, spacing, pen, RecruitMode.Land, vertical, centered);
			markers[4] = AssetLoader.CreateMarker(5, maxCount, width, height, spacing, pen, RecruitMode.Land, vertical, centered);
			markers[5] = AssetLoader.CreateMarker(6, maxCount, width, height, spacing, pen, RecruitMode.Land, vertical, centered);
			markers[6] = AssetLoader.CreateMarker(1, maxCount, width, height, spacing, pen, RecruitMode.Air, vertical, centered);
			markers[7] = AssetLoader.CreateMarker(2, maxCount, width, height, spacing, pen, RecruitMode.Air, vertical, centered);
			markers[8] = AssetLoader.CreateMarker(1, maxCount, width, height, spacing, pen, RecruitMode.Naval, vertical, centered);
			markers[9] = AssetLoader.CreateMarker(2, maxCount, width, height, spacing, pen, RecruitMode.Naval, vertical, centered);
			return markers;
		}
		/// <summary>
		/// Draws count glyphs in a strip sized for maxCount glyphs. Horizontal example with width
		/// 8, spacing 2 and maxCount 6: the bitmap is (8+2)*6-2 = 58 wide, and with count 2 the
		/// glyphs fill 18 pixels from x = 0 because no centring is applied.
		/// </summary>
		static Bitmap CreateMarker(int count, int maxCount, int width, int height, int spacing, Pen pen, RecruitMode mode, bool vertical, bool centered)
		{
			int stepX;
			int stepY;
			int bitmapWidth;
			int bitmapHeight;
			int usedWidth;
			int usedHeight;
			int offsetX;
			int offsetY;
			// Vertical example with height 8, spacing 2, maxCount 6 and count 2: the bitmap is 58
			// high, the glyphs use 18 pixels, and centring starts them at (58-18)/2 = 20.
			if (vertical)
			{
				stepX = 0;
				stepY = height + spacing;
				bitmapWidth = width;
				bitmapHeight = (height + spacing) * maxCount - spacing;
				usedWidth = width;
				usedHeight = (height + spacing) * count - spacing;
				offsetX = 0;
				offsetY = (centered ? ((bitmapHeight - usedHeight) / 2) : 0);
			}
			else
			{
				stepX = width + spacing;
				stepY = 0;
				bitmapWidth = (width + spacing) * maxCount - spacing;
				bitmapHeight = height;
				usedWidth = (width + spacing) * count - spacing;
				usedHeight = height;
				offsetX = (centered ? ((bitmapWidth - usedWidth) / 2) : 0);
				offsetY = 0;
			}
			Bitmap bitmap = new Bitmap(bitmapWidth, bitmapHeight);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				// The white background is made transparent at the end, so only the pen strokes
				// remain visible.
				graphics.Clear(Color.White);
				for (int i = 0; i < count; i++)
				{
					switch (mode)
					{
						case RecruitMode.Air:
						{
							float centerX = offsetX + width / 2;
							float centerY = offsetY + height / 2;
							graphics.DrawLine(pen, offsetX + i * stepX, centerY + i * stepY, offsetX + i * stepX + width, centerY + i * stepY);
							graphics.DrawLine(pen, centerX + i * stepX, offsetY + i * stepY, centerX + i * stepX, offsetY + i * stepY + height);
							break;
						}
						// Two horizontal bars around the centre: with height 8 and a 2 pixel pen,
						// upperY lies 4-2 = 2 and lowerY 5 pixels below the glyph top.
						case RecruitMode.Naval:
						{
							float upperY = offsetY + height / 2 - pen.Width;
							float lowerY = offsetY + height / 2 + 1;
							graphics.DrawLine(pen, offsetX + i * stepX, upperY + i * stepY, offsetX + i * stepX + width - 1, upperY + i * stepY);
							graphics.DrawLine(pen, offsetX + i * stepX, lowerY + i * stepY, offsetX + i * stepX + width - 1, lowerY + i * stepY);
							break;
						}
						// An X drawn corner to corner across the glyph; the SetPixel calls also
						// colour the top-left and top-right corner pixels in the pen colour.
						default:
						{
							graphics.DrawLine(pen, offsetX + i * stepX, offsetY + i * stepY, offsetX + i * stepX + width - 1, offsetY + i * stepY + height - 1);
							graphics.DrawLine(pen, offsetX + i * stepX, offsetY + i * stepY + height - 1, offsetX + i * stepX + width - 1, offsetY + i * stepY);
							bitmap.SetPixel(offsetX + i * stepX, offsetY + i * stepY, pen.Color);
							bitmap.SetPixel(offsetX + i * stepX + width - 1, offsetY + i * stepY, pen.Color);
							break;
						}
					}
				}
			}
			bitmap.MakeTransparent(Color.White);
			return bitmap;
		}
		/// <summary>
		/// Builds a tag-to-flag table from the TGA files in the flags folder.
		/// </summary>
		static void LoadCountryFlags()
		{
			StatusForm.GetInstance().LogMessage("Loading country flags");
			List<string> files = AssetLoader.Files.FindFiles(AssetLoader.Folders.FlagsPath, "*.tga");
			AssetLoader.CountryFlags = new Dictionary<string, Bitmap>(files.Count);
			int loaded = 0;
			for (int i = 0; i < files.Count; i++)
			{
				string fileName = Path.GetFileName(files[i]);
				// Only seven-character names, three letters plus ".tga", are used, and their first
				// three characters become the country tag.
				if (fileName.Length == 7)
				{
					string key = fileName.Substring(0, 3);
					if (!AssetLoader.CountryFlags.ContainsKey(key))
					{
						// The first file found for a tag wins; a flag that fails to load is stored
						// as null.
						AssetLoader.CountryFlags.Add(key, AssetLoader.LoadBitmap(files[i]));
					}
					// The counter also grows for duplicate tags, so the logged number can be
					// higher than the number of dictionary entries.
					loaded++;
				}
			}
			AppLog.Logger.Debug(string.Concat(new object[]
			{
				"Loaded ",
				loaded,
				" country flags"
			}));
			StatusForm.GetInstance().ShowStatus(-1);
		}
		static void LoadInfoAreaAssets()
		{
			StatusForm.GetInstance().LogMessage("Preparing info area assets");
			Bitmap sheet = IconFactory.ExperienceSheet();
			// The sheet's top-left pixel is the background colour made transparent in every
			// cut-out icon.
			Color background = sheet.GetPixel(0, 0);
			int iconCount = 11;
			AssetLoader.ExperienceIcons = new Bitmap[iconCount];
			for (int i = 0; i < iconCount; i++)
			{
				// Cells are 28x8 at a 30 pixel stride and are stored in reverse order: the cell at
				// x = 0 goes to index 10 and the cell at x = 300 to index 0.
				int target = iconCount - 1 - i;
				AssetLoader.ExperienceIcons[target] = sheet.Clone(new Rectangle(30 * i, 0, 28, 8), sheet.PixelFormat);
				AssetLoader.ExperienceIcons[target].MakeTransparent(background);
			}
			Size size = AssetLoader.ExperienceIcons[0].Size;
			// Large counters are as wide as an experience icon, 28 pixels, and 6 high.
			AssetLoader.CounterSizeLarge = new Size(size.Width, 6);
			AssetLoader.SuppliesBarIcon = IconFactory.SuppliesBarIcon();
			AssetLoader.FuelBarIcon = IconFactory.FuelBarIcon();
			AssetLoader.SpeedBarIcon = IconFactory.SpeedBarIcon();
			AssetLoader.RangeBarIcon = IconFactory.RangeBarIcon();
			// Small counters leave room for the bar icon plus a 1 pixel gap: with a 28 pixel
			// experience icon and an 8 pixel bar icon the width is 19. SuppliesBarIcon must be created
			// before this line.
			AssetLoader.CounterSizeSmall = new Size(AssetLoader.ExperienceIcons[0].Size.Width - (AssetLoader.SuppliesBarIcon.Width + 1), 6);
			StatusForm.GetInstance().ShowStatus(-1);
		}
		/// <summary>
		/// Loads trait names and icons, builds rank labels and icons, and registers every leader
		/// file with ConfigParser.
		/// </summary>
		static void LoadLeaders()
		{
			StatusForm.GetInstance().LogMessage("Loading leaders");
			List<ConfigNode> traits = ConfigReader.Read(AssetLoader.Folders.TraitsFile).setElements;
			AssetLoader.TraitIndexByName = new Dictionary<string, int>();
			AssetLoader.TraitNames = new Dictionary<int, string>();
			// The array is sized by all trait entries, duplicates included; index only advances
			// for new codes, so each skipped duplicate leaves a trailing slot null.
			AssetLoader.TraitIcons = new Bitmap[traits.Count];
			int index = 0;
			using (List<ConfigNode>.Enumerator enumerator = traits.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ConfigNode trait = enumerator.Current;
					if (!AssetLoader.TraitIndexByName.ContainsKey(trait.Code))
					{
						AssetLoader.TraitIndexByName.Add(trait.Code, index);
						string displayName = trait.Code.Replace('_', ' ');
						// Example: the code "old_guard" becomes "Old guard".
						displayName = char.ToUpper(displayName[0], CultureInfo.InvariantCulture) + displayName.Substring(1);
						AssetLoader.TraitNames.Add(index, displayName);
						string iconPath = AssetLoader.Files.ResolveFile(Path.Combine(AssetLoader.Folders.InterfacePath, "icon_" + trait.Code + ".dds"));
						AppLog.Logger.Debug("Loading " + iconPath);
						Bitmap icon = AssetLoader.LoadBitmap(iconPath);
						if (icon == null)
						{
							// A missing icon is replaced by an 8x8 red square so every stored
							// trait has an image.
							icon = AssetLoader.CreateErrorBitmap(8, 8);
						}
						AssetLoader.TraitIcons[index] = icon;
						index++;
					}
					else
					{
						AppLog.Logger.Warn("Ignored duplicate trait [" + trait.Code + "] in " + AssetLoader.Folders.TraitsFile);
					}
				}
			}
			// RankLabels holds five entries and RankIcons four, so the two arrays are not
			// index-aligned one to one.
			AssetLoader.RankLabels = new string[]
			{
				"-",
				"+",
				"++",
				"+++",
				"++++"
			};
			AssetLoader.RankIcons = new Bitmap[]
			{
				IconFactory.RankIcon(1),
				IconFactory.RankIcon(2),
				IconFactory.RankIcon(3),
				IconFactory.RankIcon(4)
			};
			List<string> files = AssetLoader.Files.FindFiles(AssetLoader.Folders.LeadersPath, "*.txt");
			StatusForm status = StatusForm.GetInstance();
			status.SetProgressRange(1L, files.Count);
			ConfigParser.Reset();
			// Progress advances one step per registered file, matching the range of files.Count
			// set above.
			for (int i = 0; i < files.Count; i++)
			{
				string file = files[i];
				ConfigParser.Register(file);
				status.StepProgress();
			}
			// May be null when the image cannot be loaded; LoadBitmap only logs a warning.
			AssetLoader.EmptyPositionIcon = AssetLoader.LoadBitmap(AssetLoader.Files.ResolveFile(Path.Combine(AssetLoader.Folders.PortraitsPath, "empty_position.tga")));
			status.ShowStatus(-1);
		}
		/// <summary>
		/// Reads every unit definition into a UnitIcon, resolves its counter image and localised
		/// names, and indexes it in the three lookup tables. Any duplicate key stops the whole
		/// load.
		/// </summary>
		static void LoadUnits()
		{
			StatusForm.GetInstance().LogMessage("Loading units");
			AppLog.Logger.Info("Loading units");
			AssetLoader.InitUnitGroups();
			int index = 0;
			string spritePrefix = "GFX_small_counter_";
			ConfigNode counterGfxRoot = new ConfigNode("CounterGfxRoot");
			// Gathers the sprite entries of all counter GFX files under one root; a file counts
			// only if its first top-level node is spriteTypes.
			foreach (string gfxFile in AssetLoader.Folders.CounterGfxFiles)
			{
				ConfigNode spriteTypes = ConfigReader.Read(gfxFile).setElements[0];
				if (spriteTypes.Code.Equals("spriteTypes"))
				{
					// Walking from the end keeps the index valid if MoveTo removes the node from
					// the list being walked.
					for (int j = spriteTypes.setElements.Count - 1; j >= 0; j--)
					{
						spriteTypes.setElements[j].MoveTo(counterGfxRoot);
					}
				}
			}
			List<string> files = AssetLoader.Files.FindFiles(AssetLoader.Folders.UnitsPath, "*.txt");
			AssetLoader.UnitIndexByKey = new Dictionary<string, int>();
			AssetLoader.UnitIndexByTitle = new Dictionary<string, int>();
			AssetLoader.UnitIndexByName = new Dictionary<string, int>();
			AssetLoader.Units = new List<UnitIcon>(files.Count);
			StatusForm.GetInstance().SetProgressRange(1L, files.Count);
			foreach (string file in files)
			{
				ConfigNode root = ConfigReader.Read(file);
				using (List<ConfigNode>.Enumerator enumerator = root.setElements.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ConfigNode unitNode = enumerator.Current;
						// type, max_strength and maximum_speed are read without null checks; flags
						// are true only for the literal value "yes", and missing numbers default
						// to 0, except softness, which defaults to 100.
						UnitStats stats = default(UnitStats);
						stats.Type = unitNode.GetChild("type").Value;
						ConfigNode entry = unitNode.GetChild("is_sub");
						stats.IsSub = (entry != null && entry.Value.Equals("yes"));
						entry = unitNode.GetChild("unit_group");
						// A missing or unknown unit_group leaves the group at default(UnitFlags).
						stats.UnitGroup = ((entry != null && AssetLoader.UnitGroupByKey.ContainsKey(entry.Value)) ? AssetLoader.UnitGroupByKey[entry.Value] : default(UnitFlags));
						entry = unitNode.GetChild("is_cag");
						stats.IsCag = (entry != null && entry.Value.Equals("yes"));
						entry = unitNode.GetChild("transport");
						stats.IsTransport = (entry != null && entry.Value.Equals("yes"));
						entry = unitNode.GetChild("capital");
						stats.IsCapital = (entry != null && entry.Value.Equals("yes"));
						entry = unitNode.GetChild("carrier_size");
						stats.CarrierSize = ((entry == null) ? 0 : int.Parse(entry.Value, CultureInfo.InvariantCulture));
						stats.MaxStrength = float.Parse(unitNode.GetChild("max_strength").Value, CultureInfo.InvariantCulture);
						stats.MaxSpeed = float.Parse(unitNode.GetChild("maximum_speed").Value, CultureInfo.InvariantCulture);
						entry = unitNode.GetChild("range");
						stats.Range = ((entry == null) ? 0f : float.Parse(entry.Value, CultureInfo.InvariantCulture));
						entry = unitNode.GetChild("build_cost_manpower");
						stats.ManpowerCost = ((entry == null) ? 0f : float.Parse(entry.Value, CultureInfo.InvariantCulture));
						entry = unitNode.GetChild("priority");
						stats.Priority = ((entry == null) ? 0f : float.Parse(entry.Value, CultureInfo.InvariantCulture));
						entry = unitNode.GetChild("softness");
						stats.Softness = ((entry == null) ? 100f : float.Parse(entry.Value, CultureInfo.InvariantCulture));
						stats.Name = unitNode.Code;
						stats.CounterFile = "";
						// The linear search matches a sprite whose unquoted name is
						// "GFX_small_counter_" plus the unit name, for example
						// GFX_small_counter_infantry_brigade, and keeps only the file name of its
						// texture, looked up under SmallCountersPath.
						using (List<ConfigNode>.Enumerator spriteEnumerator = counterGfxRoot.setElements.GetEnumerator())
						{
							while (spriteEnumerator.MoveNext())
							{
								ConfigNode sprite = spriteEnumerator.Current;
								if (sprite.GetChild("name").Value.Replace("\"", "").Equals(spritePrefix + stats.Name))
								{
									stats.CounterFile = AssetLoader.Files.ResolveFile(Path.Combine(AssetLoader.Folders.SmallCountersPath, Path.GetFileName(sprite.GetChild("texturefile").Value.Replace("\"", ""))));
									break;
								}
							}
						}
						// Units without a matching sprite fall back to unknown.dds in the same
						// folder.
						if (stats.CounterFile.Length == 0)
						{
							AppLog.Logger.Warn("No entry for " + stats.Name + " in CounterGfx files");
							stats.CounterFile = AssetLoader.Files.ResolveFile(Path.Combine(AssetLoader.Folders.SmallCountersPath, "unknown.dds"));
						}
						string[] localised;
						// The short name comes from the "<name>_short" entry; without one it is
						// built from the initials of the name.
						AssetLoader.Localisation.TryGetValue(stats.Name + "_short", out localised);
						if (localised == null)
						{
							AppLog.Logger.Warn("No shortname entry for " + stats.Name + " in localisation");
							stats.ShortName = AssetLoader.Abbreviate(stats.Name);
							AppLog.Logger.Warn("Using " + stats.ShortName + " as the shortened name");
						}
						else
						{
							stats.ShortName = localised[1];
						}
						AssetLoader.Localisation.TryGetValue(stats.Name, out localised);
						if (localised == null)
						{
							AppLog.Logger.Warn("No nice name entry for " + stats.Name + " in localisation");
							stats.DisplayName = stats.Name;
						}
						else
						{
							stats.DisplayName = localised[1];
						}
						UnitIcon unit = new UnitIcon(ref stats);
						// key holds the key being added, so the log names whichever of the three
						// keys was already present.
						string key = "";
						try
						{
							key = unit.Name;
							AssetLoader.UnitIndexByKey.Add(key, index);
							key = unit.SearchKey;
							AssetLoader.UnitIndexByTitle.Add(key, index);
							key = unit.UniqueKey;
							AssetLoader.UnitIndexByName.Add(key, index);
							AssetLoader.Units.Add(unit);
						}
						catch (ArgumentException)
						{
							AppLog.Logger.Error("Key already exists: {0}", key);
							unit.Dispose();
							counterGfxRoot.Dispose();
							throw;
						}
						// index advances only after the unit has been added to Units, so every
						// stored index equals the unit's position in that list.
						index++;
					}
				}
				StatusForm.GetInstance().StepProgress();
			}
			StatusForm.GetInstance().ShowStatus(-1);
		}
		/// <summary>
		/// Maps unit_group values from the unit files to UnitFlags.
		/// </summary>
		private static void InitUnitGroups()
		{
			AssetLoader.UnitGroupByKey = new Dictionary<string, UnitFlags>();
			AssetLoader.UnitGroupByKey["infantry_unit_type"] = UnitFlags.Infantry;
			AssetLoader.UnitGroupByKey["artillery_unit_type"] = UnitFlags.Artillery;
			AssetLoader.UnitGroupByKey["direct_fire_unit_type"] = UnitFlags.DirectFire;
			AssetLoader.UnitGroupByKey["support_unit_type"] = UnitFlags.Support;
			AssetLoader.UnitGroupByKey["armor_unit_type"] = UnitFlags.Armor;
		}
		/// <summary>
		/// Takes the upper-cased first letter of each underscore-separated part:
		/// "light_armor_brigade" gives "LAB".
		/// </summary>
		private static string Abbreviate(string name)
		{
			string[] parts = name.Split(new char[]
			{
				'_'
			});
			string abbreviation = "";
			for (int i = 0; i < parts.Length; i++)
			{
				string word = parts[i];
				abbreviation += word[0].ToString().ToUpper(CultureInfo.InvariantCulture);
			}
			if (abbreviation.Length == 0)
			{
				abbreviation = "???";
			}
			return abbreviation;
		}
		/// <summary>
		/// Each country history file yields the first three characters of its name as a tag, in the
		/// order FindFiles returns them.
		/// </summary>
		static void LoadCountryCodes()
		{
			StatusForm.GetInstance().LogMessage("Loading country codes");
			List<string> files = AssetLoader.Files.FindFiles(AssetLoader.Folders.CountriesHistoryPath, "*.txt");
			AssetLoader.CountryCodes = new string[files.Count];
			for (int i = 0; i < files.Count; i++)
			{
				AssetLoader.CountryCodes[i] = Path.GetFileName(files[i]).Substring(0, 3);
			}
			StatusForm.GetInstance().ShowStatus(-1);
		}
		/// <summary>
		/// Each entry of the countries file pairs a tag with a file path below "common"; the colour
		/// is read from that file's color block.
		/// </summary>
		static void LoadCountryColors()
		{
			StatusForm.GetInstance().LogMessage("Loading country colors");
			AssetLoader.CountryColors = new Dictionary<string, Color>();
			ConfigNode root = ConfigReader.Read(AssetLoader.Folders.CountriesFile);
			foreach (ConfigNode country in root.setElements)
			{
				try
				{
					string relativePath = Path.Combine("common", country.Value.Replace("\"", ""));
					string countryFile = AssetLoader.Files.ResolveFile(relativePath);
					ConfigNode countryNode = ConfigReader.Read(countryFile);
					ConfigNode colorNode = countryNode.GetChild("color");
					List<int> components = new List<int>();
					if (colorNode != null)
					{
						// Empty parts from repeated spaces are skipped, so "  12 34 56 " yields
						// 12, 34 and 56.
						string[] values = colorNode.setElements[0].Value.Split(new char[]
						{
							' '
						});
						for (int i = 0; i < values.Length; i++)
						{
							string part = values[i];
							if (part.Length > 0)
							{
								components.Add(int.Parse(part, CultureInfo.InvariantCulture));
							}
						}
					}
					if (!AssetLoader.CountryColors.ContainsKey(country.Code))
					{
						// The first occurrence of a tag wins, and fewer than three components give
						// black. Color.FromArgb throws for components outside 0 to 255, which
						// lands in the catch below.
						AssetLoader.CountryColors.Add(country.Code, (components.Count >= 3) ? Color.FromArgb(components[0], components[1], components[2]) : Color.Black);
					}
					else
					{
						AppLog.Logger.Warn("Ignored duplicate country tag [" + country.Code + "] in " + AssetLoader.Folders.CountriesFile);
					}
				}
				catch (Exception ex)
				{
					// The tag is logged and the exception rethrown, so one bad country aborts the
					// whole load.
					AppLog.Logger.ErrorException("Parsing error: " + country.Code, ex);
					throw;
				}
			}
			StatusForm.GetInstance().ShowStatus(-1);
		}
		/// <summary>
		/// Fills the formation name tables; every array has ten entries in FormationType order, and
		/// any change to that enum must be mirrored here.
		/// </summary>
		public static void LoadFormationData()
		{
			StatusForm.GetInstance().LogMessage("Compiling formation data");
			AssetLoader.FormationTypeByLongName = new Dictionary<string, Aldetix.Hoi3.Art.Core.FormationType>();
			AssetLoader.FormationTypeByShortName = new Dictionary<string, Aldetix.Hoi3.Art.Core.FormationType>();
			AssetLoader.FormationLongNames = new string[]
			{
				"regiment",
				"division",
				"corps",
				"army",
				"armygroup",
				"theatre",
				"wing",
				"air",
				"ship",
				"navy"
			};
			AssetLoader.FormationShortNames = new string[]
			{
				"reg",
				"div",
				"cps",
				"arm",
				"ag",
				"tht",
				"wng",
				"air",
				"shp",
				"flt"
			};
			AssetLoader.FormationPlainNames = new string[]
			{
				"brigade",
				"division",
				"corps",
				"army",
				"army group",
				"theatre",
				"wing",
				"air group",
				"ship",
				"fleet"
			};
			AssetLoader.FormationPluralNames = new string[]
			{
				"brigades",
				"divisions",
				"corps",
				"armies",
				"army groups",
				"theatres",
				"wings",
				"air groups",
				"ships",
				"fleets"
			};
			AssetLoader.FormationSymbols = new string[]
			{
				"X",
				"XX",
				"XXX",
				"XXXX",
				"XXXXX",
				"XXXXXX",
				"WNG",
				"AIR",
				"SHP",
				"NAV"
			};
			AssetLoader.FormationStackedSymbols = new string[]
			{
				"X",
				"X\nX",
				"X\nX\nX",
				"X\nX\nX\nX",
				"X\nX\nX\nX\nX",
				"X\nX\nX\nX\nX\nX",
				"W\nN\nG",
				"A\nI\nR",
				"S\nH\nP",
				"N\nA\nV"
			};
			AssetLoader.FormationLevelCounts = new int[]
			{
				-1,
				1,
				2,
				3,
				4,
				4,
				-1,
				-1,
				-1,
				-1
			};
			// Each enum value indexes the arrays directly, so values must run from 0 to 9 and
			// names must be unique, or Add throws.
			Array values = Enum.GetValues(typeof(Aldetix.Hoi3.Art.Core.FormationType));
			foreach (Aldetix.Hoi3.Art.Core.FormationType formation in values)
			{
				AssetLoader.FormationTypeByLongName.Add(AssetLoader.FormationLongNames[(int)formation], formation);
				AssetLoader.FormationTypeByShortName.Add(AssetLoader.FormationShortNames[(int)formation], formation);
			}
			StatusForm.GetInstance().ShowStatus(-1);
		}
		/// <summary>
		/// Creates a technology label for each technology that lists at least one known unit,
		/// attaches it to those units, and records range, speed, division size and armour values
		/// per technology code.
		/// </summary>
		static void LoadTechnologies()
		{
			StatusForm.GetInstance().LogMessage("Loading technologies");
			List<string> files = AssetLoader.Files.FindFiles(AssetLoader.Folders.TechnologiesPath, "*.txt");
			AssetLoader.Technologies = new Dictionary<string, MapLabel>();
			AssetLoader.TechDivisionSizes = new Dictionary<string, int>();
			AssetLoader.TechArmorValues = new Dictionary<string, float>();
			AssetLoader.TechRanges = new Dictionary<string, int>();
			AssetLoader.TechSpeeds = new Dictionary<string, float>();
			foreach (string file in files)
			{
				ConfigNode root = ConfigReader.Read(file);
				using (List<ConfigNode>.Enumerator techEnumerator = root.setElements.GetEnumerator())
				{
					while (techEnumerator.MoveNext())
					{
						ConfigNode techNode = techEnumerator.Current;
						MapLabel technology = null;
						using (List<ConfigNode>.Enumerator entryEnumerator = techNode.setElements.GetEnumerator())
						{
							while (entryEnumerator.MoveNext())
							{
								ConfigNode entry = entryEnumerator.Current;
								UnitIcon matchingUnit = null;
								// Linear scan by unit name; only the first matching entry of a
								// technology creates its label, and later matches reuse it.
								foreach (UnitIcon unit in AssetLoader.Units)
								{
									if (unit.Name.Equals(entry.Code))
									{
										matchingUnit = unit;
										if (technology != null)
										{
											break;
										}
										technology = AssetLoader.CreateTechnology(techNode.Code);
										break;
									}
								}
								if (matchingUnit != null)
								{
									if (!matchingUnit.Technologies.ContainsKey(techNode.Code))
									{
										// The unit stores the same MapLabel instance held in
										// Technologies, so later level changes show on every unit
										// that references it.
										matchingUnit.Technologies.Add(techNode.Code, technology);
									}
									ConfigNode rangeNode = entry.GetChild("range");
									if (rangeNode != null && !AssetLoader.TechRanges.ContainsKey(techNode.Code))
									{
										// Only the first unit entry with a range counts for a
										// technology; the value is parsed as float and truncated,
										// so "12.7" becomes 12.
										AssetLoader.TechRanges.Add(techNode.Code, (int)float.Parse(rangeNode.Value, CultureInfo.InvariantCulture));
									}
									ConfigNode speedNode = entry.GetChild("maximum_speed");
									if (speedNode != null && !AssetLoader.TechSpeeds.ContainsKey(techNode.Code))
									{
										AssetLoader.TechSpeeds.Add(techNode.Code, float.Parse(speedNode.Value, CultureInfo.InvariantCulture));
									}
								}
							}
						}
						// division_size and armor_unit_type are direct children of the technology
						// node, not of a unit entry.
						ConfigNode divisionSizeNode = techNode.GetChild("division_size");
						if (divisionSizeNode != null)
						{
							if (!AssetLoader.TechDivisionSizes.ContainsKey(techNode.Code))
							{
								AssetLoader.TechDivisionSizes.Add(techNode.Code, int.Parse(divisionSizeNode.Value, CultureInfo.InvariantCulture));
							}
							else
							{
								AppLog.Logger.Warn("Ignored duplicate tech: " + techNode.Code);
							}
						}
						ConfigNode armorNode = techNode.GetChild("armor_unit_type");
						if (armorNode != null)
						{
							if (!AssetLoader.TechArmorValues.ContainsKey(techNode.Code))
							{
								AssetLoader.TechArmorValues.Add(techNode.Code, float.Parse(armorNode.Value, CultureInfo.InvariantCulture));
							}
							else
							{
								AppLog.Logger.Warn("Ignored duplicate tech " + techNode.Code);
							}
						}
					}
				}
			}
			StatusForm.GetInstance().ShowStatus(-1);
		}
		/// <summary>
		/// Each model node is named "&lt;unit&gt;.&lt;n&gt;"; nodes whose unit is unknown are
		/// skipped, and the country tag is the first three characters of the file name.
		/// </summary>
		static void LoadUnitModels()
		{
			StatusForm.GetInstance().LogMessage("Loading unit models");
			List<string> files = AssetLoader.Files.FindFiles(AssetLoader.Folders.UnitModelsPath, "*.txt");
			foreach (string file in files)
			{
				ConfigNode root = ConfigReader.Read(file);
				using (List<ConfigNode>.Enumerator enumerator = root.setElements.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ConfigNode modelNode = enumerator.Current;
						string[] parts = modelNode.Code.Split(new char[]
						{
							'.'
						});
						int unitIndex;
						if (AssetLoader.UnitIndexByKey.TryGetValue(parts[0], out unitIndex))
						{
							UnitIcon unit = AssetLoader.Units[unitIndex];
							int modelIndex = int.Parse(parts[1], CultureInfo.InvariantCulture);
							string countryTag = Path.GetFileName(file).Substring(0, 3);
							List<LabelGroup> models;
							if (!unit.ModelsByCountry.TryGetValue(countryTag, out models))
							{
								models = new List<LabelGroup>();
								unit.ModelsByCountry.Add(countryTag, models);
							}
							// Pads the list with empty groups so models[modelIndex] exists: model
							// 3 on an empty list adds four groups.
							while (models.Count <= modelIndex)
							{
								models.Add(new LabelGroup());
							}
							foreach (ConfigNode requirement in modelNode.setElements)
							{
								// Requirements with value "0" or naming an unknown technology are
								// ignored; non-numeric levels are logged and dropped.
								if (!requirement.Value.Equals("0") && AssetLoader.Technologies.ContainsKey(requirement.Code))
								{
									int level = 0;
									if (int.TryParse(requirement.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out level))
									{
										models[modelIndex].Labels.Add(new MapLabel(requirement.Code, level, ""));
									}
									else
									{
										AppLog.Logger.Warn(string.Concat(new string[]
										{
											"Parsing level requirement of ",
											requirement.Code,
											" for model ",
											modelNode.Code,
											" failed - requirement discarded"
										}));
									}
								}
							}
							// The title comes from "<TAG>_<unit>_<n>", then "<unit>_<n>", and is
							// empty when neither exists.
							string locKey = countryTag + "_" + parts[0] + "_" + parts[1];
							string[] localised;
							AssetLoader.Localisation.TryGetValue(locKey, out localised);
							if (localised == null)
							{
								locKey = parts[0] + "_" + parts[1];
								AssetLoader.Localisation.TryGetValue(locKey, out localised);
							}
							models[modelIndex].Title = ((localised != null && localised.Length > 1) ? localised[1] : "");
						}
					}
				}
			}
			StatusForm.GetInstance().ShowStatus(-1);
		}
		/// <summary>
		/// Reads base and target unit names from the unit_upgrades block and stores target indices
		/// per base index; a pair with an unknown name is logged and skipped.
		/// </summary>
		static void LoadUpgradePaths()
		{
			StatusForm.GetInstance().LogMessage("Loading upgrade paths");
			AssetLoader.UpgradePaths = new Dictionary<int, List<int>>();
			ConfigNode root = ConfigReader.Read(AssetLoader.Folders.UnitUpgradesFile);
			ConfigNode upgrades = root.GetChild("unit_upgrades");
			using (List<ConfigNode>.Enumerator enumerator = upgrades.setElements.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ConfigNode upgrade = enumerator.Current;
					ConfigNode baseNode = upgrade.GetChild("base");
					ConfigNode targetNode = upgrade.GetChild("target");
					int baseIndex;
					int targetIndex;
					if (AssetLoader.UnitIndexByKey.TryGetValue(baseNode.Value, out baseIndex) && AssetLoader.UnitIndexByKey.TryGetValue(targetNode.Value, out targetIndex))
					{
						List<int> targets;
						if (!AssetLoader.UpgradePaths.TryGetValue(baseIndex, out targets))
						{
							targets = new List<int>();
							AssetLoader.UpgradePaths.Add(baseIndex, targets);
						}
						targets.Add(targetIndex);
					}
					else
					{
						AppLog.Logger.Warn(string.Concat(new string[]
						{
							"Invalid upgrade: ",
							baseNode.Value,
							" to ",
							targetNode.Value
						}));
					}
				}
			}
			StatusForm.GetInstance().ShowStatus(-1);
		}
		/// <summary>
		/// Returns the label already stored for the key, logging a duplicate, or creates one with
		/// the localised name (or the key itself), level 0 and text "0.000".
		/// </summary>
		private static MapLabel CreateTechnology(string key)
		{
			MapLabel technology = null;
			AssetLoader.Technologies.TryGetValue(key, out technology);
			if (technology != null)
			{
				AppLog.Logger.Warn("Ignored duplicate tech: " + key);
			}
			else
			{
				string[] localised;
				AssetLoader.Localisation.TryGetValue(key, out localised);
				string name = (localised != null) ? localised[1] : key;
				technology = new MapLabel(name, 0, "0.000");
				AssetLoader.Technologies.Add(key, technology);
			}
			return technology;
		}
		/// <summary>
		/// Solid red placeholder used when an icon cannot be loaded.
		/// </summary>
		static Bitmap CreateErrorBitmap(int width, int height)
		{
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.Red);
			}
			return bitmap;
		}
		/// <summary>
		/// Returns null on failure after a warning; each caller decides the fallback: red fill,
		/// error bitmap, or a stored null.
		/// </summary>
		public static Bitmap LoadBitmap(string path)
		{
			Bitmap bitmap = DevIL.DevIL.LoadBitmap(path);
			if (bitmap == null)
			{
				AppLog.Logger.Warn("Loading image failed: " + path);
			}
			return bitmap;
		}
		/// <summary>
		/// Sets the shared technology labels to a country's levels, taken from the first
		/// space-separated token of each entry's first element; "notech" and unknown codes are
		/// skipped, and technologies the country does not list keep their previous level.
		/// </summary>
		internal static void ApplyTechnologyLevels(Country country)
		{
			ConfigNode technologyNode = country.countryConfig.GetChild("technology");
			foreach (ConfigNode entry in technologyNode.setElements)
			{
				if (!entry.Code.Equals("notech"))
				{
					string[] values = entry.setElements[0].Value.Split(new char[]
					{
						' '
					});
					string level = values[0];
					MapLabel technology;
					AssetLoader.Technologies.TryGetValue(entry.Code, out technology);
					if (technology != null)
					{
						technology.Level = int.Parse(level, CultureInfo.InvariantCulture);
					}
				}
			}
		}
		/// <summary>
		/// Rebuilds technology entries for one unit in the form ApplyTechnologyLevels reads, the
		/// level as the first token; the key must exist in UnitIndexByKey.
		/// </summary>
		internal static List<ConfigNode> GetUnitEntries(string key)
		{
			List<ConfigNode> entries = new List<ConfigNode>();
			UnitIcon unit = AssetLoader.Units[AssetLoader.UnitIndexByKey[key]];
			foreach (KeyValuePair<string, MapLabel> technology in unit.Technologies)
			{
				ConfigNode node = new ConfigNode(technology.Key);
				node.addEl(new ConfigNode(ConfigNode.MultiValue, technology.Value.Level.ToString() + " 0.000"));
				entries.Add(node);
			}
			return entries;
		}
	}
}
