using System.Collections.Generic;
using System.Windows.Forms;
using App.Units;

namespace App
{
	/// <summary>
	/// Upgrades elements: lists the given elements whose equipment is below the country's
	/// technology, and brings the ticked ones up to it (Unit.FillEquipment).
	/// </summary>
	internal class OrderDialog : DialogLayout
	{
		private readonly CheckedListBox list = new CheckedListBox { CheckOnClick = true, IntegralHeight = false };
		private readonly List<Unit> elements = new List<Unit>();

		internal OrderDialog()
		{
			AddRow(null, list, 300);
			AddButtons();
			OkButton.Text = "Upgrade";
		}

		/// <summary>
		/// Shows the outdated elements, all ticked. Returns what was upgraded, or null when the
		/// dialog was cancelled or nothing was outdated.
		/// </summary>
		internal ActionLog ShowFor(IWin32Window owner, List<Unit> units, Country country)
		{
			Text = "Upgrade the equipment of " + country.CountryTag + "'s elements";
			foreach (Unit element in units)
			{
				if (element.IsEquipmentOutdated())
				{
					elements.Add(element);
					list.Items.Add(element.Name + " (" + (element.Superior != null ? element.Superior.Name : "-") + ")", true);
				}
			}
			if (elements.Count == 0)
			{
				MessageBox.Show(owner, "The equipment of the selected units is up to date.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return null;
			}
			if (ShowDialog(owner) != DialogResult.OK)
			{
				return null;
			}
			ActionLog log = new ActionLog("Upgrade");
			for (int i = 0; i < elements.Count; i++)
			{
				if (list.GetItemChecked(i))
				{
					elements[i].FillEquipment();
					log.Changes.Add(new ReportEntry(elements[i].Superior, elements[i].Name + " of {1} was upgraded"));
				}
			}
			return log;
		}
	}
}
