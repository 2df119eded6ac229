/*
 * Holds the chosen game folder, mode and mod, and derives from them the mods folder, mod file
 * list, mod folder and save games path. Setting GamePath, UseDocumentsMode or SelectedModFile
 * recomputes the dependent paths and then raises StateChanged, so listeners see the updated state.
 * Selecting a mod hands this object to a parser chosen by the mode, which writes the mod's details
 * back into it.
 */
namespace App
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	using System.Collections.Generic;

	using App.Events;

	internal class ModInfo
	{
		// The game's folder among the user's documents, and the name of the registry key that holds the
		// game's installation folder.
		internal const string GameFolder = "Paradox Interactive\\Hearts of Iron III";
		public string DocumentsModFolder = "";
		public string SaveGamesPath = "";
		public string UserDirPath = "";
		public string ModName = "";
		public string ModFolderPath = "";
		public string TfhFolderPath = "";
		public string ModsPath = "";
		/// <summary>
		/// Full paths of the .mod files in ModsPath, empty when that folder is missing, and null
		/// until GamePath or UseDocumentsMode is first set.
		/// </summary>
		public string[] ModFiles;
		private bool useDocumentsMode;
		/// <summary>
		/// Filled by the mod parser; LocalModLoader stores true for replace and false for extend.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, bool> ModOverrides;
		public bool TfhFolderExists;

		public bool UseDocumentsMode
		{
			get
			{
				return this.useDocumentsMode;
			}
			set
			{
				this.useDocumentsMode = value;
				// Mod files come from a different folder in each mode, so the selection is
				// cleared; that setter also resets the mod fields and raises StateChanged.
				this.SelectedModFile = "";
				this.RefreshModFiles ();
				this.UpdateSaveGamesPath ();
				this.RaiseStateChanged ();
			}
		}

		private string gamePath = "";

		public string GamePath
		{
			get
			{
				return this.gamePath;
			}
			set
			{
				this.gamePath = value;
				// Documents mode reads mods from this tfh folder, and its existence is checked
				// only when GamePath is set.
				this.TfhFolderPath = Path.Combine (this.gamePath, "tfh");
				this.TfhFolderExists = Directory.Exists (this.TfhFolderPath);
				this.RefreshModFiles ();
				this.UpdateSaveGamesPath ();
				this.RaiseStateChanged ();
			}
		}

		private string selectedModFile = "";

		public string SelectedModFile
		{
			get
			{
				return this.selectedModFile;
			}
			set
			{
				this.selectedModFile = value;
				ModParserBase parser;
				// The parser writes into this object, so it must be chosen by the current mode
				// before parsing.
				if (this.useDocumentsMode) {
					parser = new ModInfoParser (this);
				} else {
					parser = new LocalModLoader (this);
				}
				if (this.selectedModFile != "") {
					// This relies on ModsPath already matching the current mode, which
					// RefreshModFiles sets whenever the mode or game path changes.
					parser.ParseInfo (Path.Combine (this.ModsPath, this.selectedModFile));
				} else {
					this.ModName = "";
					this.ModFolderPath = "";
					this.DocumentsModFolder = "";
				}
				this.UpdateSaveGamesPath ();
				this.RaiseStateChanged ();
			}
		}

		private void RefreshModFiles ()
		{
			if (this.useDocumentsMode) {
				this.ModsPath = Path.Combine (this.TfhFolderPath, "mod");
			} else {
				this.ModsPath = Path.Combine (this.gamePath, "mod");
			}
			if (Directory.Exists (this.ModsPath)) {
				this.ModFiles = Directory.GetFiles (this.ModsPath, "*.mod");
			} else {
				// Without a mods folder there are no mods, whatever the previous folder held.
				this.ModFiles = new string[0];
			}
		}

		/// <summary>
		/// In documents mode with mod folder X the result is Documents\\Paradox Interactive\\Hearts
		/// of Iron III\\X\\save games, with UserDirPath set to the part before save games; a
		/// missing folder falls back to the documents folder. In game mode it is
		/// GamePath\\ModFolderPath\\save games, falling back to GamePath; a rooted ModFolderPath is
		/// kept whole by Path.Combine.
		/// </summary>
		private void UpdateSaveGamesPath ()
		{
			this.UserDirPath = "";
			if (this.useDocumentsMode) {
				string documentsPath = Environment.GetFolderPath (Environment.SpecialFolder.Personal);
				this.SaveGamesPath = Path.Combine (documentsPath, GameFolder);
				if (this.selectedModFile != "" && this.DocumentsModFolder != "") {
					this.SaveGamesPath = Path.Combine (this.SaveGamesPath, this.DocumentsModFolder);
					this.UserDirPath = this.SaveGamesPath;
				}
				this.SaveGamesPath = Path.Combine (this.SaveGamesPath, "save games");
				if (!Directory.Exists (this.SaveGamesPath)) {
					this.SaveGamesPath = documentsPath;
					return;
				}
			} else {
				this.SaveGamesPath = this.gamePath;
				if (this.selectedModFile != "" && this.ModFolderPath != "") {
					this.SaveGamesPath = Path.Combine (this.SaveGamesPath, this.ModFolderPath);
				}
				this.SaveGamesPath = Path.Combine (this.SaveGamesPath, "save games");
				if (!Directory.Exists (this.SaveGamesPath)) {
					this.SaveGamesPath = this.gamePath;
				}
			}
		}

		/// <summary>True when the selected mod has a user folder among the documents.</summary>
		public bool HasUserDir ()
		{
			return this.UserDirPath != "" && Directory.Exists (this.UserDirPath);
		}

		public event EventHandler<EventArgs> StateChanged;

		protected void OnStateChanged (EventArgs eventArgs)
		{
			// StateChanged is null while nothing is subscribed, so the check avoids invoking an
			// empty delegate.
			if (this.StateChanged != null) {
				this.StateChanged (this, eventArgs);
			}
		}

		private void RaiseStateChanged ()
		{
			this.OnStateChanged (new EventArgs ());
		}
	}
}
