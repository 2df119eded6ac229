using System.Windows.Forms;

namespace App
{
	/// <summary>
	/// Asks how the areas of the selected theatres go to one theatre: with their units or
	/// without, and whether the emptied theatres are disbanded.
	/// </summary>
	internal class AbsorbTheatresDialog : DialogLayout
	{
		private readonly CheckBox attachUnits = new CheckBox { Text = "Attach their units to this theatre", Checked = true };
		private readonly CheckBox disbandAbsorbed = new CheckBox { Text = "Disband the absorbed theatres", Checked = true };

		internal AbsorbTheatresDialog()
		{
			AddRow(null, attachUnits);
			AddRow(null, disbandAbsorbed);
			AddButtons();
		}

		internal bool AttachUnits
		{
			get { return attachUnits.Checked; }
		}

		internal bool DisbandAbsorbed
		{
			get { return disbandAbsorbed.Checked; }
		}

		internal DialogResult ShowDialog(IWin32Window owner, Unit target)
		{
			Text = "Absorb areas from the other selected theatres into " + target.Name;
			return ShowDialog(owner);
		}
	}
}
