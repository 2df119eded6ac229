using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace App {
	/// <summary>
	/// Asks for one entry of a list: a province to deploy or rebase to, a filter set, a formation.
	/// An optional first entry stands for "none of them" (index -1). Double-click or OK accepts.
	/// </summary>
	public partial class DeployDialog : Form {
		private readonly ListBox choices = new ListBox();
		private readonly Button okButton = new Button();
		private readonly Button cancelButton = new Button();
		private string noneItem;

		public DeployDialog() {
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(260, 340);

			choices.Dock = DockStyle.Fill;
			choices.IntegralHeight = false;
			choices.DoubleClick += delegate { if (choices.SelectedIndex >= 0) { DialogResult = DialogResult.OK; } };

			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Dock = DockStyle.Bottom;
			buttons.AutoSize = true;
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			Controls.Add(choices);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// Shows the items under the title, after noneItem when it is not null. The first entry
		/// starts selected.
		/// </summary>
		internal void Initialize(string title, IList<string> items, string noneItem) {
			Text = title;
			this.noneItem = noneItem;
			choices.Items.Clear();
			if (noneItem != null) {
				choices.Items.Add(noneItem);
			}
			foreach (string item in items) {
				choices.Items.Add(item);
			}
			if (choices.Items.Count > 0) {
				choices.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// The index into the items given to Initialize; -1 for the none entry or no selection.
		/// </summary>
		internal int GetSelectedIndex() {
			if (choices.SelectedIndex < 0) {
				return -1;
			}
			return noneItem != null ? choices.SelectedIndex - 1 : choices.SelectedIndex;
		}

		/// <summary>
		/// The selected item's text; null for the none entry or no selection.
		/// </summary>
		internal string GetSelectedItem() {
			int index = GetSelectedIndex();
			return index < 0 ? null : (string)choices.Items[choices.SelectedIndex];
		}
	}
}
