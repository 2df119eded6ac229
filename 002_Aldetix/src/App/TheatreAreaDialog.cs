using System.Windows.Forms;

namespace App
{
	/// <summary>Edits the ids of the provinces in a theatre's area of operations, as a list.</summary>
	internal class TheatreAreaDialog : DialogLayout
	{
		private readonly TextBox provinces = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical };

		internal TheatreAreaDialog()
		{
			AddRow("Province ids", provinces, 120);
			AddButtons();
			// Enter adds a line in the list instead of closing the dialog.
			AcceptButton = null;
		}

		internal string Provinces
		{
			get { return provinces.Text; }
		}

		internal DialogResult ShowDialog(IWin32Window owner, Unit theatre, string provinceIds)
		{
			Text = "Area of operations of " + theatre.Name;
			provinces.Text = provinceIds.Trim();
			return ShowDialog(owner);
		}
	}
}
