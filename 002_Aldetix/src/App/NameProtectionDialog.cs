using System.Drawing;
using System.Windows.Forms;
using App.Events;

namespace App {
	/// <summary>
	/// Asks, during an automatic rename, whether a protected name (one ending in "..") may be
	/// replaced. Action tells which of the three buttons was pressed, by its place: Left renames
	/// this unit and every later protected one, Center only this unit, Right skips this unit and
	/// every later protected one. Cancel (the fourth button, or closing the window) ends the
	/// renaming.
	/// </summary>
	public class NameProtectionDialog : Form {
		private readonly Label message = new Label();

		internal ScreenRegion Action { get; private set; }

		public NameProtectionDialog() {
			Text = "Protected name";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(400, 92);
			message.SetBounds(8, 8, 384, 44);
			Controls.Add(message);
			AddButton("Rename all", 8, DialogResult.OK).Click += (sender, e) => Action = ScreenRegion.Left;
			AddButton("Rename", 106, DialogResult.OK).Click += (sender, e) => Action = ScreenRegion.Center;
			AddButton("Skip all", 204, DialogResult.OK).Click += (sender, e) => Action = ScreenRegion.Right;
			CancelButton = AddButton("Cancel", 302, DialogResult.Cancel);
		}

		private Button AddButton(string text, int left, DialogResult result) {
			Button button = new Button();
			button.Text = text;
			button.SetBounds(left, 60, 90, 23);
			button.DialogResult = result;
			Controls.Add(button);
			return button;
		}

		/// <summary>Asks about the unit called name; Cancel means the renaming stops.</summary>
		internal DialogResult ShowDialog(IWin32Window owner, string name) {
			message.Text = "The name \"" + name + "\" is protected (it ends with \"..\").\nDo you want to rename it?";
			return ShowDialog(owner);
		}
	}
}
