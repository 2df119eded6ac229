using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace App {
	/// <summary>
	/// The small window that renames one unit by hand. It does not block the main window: the
	/// name is handed over through NameAccepted when the user accepts it, and the window closes.
	/// The list below the name holds the filters' name templates ("Filter | template"); picking
	/// one puts its template into the name.
	/// </summary>
	public class RenameDialog : Form {
		private const string TemplateSeparator = " | ";

		private readonly TextBox nameBox = new TextBox();
		private readonly ComboBox templateBox = new ComboBox();
		private readonly Button okButton = new Button();
		private readonly Button cancelButton = new Button();

		/// <summary>Raised when the user accepts the name in EnteredName.</summary>
		public event EventHandler NameAccepted;

		public RenameDialog() {
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			// The size is fixed here: the caller centres the window from its size before Show.
			ClientSize = new Size(320, 96);
			nameBox.SetBounds(8, 8, 304, 20);
			templateBox.SetBounds(8, 36, 304, 21);
			templateBox.DropDownStyle = ComboBoxStyle.DropDownList;
			templateBox.SelectedIndexChanged += OnTemplatePicked;
			okButton.SetBounds(156, 66, 75, 23);
			okButton.Text = "OK";
			okButton.Click += OnOkClick;
			cancelButton.SetBounds(237, 66, 75, 23);
			cancelButton.Text = "Cancel";
			cancelButton.Click += (sender, e) => Close();
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Controls.AddRange(new Control[] { nameBox, templateBox, okButton, cancelButton });
		}

		/// <summary>The name as the user typed or picked it.</summary>
		public string EnteredName {
			get { return nameBox.Text; }
		}

		/// <summary>
		/// Shows the window at location (screen coordinates) with name filled in. names are the
		/// "Filter | template" entries offered in the list, which shows only with showTemplates
		/// and at least one entry; with selectName the whole name starts selected, so typing
		/// replaces it.
		/// </summary>
		public void Show(IWin32Window owner, string title, string name, List<string> names, Point location, bool showTemplates, bool selectName) {
			Text = title;
			nameBox.Text = name;
			templateBox.Items.Clear();
			foreach (string entry in names) {
				templateBox.Items.Add(entry);
			}
			templateBox.Visible = showTemplates && templateBox.Items.Count > 0;
			Location = location;
			Show(owner);
			nameBox.Focus();
			if (selectName) {
				nameBox.SelectAll();
			} else {
				nameBox.Select(nameBox.Text.Length, 0);
			}
		}

		private void OnTemplatePicked(object sender, EventArgs e) {
			string entry = templateBox.SelectedItem as string;
			if (entry != null) {
				int separator = entry.IndexOf(TemplateSeparator, StringComparison.Ordinal);
				nameBox.Text = separator < 0 ? entry : entry.Substring(separator + TemplateSeparator.Length);
				nameBox.Focus();
			}
		}

		private void OnOkClick(object sender, EventArgs e) {
			// An empty name is not accepted; the window stays open.
			if (nameBox.Text.Trim().Length == 0) {
				return;
			}
			if (NameAccepted != null) {
				NameAccepted(this, EventArgs.Empty);
			}
			Close();
		}
	}
}
