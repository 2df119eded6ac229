#region Using

using System.Windows.Forms;
using App;

#endregion

namespace FilterEditor
{
    partial class EditFilterForm
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox tbName;
        private Button BtnCancel;
        private Button BtnOK;
        private DataGridView dgTemplates;
        private Label lName;
        private Button BtnAdd;
        private Button BtnRemove;
        private Button btnTemplateHelp;
        private ExpressionEditor ConEd;
        private Label label1;
        private TextBox tbId;
        private Button btnExprHelp;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditFilterForm));
            this.tbName = new TextBox();
            this.BtnCancel = new Button();
            this.BtnOK = new Button();
            this.dgTemplates = new DataGridView();
            this.lName = new Label();
            this.BtnAdd = new Button();
            this.BtnRemove = new Button();
            this.btnTemplateHelp = new Button();
            this.ConEd = new ExpressionEditor();
            this.label1 = new Label();
            this.tbId = new TextBox();
            this.btnExprHelp = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgTemplates)).BeginInit();
            this.SuspendLayout();
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(40, 6);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(255, 20);
            this.tbName.TabIndex = 0;
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.BtnCancel.DialogResult = DialogResult.Cancel;
            this.BtnCancel.Image = (System.Drawing.Image)(resources.GetObject("BtnCancel.Image"));
            this.BtnCancel.Location = new System.Drawing.Point(410, 420);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(88, 41);
            this.BtnCancel.TabIndex = 1;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnOK
            // 
            this.BtnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.BtnOK.DialogResult = DialogResult.OK;
            this.BtnOK.Image = (System.Drawing.Image)(resources.GetObject("BtnOK.Image"));
            this.BtnOK.Location = new System.Drawing.Point(329, 420);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 41);
            this.BtnOK.TabIndex = 2;
            this.BtnOK.Text = "OK";
            this.BtnOK.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // dgTemplates
            // 
            this.dgTemplates.AllowUserToAddRows = false;
            this.dgTemplates.AllowUserToDeleteRows = false;
            this.dgTemplates.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dgTemplates.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgTemplates.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgTemplates.Location = new System.Drawing.Point(2, 293);
            this.dgTemplates.Name = "dgTemplates";
            this.dgTemplates.RowHeadersVisible = false;
            this.dgTemplates.Size = new System.Drawing.Size(496, 92);
            this.dgTemplates.TabIndex = 3;
            // 
            // lName
            // 
            this.lName.AutoSize = true;
            this.lName.Location = new System.Drawing.Point(-1, 9);
            this.lName.Name = "lName";
            this.lName.Size = new System.Drawing.Size(35, 13);
            this.lName.TabIndex = 6;
            this.lName.Text = "Name";
            // 
            // BtnAdd
            // 
            this.BtnAdd.Location = new System.Drawing.Point(2, 391);
            this.BtnAdd.Name = "BtnAdd";
            this.BtnAdd.Size = new System.Drawing.Size(75, 23);
            this.BtnAdd.TabIndex = 10;
            this.BtnAdd.Text = "Add";
            this.BtnAdd.UseVisualStyleBackColor = true;
            this.BtnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // BtnRemove
            // 
            this.BtnRemove.Location = new System.Drawing.Point(83, 391);
            this.BtnRemove.Name = "BtnRemove";
            this.BtnRemove.Size = new System.Drawing.Size(75, 23);
            this.BtnRemove.TabIndex = 11;
            this.BtnRemove.Text = "Remove";
            this.BtnRemove.UseVisualStyleBackColor = true;
            this.BtnRemove.Click += new System.EventHandler(this.BtnRemove_Click);
            // 
            // btnTemplateHelp
            // 
            this.btnTemplateHelp.Image = (System.Drawing.Image)(resources.GetObject("btnTemplateHelp.Image"));
            this.btnTemplateHelp.Location = new System.Drawing.Point(164, 391);
            this.btnTemplateHelp.Name = "btnTemplateHelp";
            this.btnTemplateHelp.Size = new System.Drawing.Size(22, 23);
            this.btnTemplateHelp.TabIndex = 14;
            this.btnTemplateHelp.UseVisualStyleBackColor = true;
            this.btnTemplateHelp.Click += new System.EventHandler(this.ShowHelp_Click);
            // 
            // ConEd
            // 
            this.ConEd.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ConEd.BorderStyle = BorderStyle.FixedSingle;
            this.ConEd.ExpressionText = "";
            this.ConEd.Location = new System.Drawing.Point(2, 32);
            this.ConEd.Name = "ConEd";
            this.ConEd.Size = new System.Drawing.Size(496, 255);
            this.ConEd.ErrorText = "";
            this.ConEd.TabIndex = 15;
            this.ConEd.ExpressionChanged += new ExpressionEditor.EditorChangedHandler(this.ConEd_ExpressionChanged);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(301, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(18, 13);
            this.label1.TabIndex = 16;
            this.label1.Text = "ID";
            // 
            // tbId
            // 
            this.tbId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.tbId.Location = new System.Drawing.Point(325, 6);
            this.tbId.Name = "tbId";
            this.tbId.Size = new System.Drawing.Size(145, 20);
            this.tbId.TabIndex = 17;
            this.tbId.KeyPress += new KeyPressEventHandler(this.tbId_KeyPress);
            // 
            // btnExprHelp
            // 
            this.btnExprHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnExprHelp.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnExprHelp.Image = (System.Drawing.Image)(resources.GetObject("btnExprHelp.Image"));
            this.btnExprHelp.Location = new System.Drawing.Point(476, 4);
            this.btnExprHelp.Name = "btnExprHelp";
            this.btnExprHelp.Size = new System.Drawing.Size(22, 23);
            this.btnExprHelp.TabIndex = 18;
            this.btnExprHelp.UseVisualStyleBackColor = true;
            this.btnExprHelp.Click += new System.EventHandler(this.ShowHelp_Click);
            // 
            // EditFilterForm
            // 
            this.AcceptButton = this.BtnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(501, 464);
            this.Controls.Add(this.btnExprHelp);
            this.Controls.Add(this.tbId);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ConEd);
            this.Controls.Add(this.btnTemplateHelp);
            this.Controls.Add(this.BtnRemove);
            this.Controls.Add(this.BtnAdd);
            this.Controls.Add(this.lName);
            this.Controls.Add(this.dgTemplates);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.tbName);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "EditFilterForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit filter";
            this.FormClosed += new FormClosedEventHandler(this.EditFilterForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dgTemplates)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
