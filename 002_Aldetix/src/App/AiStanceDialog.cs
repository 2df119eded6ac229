using System;
using System.Windows.Forms;

namespace App
{
	/// <summary>
	/// Sets whether an HQ is under AI control and the stances of its plan: land, air and naval.
	/// With "apply to all" ticked, the caller gives the same settings to the remaining HQs.
	/// </summary>
	internal class AiStanceDialog : DialogLayout
	{
		private readonly CheckBox aiControlled = new CheckBox { Text = "Under AI control" };
		// The lists show each value as the number the save holds ("D"), not the name of the enum that carries it.
		private readonly ComboBox stance = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true, FormatString = "D" };
		private readonly ComboBox airStance = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true, FormatString = "D" };
		private readonly ComboBox navalStance = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true, FormatString = "D" };
		private readonly CheckBox applyToAll = new CheckBox { Text = "Apply to all remaining HQs" };

		internal AiStanceDialog()
		{
			AddRow(null, aiControlled);
			AddRow("Stance", stance);
			AddRow("Air stance", airStance);
			AddRow("Naval stance", navalStance);
			AddRow(null, applyToAll);
			AddButtons();
			foreach (object value in Enum.GetValues(typeof(Unit.ElementKind)))
			{
				stance.Items.Add(value);
			}
			foreach (object value in Enum.GetValues(typeof(Unit.CardFormat)))
			{
				airStance.Items.Add(value);
				navalStance.Items.Add(value);
			}
		}

		internal DialogResult ShowFor(IWin32Window owner, string title, bool isAiControlled, Unit.ElementKind currentStance, Unit.CardFormat currentAirStance, Unit.CardFormat currentNavalStance, bool toAll)
		{
			Text = title;
			aiControlled.Checked = isAiControlled;
			// A stance the save holds outside the known values leaves the list unchosen; OK then
			// keeps the first value.
			stance.SelectedItem = currentStance;
			airStance.SelectedItem = currentAirStance;
			navalStance.SelectedItem = currentNavalStance;
			applyToAll.Checked = toAll;
			return ShowDialog(owner);
		}

		internal bool GetAiControlled()
		{
			return aiControlled.Checked;
		}

		internal Unit.ElementKind GetStance()
		{
			return stance.SelectedItem != null ? (Unit.ElementKind)stance.SelectedItem : default(Unit.ElementKind);
		}

		internal Unit.CardFormat GetAirStance()
		{
			return airStance.SelectedItem != null ? (Unit.CardFormat)airStance.SelectedItem : default(Unit.CardFormat);
		}

		internal Unit.CardFormat GetNavalStance()
		{
			return navalStance.SelectedItem != null ? (Unit.CardFormat)navalStance.SelectedItem : default(Unit.CardFormat);
		}

		internal bool GetApplyToAll()
		{
			return applyToAll.Checked;
		}
	}
}
