/*
 * Resolves relative game paths across three roots, ranked mod folder first, then user directory,
 * then game folder, using the ModInfo that is shared with the other resolvers. ResolveFile returns
 * the first candidate that exists, except that a folder marked true in ModOverrides always comes
 * from the mod. FindFiles merges the listings of all roots by relative path, and later roots
 * overwrite earlier ones.
 */
using System;
using System.IO;
using System.Collections.Generic;
using NLog;
using App.Events;

namespace App {
	class UserDirResolver: FileResolverBase {
		public UserDirResolver(ModInfo info) {
			Info = info;
		}

		public override string ResolveFile(string path) {
			int index = path.IndexOf('\\');
			string folder = index == -1 ? path : path.Substring(0, index);
			// Without a mod folder the override table is not consulted; only the user directory
			// and then the game folder are tried.
			if (Info.ModFolderPath.Length == 0) {
				string userFile = Path.Combine(Info.UserDirPath, path);
				if (File.Exists(userFile)) {
					return userFile;
				}
				else {
					return Path.Combine(Info.GamePath, path);
				}
			}
			else if (Info.ModOverrides.ContainsKey(folder) && Info.ModOverrides[folder]) {
				return Path.Combine(Info.ModFolderPath, path);
			}
			else {
				string candidate = Path.Combine(Info.ModFolderPath, path);
				if (File.Exists(candidate)) {
					return candidate;
				}
				else {
					candidate = Path.Combine(Info.UserDirPath, path);
					if (File.Exists(candidate)) {
						return candidate;
					}
					// The game path is returned even when no file exists there.
					return Path.Combine(Info.GamePath, path);
				}
			}
		}

		public override List<string> FindFiles(string path, string pattern) {
			List<string> result = new List<string>();
			int index = path.IndexOf('\\');
			string folder = index == -1 ? path : path.Substring(0, index);
			string modDir = Path.Combine(Info.ModFolderPath, path);
			if (Info.ModFolderPath.Length > 0 && Info.ModOverrides.ContainsKey(folder) && Info.ModOverrides[folder]) {
				// A replaced folder whose mod directory is missing yields an empty list rather
				// than game files.
				if (Directory.Exists(modDir)) {
					result = new List<string>(Directory.GetFiles(modDir, pattern));
				}
			}
			else{
				Dictionary<string, string> files = new Dictionary<string, string>();
				string[] gameFiles = Directory.GetFiles(Path.Combine(Info.GamePath, path), pattern);
				foreach (string gameFile in gameFiles) {
					files[gameFile.Substring(Info.GamePath.Length)] = gameFile;
				}

				{
					// Because the merge runs game, then user, then mod, a file present in several
					// roots ends up pointing at the mod copy, or at the user copy if the mod has
					// none.
					if (Info.HasUserDir() && Directory.Exists(Path.Combine(Info.UserDirPath, path))) {
						string[] userFiles = Directory.GetFiles(Path.Combine(Info.UserDirPath, path), pattern);
						foreach (string userFile in userFiles) {
							files[userFile.Substring(Info.UserDirPath.Length)] = userFile;
						}
					}

					{
						if (Info.ModFolderPath.Length > 0 && Directory.Exists(modDir)) {
							string[] modFiles = Directory.GetFiles(Path.Combine(Info.ModFolderPath, path), pattern);
							foreach (string modFile in modFiles) {
								files[modFile.Substring(Info.ModFolderPath.Length)] = modFile;
							}
						}

						result = new List<string>(files.Values);
					}
				}
			}

			return result;
		}
	}
}
