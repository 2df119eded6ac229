using System.Collections.Generic;
using System.Windows.Forms;
using App.Units;

namespace App
{
	/// <summary>
	/// Asks for the new HQs: how many, in which province, and the names of the HQ and of its HQ
	/// regiment (empty names are made from the filters or the default names).
	/// </summary>
	internal class CreateHqDialog : DialogLayout
	{
		private readonly TextBox name = new TextBox();
		private readonly TextBox regimentName = new TextBox();
		private readonly ComboBox province = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		private readonly NumericUpDown amount = new NumericUpDown { Minimum = 1, Value = 1 };
		private readonly List<int> provinceIds = new List<int>();

		internal CreateHqDialog()
		{
			AddRow("Name", name);
			AddRow("HQ regiment name", regimentName);
			AddRow("Province", province);
			AddRow("Number of HQs", amount);
			AddButtons();
		}

		internal int Amount
		{
			get { return (int)amount.Value; }
		}

		internal int ProvinceId
		{
			get { return province.SelectedIndex >= 0 ? provinceIds[province.SelectedIndex] : 0; }
		}

		internal string DefaultName
		{
			get { return name.Text.Trim(); }
		}

		internal string RegimentDefaultName
		{
			get { return regimentName.Text.Trim(); }
		}

		/// <summary>The province list holds the land provinces, by name; provinceId is chosen first.</summary>
		internal DialogResult ShowDialog(IWin32Window owner, string title, string defaultName, string regimentDefaultName, int provinceId, int maxAmount)
		{
			Text = title;
			name.Text = defaultName;
			regimentName.Text = regimentDefaultName;
			amount.Maximum = maxAmount < 1 ? 1 : maxAmount;
			province.Items.Clear();
			provinceIds.Clear();
			if (AssetLoader.MapBuilder != null)
			{
				SortedDictionary<string, Province> byLabel = new SortedDictionary<string, Province>();
				foreach (Province p in AssetLoader.MapBuilder.provincesById.Values)
				{
					if (!p.IsSea)
					{
						byLabel[p.Label + " (" + p.ProvinceId + ")"] = p;
					}
				}
				foreach (KeyValuePair<string, Province> entry in byLabel)
				{
					province.Items.Add(entry.Key);
					provinceIds.Add(entry.Value.ProvinceId);
				}
			}
			province.SelectedIndex = provinceIds.IndexOf(provinceId);
			return ShowDialog(owner);
		}
	}
}
