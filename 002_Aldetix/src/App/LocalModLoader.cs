/*
 * Reads a mod description file of key = value lines into the ModInfo it was given, filling the
 * mod's name, its extend and replace targets and its folder.
 */
namespace App
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	using System.Collections.Generic;

	using App.Events;

	internal class LocalModLoader : ModParserBase
	{
		public LocalModLoader (ModInfo modInfo)
		{
			this.Info = modInfo;
		}

		public override void ParseInfo (string path)
		{
			List<string[]> rows = CsvFile.Parse (path, '=', null);
			this.Info.ModOverrides = new Dictionary<string, bool> ();
			foreach (string[] row in rows) {
				// Rows with an empty key or a key starting with '#' are skipped, keys match in any
				// case, and quotes are stripped from values.
				if (row [0].Length != 0 && row [0] [0] != '#') {
					if (row [0].ToLowerInvariant () == "name") {
						this.Info.ModName = row [1].Replace ("\"", "");
					} else if (row [0].ToLowerInvariant () == "extend") {
						// False marks an extend target, true a replace; a target listed twice
						// makes Dictionary.Add throw.
						this.Info.ModOverrides.Add (row [1].Replace ("\"", ""), false);
					} else if (row [0].ToLowerInvariant () == "replace") {
						this.Info.ModOverrides.Add (row [1].Replace ("\"", ""), true);
					}
				}
			}
			// The folder takes the file's name, so foo.mod maps to foo under ModsPath.
			this.Info.ModFolderPath = Path.Combine (this.Info.ModsPath, Path.GetFileNameWithoutExtension (path));
			if (this.Info.ModName == "") {
				this.Info.ModName = this.Info.SelectedModFile;
			}
		}
	}
}
