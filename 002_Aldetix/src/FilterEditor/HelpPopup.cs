#region Using

using System.Drawing;
using System.Windows.Forms;

#endregion

namespace FilterEditor
{
    /// <summary>
    /// A tool window beside its owner listing help lines, as AssetLoader keeps them: "Header;" is a
    /// heading, "key;text" a placeholder or keyword and what it does. Closing it only hides it, so
    /// its owner can show it again.
    /// </summary>
    public class HelpPopup : Form
    {
        private readonly RichTextBox helpText = new RichTextBox();

        public HelpPopup()
        {
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            helpText.Dock = DockStyle.Fill;
            helpText.ReadOnly = true;
            helpText.BackColor = SystemColors.Window;
            Controls.Add(helpText);
        }

        /// <summary>
        /// Fills the popup with the lines and places it along the owner's right edge. It does not
        /// change whether the popup is shown: the callers toggle Visible themselves.
        /// </summary>
        internal void Init(Form owner, string title, string[] lines, Size size)
        {
            Owner = owner;
            Text = title;
            Size = size;
            Location = new Point(owner.Right, owner.Top);
            helpText.Clear();
            foreach (string line in lines)
            {
                // Only the first ';' splits: keys such as "%sa%, %scx?y:z%" hold no ';'.
                int split = line.IndexOf(';');
                string key = split < 0 ? line : line.Substring(0, split);
                string description = split < 0 ? "" : line.Substring(split + 1).Trim();
                if (description.Length == 0)
                {
                    Append((helpText.TextLength > 0 ? "\n" : "") + key + "\n", FontStyle.Bold | FontStyle.Underline);
                }
                else
                {
                    Append(key, FontStyle.Bold);
                    Append(" - " + description + "\n", FontStyle.Regular);
                }
            }
        }

        private void Append(string part, FontStyle style)
        {
            helpText.SelectionStart = helpText.TextLength;
            helpText.SelectionFont = new Font(helpText.Font, style);
            helpText.SelectedText = part;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
