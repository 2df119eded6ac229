/*
 * Wraps a monospace, multi-line input box and a read-only message box below it in one control.
 * Each change of the input text is forwarded to ExpressionChanged subscribers.
 */
#region Using

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace FilterEditor
{
    /// <summary>
    /// The filter editor's expression box, with the parse result under it. Every change of the
    /// text, typed or set, raises ExpressionChanged, so the owner can parse it and set ErrorText.
    /// </summary>
    public class ExpressionEditor : UserControl
    {
        public delegate void EditorChangedHandler(object sender, string expression);

        private readonly TextBox tbExpression = new TextBox();
        private readonly TextBox tbError = new TextBox();

        public event EditorChangedHandler ExpressionChanged;

        public ExpressionEditor()
        {
            tbExpression.Multiline = true;
            tbExpression.ScrollBars = ScrollBars.Vertical;
            // The monospace font keeps the control's current font size.
            tbExpression.Font = new Font(FontFamily.GenericMonospace, Font.Size);
            tbExpression.Dock = DockStyle.Fill;
            tbExpression.TextChanged += new EventHandler(tbExpression_TextChanged);

            tbError.Multiline = true;
            tbError.ReadOnly = true;
            tbError.TabStop = false;
            tbError.Height = 48;
            tbError.Dock = DockStyle.Bottom;

            Controls.Add(tbExpression);
            // Docking lays out the last added control first, so the message box takes the bottom
            // 48 pixels and the input fills the rest.
            Controls.Add(tbError);
        }

        public string ExpressionText
        {
            get { return tbExpression.Text; }
            // Setting the text raises ExpressionChanged too, through TextChanged, whenever the new
            // text differs.
            set { tbExpression.Text = value; }
        }

        public string ErrorText
        {
            get { return tbError.Text; }
            set { tbError.Text = value; }
        }

        private void tbExpression_TextChanged(object sender, EventArgs e)
        {
            // With no subscriber, the change is simply dropped.
            if (ExpressionChanged != null)
            {
                ExpressionChanged(this, tbExpression.Text);
            }
        }
    }
}
