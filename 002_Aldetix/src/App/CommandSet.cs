using System.Drawing;
using System.Windows.Forms;

namespace App
{
	/// <summary>
	/// A status strip of the main window: a text, a hint and an info field. The text and the info
	/// clear once Duration (ms) has passed since the latest of them was shown; the hint stays.
	/// </summary>
	internal class CommandSet : StatusStrip
	{
		private readonly ToolStripStatusLabel text = new ToolStripStatusLabel { TextAlign = ContentAlignment.MiddleLeft, AutoSize = false };
		private readonly ToolStripStatusLabel hint = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
		private readonly ToolStripStatusLabel info = new ToolStripStatusLabel();
		private readonly Timer timer = new Timer();
		internal int Duration;

		internal CommandSet()
		{
			SizingGrip = false;
			Items.AddRange(new ToolStripItem[] { text, hint, info });
			timer.Tick += delegate { timer.Stop(); text.Text = info.Text = ""; text.BackColor = BackColor; };
		}

		internal void SetText(string value)
		{
			text.BackColor = BackColor;
			text.Text = value;
			restartTimer();
		}

		/// <summary>Shows a text on a background colour, e.g. the colour of a log level.</summary>
		internal void ShowMessage(string value, Color color)
		{
			SetText(value);
			text.BackColor = color;
		}

		internal void SetHint(string value = "")
		{
			hint.Text = value;
		}

		internal void SetInfo(string value)
		{
			info.Text = value;
			restartTimer();
		}

		private void restartTimer()
		{
			timer.Stop();
			timer.Interval = Duration;
			timer.Start();
		}

		internal void SetWidth(int width)
		{
			text.Width = width;
		}
	}
}
