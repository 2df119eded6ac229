using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
	/// <summary>
	/// The find dialog as the main window uses it (DoSearch): what to search for, for EntitySearch.
	/// </summary>
	internal interface IMapHost
	{
		DialogResult ShowDialog(IWin32Window owner);

		/// <summary>The fields to search: Windowed unit names, Fullscreen element names (giving their
		/// unit), Borderless leader names.</summary>
		HashSet<DisplayMode> SearchFields();

		string SearchText();
	}

	/// <summary>
	/// Asks for the text to find and the names to look in. The dialog keeps both for the next search.
	/// </summary>
	internal class FindDialog : Form, IMapHost
	{
		private readonly TextBox textBox = new TextBox();
		private readonly CheckBox unitNames = new CheckBox();
		private readonly CheckBox elementNames = new CheckBox();
		private readonly CheckBox leaderNames = new CheckBox();

		internal FindDialog()
		{
			Text = "Find units";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(300, 150);
			textBox.SetBounds(10, 10, 280, 20);
			AddCheckBox(unitNames, "Unit names", 40, true);
			AddCheckBox(elementNames, "Element names (gives their unit)", 62, false);
			AddCheckBox(leaderNames, "Leader names", 84, false);
			Button ok = new Button();
			ok.Text = "Find";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(130, 115, 75, 25);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(215, 115, 75, 25);
			Controls.AddRange(new Control[] { textBox, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		private void AddCheckBox(CheckBox box, string text, int top, bool check)
		{
			box.Text = text;
			box.Checked = check;
			box.SetBounds(10, top, 280, 20);
			Controls.Add(box);
		}

		public HashSet<DisplayMode> SearchFields()
		{
			HashSet<DisplayMode> fields = new HashSet<DisplayMode>();
			if (unitNames.Checked)
			{
				fields.Add(DisplayMode.UnitNames);
			}
			if (elementNames.Checked)
			{
				fields.Add(DisplayMode.ElementNames);
			}
			if (leaderNames.Checked)
			{
				fields.Add(DisplayMode.LeaderNames);
			}
			return fields;
		}

		public string SearchText()
		{
			return textBox.Text;
		}

		protected override void OnShown(System.EventArgs e)
		{
			base.OnShown(e);
			textBox.SelectAll();
			textBox.Focus();
		}
	}
}
