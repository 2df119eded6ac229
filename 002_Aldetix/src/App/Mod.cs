/*
 * Reads a key=value mod descriptor into a shared ModInfo and maps relative game paths to files in
 * the mod folder or the game folder. ModInfoParser fills ModName, ModFolderPath,
 * DocumentsModFolder and the ModOverrides table; ReplacePathResolver then reads that same ModInfo,
 * so ParseInfo has to run before any path is resolved. The first backslash-separated segment of a
 * path decides whether a replace_path entry applies: replaced folders come from the mod alone, and
 * other folders fall back to the game copy. Archive and dependency keys stop parsing with an
 * exception.
 */
using System;
using System.IO;
using System.Collections.Generic;
using NLog;
using App.Events;

namespace App {
	abstract class ModParserBase {
		public abstract void ParseInfo(string path);

		/// <summary>
		/// Starts as a fresh ModInfo; ModInfoParser replaces it with the caller's instance, so
		/// parsed values reach every resolver built on that object.
		/// </summary>
		protected ModInfo Info = new ModInfo();
	}

	class ModInfoParser: ModParserBase {
		public ModInfoParser(ModInfo info) {
			Info = info;
		}

		public override void ParseInfo(string path) {
			List<string[]> lines = CsvFile.Parse(path, '=', null);

			// Rebuilt on every parse. A repeated replace_path value makes Dictionary.Add throw,
			// and keys match case-sensitively because the dictionary uses the default comparer.
			Info.ModOverrides = new Dictionary<string, bool>();
			foreach (string[] line in lines) {
				// Blank keys and lines whose key starts with '#' are skipped.
				if (line[0].Length != 0 && line[0][0] != '#') {
					if (line[0].ToLowerInvariant() == "name") {
						Info.ModName = line[1].Replace("\"", "");
						StripComment(ref Info.ModName);
					}
					else if (line[0].ToLowerInvariant() == "path") {
						Info.ModFolderPath = line[1].Replace("\"", "");
						StripComment(ref Info.ModFolderPath);
						// The relative folder becomes a path under GamePath; Path.Combine keeps a
						// value that is already rooted unchanged.
						Info.ModFolderPath = Path.Combine(Info.GamePath, Info.ModFolderPath);
					}
					else if (line[0].ToLowerInvariant() == "archive") {
						throw new InvalidOperationException("Mod archives not supported! (" + line[1] + ")");
					} else if (line[0].ToLowerInvariant() == "user_dir") {
						Info.DocumentsModFolder = line[1].Replace("\"", "");
						StripComment(ref Info.DocumentsModFolder);
					}
					else if (line[0].ToLowerInvariant() == "replace_path") {
						string replacePath = line[1].Replace("\"", "");
						StripComment(ref replacePath);
						Info.ModOverrides.Add(replacePath, true);
					}
					else if (line[0].ToLowerInvariant() == "dependencies") {
						throw new InvalidOperationException("Mod dependencies not supported! (" + line[1] + ")");
					}
				}
			}
		}

		/// <summary>
		/// Cuts the value at the first '#' and trims trailing spaces, so "mymod # note" becomes
		/// "mymod"; a value without '#' is left untrimmed.
		/// </summary>
		void StripComment(ref string value) {
			int index = value.IndexOf('#');
			if (index != -1) {
				value = value.Substring(0, index);
				value = value.TrimEnd(' ');
			}
		}
	}

	class ReplacePathResolver: FileResolverBase {
		public ReplacePathResolver(ModInfo info) {
			Info = info;
		}

		public override string ResolveFile(string path) {
			int index = path.IndexOf('\\');
			// Only the first segment is matched against the overrides, so "map\default.map" checks
			// "map".
			string folder = index == -1 ? path : path.Substring(0, index);
			if (Info.ModFolderPath.Length == 0 || !Info.ModOverrides.ContainsKey(folder)) {
				return Path.Combine(Info.GamePath, path);
			}
			else if (Info.ModFolderPath.Length > 0 && Info.ModOverrides.ContainsKey(folder) && Info.ModOverrides[folder]) {
				return Path.Combine(Info.ModFolderPath, path);
			}
			else {
				// When the override entry is false, a mod file wins if it exists, with the game
				// copy as the fallback.
				string modFile = Path.Combine(Info.ModFolderPath, path);
				if (File.Exists(modFile)) {
					return modFile;
				}
				else {
					return Path.Combine(Info.GamePath, path);
				}
			}
		}

		public override List<string> FindFiles(string path, string pattern) {
			List<string> result = new List<string>();
			int index = path.IndexOf('\\');
			string folder = index == -1 ? path : path.Substring(0, index);
			string modDir = Path.Combine(Info.ModFolderPath, path);
			// A replaced folder lists only the mod directory, and only when that directory exists;
			// no game files are included.
			if (Info.ModFolderPath.Length > 0 && Info.ModOverrides.ContainsKey(folder) && Info.ModOverrides[folder] && Directory.Exists(modDir)) {
				result = new List<string>(Directory.GetFiles(modDir, pattern));
			}
			else {
				Dictionary<string, string> files = new Dictionary<string, string>();
				string[] gameFiles = Directory.GetFiles(Path.Combine(Info.GamePath, path), pattern);
				foreach (string gameFile in gameFiles) {
					// Keys are paths relative to their root, so a mod file added below with the
					// same relative path replaces the game entry: C:\Game\map\a.txt and
					// C:\Mod\map\a.txt both have the key \map\a.txt.
					files[gameFile.Substring(Info.GamePath.Length)] = gameFile;
				}

				{
					if (Info.ModFolderPath.Length > 0 && Info.ModOverrides.ContainsKey(folder) && Directory.Exists(modDir)) {
						string[] modFiles = Directory.GetFiles(Path.Combine(Info.ModFolderPath, path), pattern);
						foreach (string modFile in modFiles) {
							files[modFile.Substring(Info.ModFolderPath.Length)] = modFile;
						}
					}

					result = new List<string>(files.Values);
				}
			}

			return result;
		}
	}

	abstract class FileResolverBase {
		protected ModInfo Info;

		public abstract string ResolveFile(string path);

		public abstract List<string> FindFiles(string path, string pattern);
	}
}
