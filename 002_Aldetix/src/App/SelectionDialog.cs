/*
 * Shows a list of items with OK and Cancel for the caller to pick from. Setup fills it before it
 * is shown, and SelectedItem or SelectedItems read the choice after it closes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
	/// <summary>A small dialog that lets the user pick one item, or several, from a list.</summary>
	internal class SelectionDialog<T> : Form
	{
		private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
		private readonly Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
		private readonly Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

		internal SelectionDialog()
		{
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);
			Controls.Add(list);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			Size = new Size(260, 360);
			// Setting DialogResult closes a modal dialog, so a double-click on an item acts like
			// OK.
			list.DoubleClick += (sender, e) => { if (list.SelectedItem != null) { DialogResult = DialogResult.OK; } };
		}

		/// <summary>
		/// Fills the list and preselects the initial item. Without allowCancel the dialog can only
		/// be confirmed.
		/// </summary>
		internal void Setup(string title, List<T> items, T initial, bool multiSelect, bool sorted, bool allowCancel)
		{
			Text = title;
			list.SelectionMode = multiSelect ? SelectionMode.MultiExtended : SelectionMode.One;
			// Sorted is set before the items go in, so the index found below is the item's sorted
			// position.
			list.Sorted = sorted;
			list.Items.Clear();
			foreach (T item in items)
			{
				list.Items.Add(item);
			}
			int index = list.Items.IndexOf(initial);
			// In single selection, an initial item that is not in the list falls back to the first
			// item, so a non-empty list starts with an item selected; in multi-selection nothing
			// is preselected.
			if (index < 0 && !multiSelect && list.Items.Count > 0)
			{
				index = 0;
			}
			if (index >= 0)
			{
				list.SetSelected(index, true);
			}
			cancelButton.Enabled = allowCancel;
			ControlBox = allowCancel;
		}

		internal T SelectedItem()
		{
			return list.SelectedItem == null ? default(T) : (T)list.SelectedItem;
		}

		internal List<T> SelectedItems()
		{
			List<T> items = new List<T>();
			foreach (object item in list.SelectedItems)
			{
				items.Add((T)item);
			}
			return items;
		}
	}
}
