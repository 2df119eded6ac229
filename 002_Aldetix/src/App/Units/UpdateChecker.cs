using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace App.Units {
	/// <summary>
	/// An object that holds a method for reading the remote version string, as well as the delegate to perform on the string if successful
	/// </summary>
	internal class UpdateChecker {
		public StatusCallback Callback;
		private readonly String url;

		public UpdateChecker(String url, StatusCallback callback) {
			this.url = url;
			Callback = callback;
		}

		/// <summary>
		/// A method that downloads remote version string and passes it to the delegate
		/// </summary>
		public void CheckForUpdate() {
			// Any failure, including one thrown by the callback, is logged and shown as an error
			// dialog, so nothing propagates to the caller of CheckForUpdate.
			try {
				using (System.Net.WebClient wc = new System.Net.WebClient()) {
					// Disposing the reader also closes the stream returned by OpenRead.
					using (System.IO.StreamReader sr = new System.IO.StreamReader(wc.OpenRead(url))) {
						Callback.Invoke(sr.ReadToEnd());
					}
				}
			} catch (Exception exc) {
				C.AppLog.Logger.ErrorException("Update check failed", exc);
				MessageBox.Show(null, "Checking for update failed", "Update check error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Whether the version text read from the server names a newer version than the running one.
		/// Both are compared as dotted numbers, missing parts counting as 0 ("1.2" is "1.2.0");
		/// whatever follows the numbers (a line break, a "+build" suffix) is ignored, and a text that
		/// does not start with a number is never newer.
		/// </summary>
		public static bool IsNewer(String latest, String running) {
			int[] newer = versionNumbers(latest);
			int[] current = versionNumbers(running);
			for (int i = 0; i < Math.Max(newer.Length, current.Length); i++) {
				int a = i < newer.Length ? newer[i] : 0;
				int b = i < current.Length ? current[i] : 0;
				if (a != b) {
					return a > b;
				}
			}
			return false;
		}

		private static int[] versionNumbers(String text) {
			Match match = Regex.Match(text ?? "", @"^\s*\d{1,9}(\.\d{1,9})*");
			return match.Success ? Array.ConvertAll(match.Value.Trim().Split('.'), int.Parse) : new int[0];
		}
	}
}
