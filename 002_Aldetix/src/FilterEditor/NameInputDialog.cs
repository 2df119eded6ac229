#region Using

using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace FilterEditor
{
    /// <summary>
    /// Asks for a name: a filter's, or a filter set's, which becomes part of a file name. OK is
    /// enabled only for a name that is not empty and, for a file name, holds no character a file
    /// name cannot hold.
    /// </summary>
    public class NameInputDialog : Form
    {
        private readonly Label lPrompt = new Label();
        private readonly TextBox tbInput = new TextBox();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();
        private bool fileName;

        public NameInputDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(300, 84);

            lPrompt.Location = new Point(8, 8);
            lPrompt.AutoSize = true;
            tbInput.Location = new Point(8, 28);
            tbInput.Width = 284;
            tbInput.TextChanged += new EventHandler(tbInput_TextChanged);
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(136, 56);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(217, 56);

            Controls.Add(lPrompt);
            Controls.Add(tbInput);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        internal void Initialize(string title, string prompt, string text, bool fileName)
        {
            Text = title;
            lPrompt.Text = prompt;
            this.fileName = fileName;
            tbInput.Text = text;
            tbInput.SelectAll();
            tbInput_TextChanged(tbInput, EventArgs.Empty);
        }

        internal string GetInput()
        {
            return tbInput.Text;
        }

        private void tbInput_TextChanged(object sender, EventArgs e)
        {
            string text = tbInput.Text;
            btnOK.Enabled = text.Length > 0 && !(fileName && text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0);
        }
    }
}
