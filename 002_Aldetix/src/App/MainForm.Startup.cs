using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Gui;
using App.Units;
using C;
using FilterEditor;
using Microsoft.Win32;

namespace App {

	public partial class MainForm : Form {

		/// <summary>
		/// The three settings files live in the storage folder. Each is read when it exists and
		/// written with its defaults otherwise.
		/// </summary>
		private static void InitializeSettingsPaths() {
			string storage = AssetLoader.GetStoragePath();
			AppSettings.SettingsPath = Path.Combine(storage, "Settings.xml");
			InternalSettings.SettingsFilePath = Path.Combine(storage, "InternalSettings.xml");
			PathSettings.SettingsFilePath = Path.Combine(storage, "PathSettings.xml");
			loadOrCreate(AppSettings.SettingsPath, AppSettings.Load, AppSettings.Save);
			loadOrCreate(InternalSettings.SettingsFilePath, InternalSettings.Load, InternalSettings.Save);
			loadOrCreate(PathSettings.SettingsFilePath, PathSettings.Load, PathSettings.Save);
		}

		private static void loadOrCreate(string path, Action load, Action save) {
			if (File.Exists(path)) {
				load();
			} else {
				save();
			}
		}

		/// <summary>Adds the status strips and sizes the window as the settings say.</summary>
		private void SetUpWindow() {
			commandSetSecondary = new CommandSet();
			commandSetPrimary = new CommandSet();
			StatusLog = new CommandSet();
			Controls.Add(commandSetSecondary);
			Controls.Add(commandSetPrimary);
			Controls.Add(StatusLog);
			Size = defaultSize;
			if (AppSettings.Settings.StartMaximized == YesNoOption.Yes) {
				WindowState = FormWindowState.Maximized;
			}
			drawSurface = new DrawSurface();
			mapHost = new FindDialog();
			isBusy = AppSettings.Settings.UnitTooltips == YesNoOption.Yes;
			redoButton.Checked = isBusy;
			Unit.SetShowRebaseTargets(new List<Unit>(), AppSettings.Settings.ShowFleetsAtHomePort == YesNoOption.Yes);
			collapseItem.Checked = Unit.ShowRebaseTargets;
			applyDisplaySettings();
			markSaved();
			updateTitle();
		}

		/// <summary>
		/// The leader list, the cards (and the army group HQs' place in OOB), the action buttons and
		/// how long the status strips show their messages as the settings say: here as the window sets
		/// itself up and again when the settings dialog closes.
		/// </summary>
		private void applyDisplaySettings() {
			AppSettings settings = AppSettings.Settings;
			lbLeaders.IsActionBarVisible = settings.ShowLeaderListActionButtons == YesNoOption.Yes;
			lbLeaders.ShowMaxColumn = settings.ShowMaxLeaderSkill == YesNoOption.Yes;
			lbLeaders.ShowPortraitColumn = settings.LeaderPortraits != LeaderPortraitSizes.None;
			lbLeaders.IconSize = settings.LeaderPortraits == LeaderPortraitSizes.Large ? ViewMode.Detailed : ViewMode.Compact;
			lbLeaders.ShowSelectedPanel = settings.KeepSelectedLeaderVisible == YesNoOption.Yes;
			Unit.ShowTechLevels = settings.DisplayTechLevels == YesNoOption.Yes;
			Unit.ShowDebug = settings.DisplayTechsLevelZero == YesNoOption.Yes;
			Unit.ArmyGroupHqsLeft = settings.ArmyGroupHQPosition == ArmyGroupHQPosition.Left;
			commandSetPrimary.Duration = settings.ActionFeedbackDuration;
			commandSetSecondary.Duration = settings.LayoutModeMessageDuration;
			StatusLog.Duration = settings.InfoMessageDuration;
			placeActionButtons(settings.ActionButtonPosition);
		}

		/// <summary>
		/// The action buttons (BtnAttach to BtnExpeditionary, after sepAttach) stand in the command bar
		/// when combined, otherwise in a toolbar of their own at that edge of the chart, which F5 hides.
		/// </summary>
		private void placeActionButtons(ActionBtnPosition position) {
			int first = secondaryToolbar.Items.IndexOf(toolbarSeparatorA) + 1;
			// Mono's Add and Insert leave an item in its old toolbar as well: it is taken out first.
			if (mainToolbar != null) {
				for (int i = first; mainToolbar.Items.Count > 0; i++) {
					ToolStripItem button = mainToolbar.Items[0];
					mainToolbar.Items.RemoveAt(0);
					secondaryToolbar.Items.Insert(i, button);
				}
				mainToolbar.Dispose();
				mainToolbar = null;
			}
			if (position != ActionBtnPosition.Combined) {
				mainToolbar = new ToolStrip();
				mainToolbar.AutoSize = false;
				mainToolbar.GripStyle = ToolStripGripStyle.Hidden;
				mainToolbar.Size = new Size(0x28, 0x28);
				mainToolbar.Dock = (DockStyle) Enum.Parse(typeof(DockStyle), position.ToString());
				while (secondaryToolbar.Items[first] != menuSeparatorN) {
					ToolStripItem button = secondaryToolbar.Items[first];
					secondaryToolbar.Items.RemoveAt(first);
					mainToolbar.Items.Add(button);
				}
				detailSplit.Panel1.Controls.Add(mainToolbar);
			}
			toolbarSeparatorA.Visible = mainToolbar == null;
		}

		/// <summary>
		/// Finds the game folder (the registry on first start, then the paths used last), loads the
		/// game's assets and the filter sets, then opens a save.
		/// </summary>
		private void OnFormShown(object sender, EventArgs e) {
			if (AppSettings.Settings.LookUpHoi3Path == YesNoOption.Yes) {
				lookUpHoI3Path();
			}
			string gamePath = PathSettings.Settings.LastRootPath;
			if (string.IsNullOrEmpty(gamePath) && PathSettings.Settings.RootPathCollection.Count > 0) {
				gamePath = PathSettings.Settings.RootPathCollection[0];
			}
			if (string.IsNullOrEmpty(gamePath) || !Directory.Exists(gamePath)) {
				MessageBox.Show(this, "The game folder could not be found.", "No game folder", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}
			StatusForm status = StatusForm.GetInstance();
			try {
				Enabled = false;
				ShowWaitCursor();
				status.CenterOnForm(this);
				AssetLoader.ModSelector.UseDocumentsMode = PathSettings.Settings.LastUseTfh;
				AssetLoader.ModSelector.GamePath = gamePath;
				AssetLoader.ModSelector.SelectedModFile = PathSettings.Settings.LastModFile ?? "";
				PathSettings.Settings.LastRootPath = gamePath;
				PathSettings.Save();
				AssetLoader.CreateFileLocator();
				AssetLoader.CreatePaths();
				AssetLoader.LoadAssets();
				generateFilterSets();
				StartUpdateCheck();
			} catch (Exception exception) {
				AppLog.Logger.ErrorException("Loading the game failed", exception);
				MessageBox.Show(this, "Loading the game from " + gamePath + " failed: " + exception.Message, "Loading failed", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			} finally {
				status.HideStatusWindow();
				ShowDefaultCursor();
				Enabled = true;
			}
			// The window starts with a save, chosen as the load option last used says.
			OnOpenRequested(this, EventArgs.Empty);
		}

		/// <summary>The installation folder the game's installer recorded in the registry, or null.</summary>
		private static string findHoi3RootPath() {
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\" + ModInfo.GameFolder)) {
				return key == null ? null : key.GetValue("path") as string;
			}
		}

		/// <summary>
		/// Opens a save as InternalSettings.LastLoadOption says: the newest save of the game, the
		/// file opened last, or one the user picks.
		/// </summary>
		private void OnOpenRequested(object sender, EventArgs e) {
			if (!AssetLoader.IsAssetsLoaded()) {
				return;
			}
			string path = null;
			string folder = AssetLoader.ModSelector.SaveGamesPath;
			LoadOption option = InternalSettings.Settings.LastLoadOption;
			if (option == LoadOption.LastFile && File.Exists(PathSettings.Settings.LastFile)) {
				path = PathSettings.Settings.LastFile;
			} else if (option == LoadOption.NewestFile && Directory.Exists(folder)) {
				DateTime newest = DateTime.MinValue;
				foreach (string file in Directory.GetFiles(folder, "*.hoi3")) {
					if (File.GetLastWriteTime(file) > newest) {
						newest = File.GetLastWriteTime(file);
						path = file;
					}
				}
			}
			if (path == null) {
				openDialog.InitialDirectory = folder;
				if (openDialog.ShowDialog(this) != DialogResult.OK) {
					return;
				}
				path = openDialog.FileName;
			}
			OpenFile(path);
		}

		/// <summary>
		/// Reads a save and what it holds beyond the countries: dates, factions and diplomacy, the
		/// id counters, the provinces' owners and bases, the leaders' state. Then the country shown
		/// before is shown again from the new file, or one is chosen.
		/// </summary>
		private void OpenFile(string path) {
			StatusForm status = StatusForm.GetInstance();
			try {
				Enabled = false;
				ShowWaitCursor();
				status.ClearMessages();
				status.LogMessage("Reading " + Path.GetFileName(path));
				saveRoot = ConfigReader.Read(path);
				savePath = path;
				ScenarioDates.Load(saveRoot);
				IdCounters.Load(saveRoot);
				ConfigParser.Save = saveRoot;
				AssetLoader.MapBuilder.ApplyProvinceData(saveRoot);
				PathSettings.Settings.LastFile = path;
				PathSettings.Save();
				status.ShowStatus(-1);
				markSaved();
				// A new file always needs its country built, even the one shown before.
				showUnits = true;
			} finally {
				status.HideStatusWindow();
				ShowDefaultCursor();
				Enabled = true;
			}
			if (country != null && CountryLoader.FindCountryNode(saveRoot, country.CountryTag) != null) {
				showUnits = false;
				loadCountry(country.CountryTag);
			} else {
				selectCountry();
			}
		}

		private void OnRefreshMapRequested(object sender, EventArgs e) {
			if (saveRoot != null) {
				selectCountry();
			}
		}

		/// <summary>Creates, once, the windows that the main window hands units to, and binds the log.</summary>
		private void ensureInitialized() {
			if (filterForm == null) {
				filterForm = new FilterForm();
				filterForm.BindFilterSet(new FilterGrid());
			}
			if (expressionExplorer == null) {
				expressionExplorer = new ExpressionExplorerForm();
			}
			if (lbLog.DataSource == null) {
				lbLog.DataSource = dataBindings;
			}
		}

		private void updateTitle() {
			string title = AssetLoader.AppAcronym;
			if (savePath != null) {
				title += " - " + Path.GetFileName(savePath);
			}
			if (country != null) {
				title += " - " + country.CountryTag;
			}
			Text = hasUnsavedChanges ? title + " *" : title;
		}

		private void refreshInfoPanel() {
			if (lastMap != null) {
				refreshMap(lastMap);
			}
		}

		private void refreshLeaderPanel() {
			lbLeaders.RefreshUnitLeaders();
		}

		private void refreshStatus() {
			if (country != null) {
				StatusLog.SetInfo("Manpower left: " + country.GetManpower().ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
			}
			updateTitle();
		}

		/// <summary>The navigator tree selects and shows the unit of the node the user picks.</summary>
		private void OnTreeNodeSelected(object sender, TreeViewEventArgs e) {
			Unit unit = e.Node.Tag as Unit;
			if (unit != null && e.Action != TreeViewAction.Unknown) {
				selectUnit(unit.AsList(), false, false, false, true);
				adjustView(unit, OrderKind.Center, true);
			}
		}

		/// <summary>"Debug Action": the cards show every technology level, not only those above 0, or stop.</summary>
		private void RunDebugAction(object sender, EventArgs e) {
			Unit.ShowDebug = !Unit.ShowDebug;
			Unit.PrepareAll(country.GetOrderedUnits());
			handleRefresh(RefreshFlags.View);
		}

		private void OnFormClosed(object sender, FormClosedEventArgs e) {
			AppSettings.Save();
			InternalSettings.Save();
			PathSettings.Save();
		}
	}
}
