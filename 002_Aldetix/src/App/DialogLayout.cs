using System.Drawing;
using System.Windows.Forms;

namespace App
{
	/// <summary>
	/// The plain layout the small edit dialogs share: labelled rows top down, then OK and Cancel.
	/// </summary>
	internal class DialogLayout : Form
	{
		private const int Margin8 = 8;
		private const int LabelWidth = 130;
		private const int FieldWidth = 220;
		private int top = Margin8;
		protected readonly Button OkButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
		protected readonly Button CancelButton2 = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

		internal DialogLayout()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			AcceptButton = OkButton;
			CancelButton = CancelButton2;
		}

		/// <summary>Adds a field with its label on the left; a null label lets the field take the whole row.</summary>
		protected T AddRow<T>(string label, T field, int height = 0) where T : Control
		{
			int left = Margin8;
			if (label != null)
			{
				Controls.Add(new Label { Text = label, Location = new Point(Margin8, top + 3), Size = new Size(LabelWidth, 20) });
				left += LabelWidth;
			}
			field.Location = new Point(left, top);
			field.Width = FieldWidth + LabelWidth - (left - Margin8);
			if (height > 0)
			{
				field.Height = height;
			}
			Controls.Add(field);
			top += field.Height + 6;
			return field;
		}

		/// <summary>Places OK and Cancel under the last row and sizes the dialog to fit.</summary>
		protected void AddButtons()
		{
			int right = Margin8 + LabelWidth + FieldWidth;
			CancelButton2.Location = new Point(right - CancelButton2.Width, top + 4);
			OkButton.Location = new Point(CancelButton2.Left - OkButton.Width - 6, top + 4);
			Controls.Add(OkButton);
			Controls.Add(CancelButton2);
			ClientSize = new Size(right + Margin8, OkButton.Bottom + Margin8);
		}
	}
}
