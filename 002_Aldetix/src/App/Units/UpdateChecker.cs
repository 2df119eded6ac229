using System;
using System.Windows.Forms;

namespace App.Units {
	/// <summary>
	/// An object that holds a method for reading the remote version string, as well as the delegate to perform on the string if successful
	/// </summary>
	internal class UpdateChecker {
		public StatusCallback Callback;
		private readonly String url;

		public UpdateChecker(String url, StatusCallback version_string_method) {
			this.url = url;
			Callback = version_string_method;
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
						string read_string = sr.ReadToEnd();
						Callback.Invoke(read_string);
					}
				}
			} catch (Exception exc) {
				C.AppLog.Logger.ErrorException("Update check failed", exc);
				MessageBox.Show(null, "Checking for update failed", "Update check error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
