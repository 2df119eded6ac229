using System.Collections.Generic;
using System.Windows.Forms;

namespace App
{
	/// <summary>Picks one entry of a list: a deploy or rebase target, a carrier, a filter set.</summary>
	internal class DeployDialog : DialogLayout
	{
		private readonly ListBox list = new ListBox { IntegralHeight = false };

		internal DeployDialog()
		{
			AddRow(null, list, 300);
			AddButtons();
			OkButton.Enabled = false;
			list.SelectedIndexChanged += (sender, e) => OkButton.Enabled = list.SelectedIndex >= 0;
			list.DoubleClick += (sender, e) =>
			{
				if (list.SelectedIndex >= 0)
				{
					DialogResult = DialogResult.OK;
				}
			};
		}

		/// <summary>Sets the title and the entries; selected, when it is one of them, is chosen first.</summary>
		internal void Setup(string title, IEnumerable<string> items, string selected)
		{
			Text = title;
			list.Items.Clear();
			foreach (string item in items)
			{
				list.Items.Add(item);
			}
			if (selected != null)
			{
				list.SelectedItem = selected;
			}
		}

		internal string GetSelection()
		{
			return (string)list.SelectedItem;
		}

		internal int GetSelectedIndex()
		{
			return list.SelectedIndex;
		}
	}
}
