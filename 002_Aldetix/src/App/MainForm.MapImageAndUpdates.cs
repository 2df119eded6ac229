using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;
using App.Units;
using C;

namespace App {

	public partial class MainForm : Form {

		// Save, screenshot, settings, web pages and the update check.

		private void OnSaveRequested(object sender, EventArgs e) {
			saveFile(false);
		}

		/// <summary>
		/// The whole chart of the main map, not only the part on screen: the map is scrolled over
		/// the chart a view at a time and each canvas is copied to the place CanvasBounds gives it;
		/// then the view goes back to where it was. A chart smaller than the view gives a picture
		/// of the view's size.
		/// </summary>
		private Bitmap CaptureMapImage() {
			Rectangle view = detailMap.GetViewport();
			// Scrolling stops at the chart's end, so the last view ends where the chart does.
			detailMap.ScrollTo(int.MaxValue, int.MaxValue, false, false);
			Rectangle last = detailMap.GetViewport();
			Bitmap image = new Bitmap(last.Right, last.Bottom);
			using (Graphics graphics = Graphics.FromImage(image)) {
				for (int y = 0; y < last.Bottom; y += last.Height) {
					for (int x = 0; x < last.Right; x += last.Width) {
						detailMap.ScrollTo(x, y, false, false);
						graphics.DrawImage(detailMap.Canvas(), detailMap.CanvasBounds());
					}
				}
			}
			detailMap.ScrollTo(view.X, view.Y, false, true);
			return image;
		}

		/// <summary>Saves the picture as a PNG file the user picks.</summary>
		private void SaveBitmap(Bitmap image) {
			using (SaveFileDialog dialog = new SaveFileDialog()) {
				dialog.Title = "Save screenshot as ...";
				dialog.Filter = "PNG image|*.png|All files|*.*";
				dialog.DefaultExt = "png";
				if (dialog.ShowDialog(this) == DialogResult.OK) {
					try {
						image.Save(dialog.FileName, ImageFormat.Png);
						StatusLog.SetText("Saved screenshot as " + dialog.FileName);
					} catch (Exception exception) {
						AppLog.Logger.ErrorException("Saving " + dialog.FileName + " failed", exception);
						MessageBox.Show(this, "Saving " + dialog.FileName + " failed.", "Saving failed", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
			}
			image.Dispose();
		}

		private void CopyBitmapToClipboard(Bitmap image) {
			Clipboard.SetImage(image);
			StatusLog.SetText("Copied screenshot to the clipboard");
		}

		/// <summary>
		/// BtnSettings. The dialog edits AppSettings in place; afterwards the settings are saved and
		/// the leader list and the cards follow them, and with a country loaded the cards are drawn
		/// again and the buttons and the view are refreshed, as some settings decide what is enabled
		/// and how the chart is laid out. The others are read where they are used.
		/// </summary>
		private void OpenSettingsClick(object sender, EventArgs e) {
			if (settingsForm == null) {
				settingsForm = new SettingsForm();
			}
			settingsForm.ShowDialog(this);
			AppSettings.Save();
			applyDisplaySettings();
			if (country != null) {
				Unit.PrepareAll(country.GetUnits());
				handleRefresh(RefreshFlags.View | RefreshFlags.Buttons);
			}
		}

		/// <summary>
		/// Opens the web page in the system's browser. Mono's shell execute does not pass a web
		/// address on to the desktop, so on Unix it goes to xdg-open.
		/// </summary>
		private void OpenUrl(string url) {
			try {
				if (Environment.OSVersion.Platform == PlatformID.Unix) {
					Process.Start("xdg-open", url);
				} else {
					Process.Start(url);
				}
			} catch (Exception exception) {
				AppLog.Logger.ErrorException("Opening " + url + " failed", exception);
				MessageBox.Show(this, "Opening " + url + " failed.", "Opening web page failed", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Called once the window shows. With CheckForUpdate on, VersionUrl is read on a background
		/// thread, so a slow or absent server does not hold up the window.
		/// </summary>
		private void StartUpdateCheck() {
			if (AppSettings.Settings.CheckForUpdate == YesNoOption.Yes) {
				UpdateChecker checker = new UpdateChecker(VersionUrl, new StatusCallback(ShowUpdateIfNewer));
				Thread thread = new Thread(new ThreadStart(checker.CheckForUpdate));
				thread.IsBackground = true;
				thread.Start();
			}
		}

		/// <summary>
		/// The update check's callback, with the text VersionUrl serves: a version newer than the
		/// running one that the user has not asked to ignore (ShowUpdateAvailable stores it in
		/// SuppressUpdate) shows BtnUpdate.
		/// </summary>
		private void ShowUpdateIfNewer(string versionText) {
			// The check runs on its own thread; the button is changed on the window's.
			if (InvokeRequired) {
				BeginInvoke(new StatusCallback(ShowUpdateIfNewer), versionText);
				return;
			}
			string version = versionText.Trim();
			if (UpdateChecker.IsNewer(version, Application.ProductVersion) && version != InternalSettings.Settings.SuppressUpdate) {
				latestVersion = version;
				pauseButton.Visible = true;
			}
		}
	}
}
