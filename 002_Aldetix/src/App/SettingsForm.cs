using System;
using System.Drawing;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;

namespace App {
	/// <summary>
	/// The settings dialog (BtnSettings): a property grid over AppSettings.Settings, which shows the
	/// settings by the categories, names and descriptions their attributes give. Edits change the
	/// settings at once; the window saves and applies them when the dialog closes.
	/// </summary>
	public class SettingsForm : Form {
		internal readonly PropertyGrid grid = new PropertyGrid();
		private readonly Button okButton = new Button();

		public SettingsForm() {
			Text = "Settings";
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(520, 600);
			grid.Dock = DockStyle.Fill;
			grid.ToolbarVisible = false;
			okButton.Text = "OK";
			okButton.Dock = DockStyle.Bottom;
			okButton.DialogResult = DialogResult.OK;
			AcceptButton = okButton;
			CancelButton = okButton;
			Controls.Add(grid);
			Controls.Add(okButton);
		}

		/// <summary>
		/// The grid is pointed at the settings each time the dialog shows: loading the settings
		/// replaces the AppSettings instance.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e) {
			if (Visible) {
				grid.SelectedObject = AppSettings.Settings;
			}
			base.OnVisibleChanged(e);
		}
	}
}
