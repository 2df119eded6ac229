using System.Drawing;
using System.Windows.Forms;

namespace App
{
	/// <summary>
	/// The plain layout the small edit dialogs share: labelled rows top down, then OK and Cancel.
	/// </summary>
	internal class DialogLayout : Form
	{
		private const int OuterMargin = 8;
		private const int LabelWidth = 130;
		private const int FieldWidth = 220;
		private int top = OuterMargin;
		protected readonly Button OkButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
		protected readonly Button CancelButtonControl = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

		internal DialogLayout()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			AcceptButton = OkButton;
			CancelButton = CancelButtonControl;
		}

		/// <summary>Adds a field with its label on the left; a null label lets the field take the whole row.</summary>
		protected T AddRow<T>(string label, T field, int height = 0) where T : Control
		{
			int left = OuterMargin;
			if (label != null)
			{
				Controls.Add(new Label { Text = label, Location = new Point(OuterMargin, top + 3), Size = new Size(LabelWidth, 20) });
				left += LabelWidth;
			}
			field.Location = new Point(left, top);
			field.Width = FieldWidth + LabelWidth - (left - OuterMargin);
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
			int right = OuterMargin + LabelWidth + FieldWidth;
			CancelButtonControl.Location = new Point(right - CancelButtonControl.Width, top + 4);
			OkButton.Location = new Point(CancelButtonControl.Left - OkButton.Width - 6, top + 4);
			Controls.Add(OkButton);
			Controls.Add(CancelButtonControl);
			ClientSize = new Size(right + OuterMargin, OkButton.Bottom + OuterMargin);
		}
	}
}
