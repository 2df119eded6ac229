namespace App.Units
{
    public partial class LeaderListBox
    {
        private global::System.ComponentModel.IContainer components;
        private global::System.Windows.Forms.FlowLayoutPanel pnActions;
        private global::System.Windows.Forms.Button BtnAssign;
        private global::System.Windows.Forms.Button BtnRemove;
        private global::System.Windows.Forms.Button BtnPromote;
        private global::System.Windows.Forms.Button BtnDemote;
        private global::System.Windows.Forms.Panel pnCenter;
        private global::System.Windows.Forms.DataGridView dgLeaders;
        private global::System.Windows.Forms.DataGridView dgSelected;
        private global::System.Windows.Forms.FlowLayoutPanel pnFilters;
        private global::System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
            global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new global::System.Windows.Forms.DataGridViewCellStyle();
            global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new global::System.Windows.Forms.DataGridViewCellStyle();
            global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new global::System.Windows.Forms.DataGridViewCellStyle();
            global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new global::System.Windows.Forms.DataGridViewCellStyle();
            global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new global::System.Windows.Forms.DataGridViewCellStyle();
            global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new global::System.Windows.Forms.DataGridViewCellStyle();
            this.pnActions = new global::System.Windows.Forms.FlowLayoutPanel();
            this.BtnAssign = new global::System.Windows.Forms.Button();
            this.BtnRemove = new global::System.Windows.Forms.Button();
            this.BtnPromote = new global::System.Windows.Forms.Button();
            this.BtnDemote = new global::System.Windows.Forms.Button();
            this.pnCenter = new global::System.Windows.Forms.Panel();
            this.dgLeaders = new global::System.Windows.Forms.DataGridView();
            this.dgSelected = new global::System.Windows.Forms.DataGridView();
            this.pnFilters = new global::System.Windows.Forms.FlowLayoutPanel();
            this.toolTip1 = new global::System.Windows.Forms.ToolTip(this.components);
            this.pnActions.SuspendLayout();
            this.pnCenter.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.dgLeaders)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.dgSelected)).BeginInit();
            this.SuspendLayout();
            // 
            // pnActions
            // 
            this.pnActions.AutoSize = true;
            this.pnActions.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnActions.Controls.Add(this.BtnAssign);
            this.pnActions.Controls.Add(this.BtnRemove);
            this.pnActions.Controls.Add(this.BtnPromote);
            this.pnActions.Controls.Add(this.BtnDemote);
            this.pnActions.Dock = global::System.Windows.Forms.DockStyle.Bottom;
            this.pnActions.Location = new global::System.Drawing.Point(0, 496);
            this.pnActions.Margin = new global::System.Windows.Forms.Padding(2);
            this.pnActions.Name = "pnActions";
            this.pnActions.Size = new global::System.Drawing.Size(520, 29);
            this.pnActions.TabIndex = 6;
            // 
            // BtnAssign
            // 
            this.BtnAssign.AutoSize = true;
            this.BtnAssign.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BtnAssign.Location = new global::System.Drawing.Point(3, 3);
            this.BtnAssign.Name = "BtnAssign";
            this.BtnAssign.Size = new global::System.Drawing.Size(48, 23);
            this.BtnAssign.TabIndex = 0;
            this.BtnAssign.Text = "Assign";
            this.BtnAssign.UseVisualStyleBackColor = true;
            this.BtnAssign.Click += new global::System.EventHandler(this.BtnAssign_Click);
            // 
            // BtnRemove
            // 
            this.BtnRemove.AutoSize = true;
            this.BtnRemove.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BtnRemove.Location = new global::System.Drawing.Point(57, 3);
            this.BtnRemove.Name = "BtnRemove";
            this.BtnRemove.Size = new global::System.Drawing.Size(57, 23);
            this.BtnRemove.TabIndex = 4;
            this.BtnRemove.Text = "Remove";
            this.BtnRemove.UseVisualStyleBackColor = true;
            this.BtnRemove.Click += new global::System.EventHandler(this.BtnRemove_Click);
            // 
            // BtnPromote
            // 
            this.BtnPromote.AutoSize = true;
            this.BtnPromote.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BtnPromote.Location = new global::System.Drawing.Point(120, 3);
            this.BtnPromote.Name = "BtnPromote";
            this.BtnPromote.Size = new global::System.Drawing.Size(56, 23);
            this.BtnPromote.TabIndex = 1;
            this.BtnPromote.Text = "Promote";
            this.BtnPromote.UseVisualStyleBackColor = true;
            this.BtnPromote.Click += new global::System.EventHandler(this.BtnPromote_Click);
            // 
            // BtnDemote
            // 
            this.BtnDemote.AutoSize = true;
            this.BtnDemote.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BtnDemote.Location = new global::System.Drawing.Point(182, 3);
            this.BtnDemote.Name = "BtnDemote";
            this.BtnDemote.Size = new global::System.Drawing.Size(54, 23);
            this.BtnDemote.TabIndex = 2;
            this.BtnDemote.Text = "Demote";
            this.BtnDemote.UseVisualStyleBackColor = true;
            this.BtnDemote.Click += new global::System.EventHandler(this.BtnDemote_Click);
            // 
            // pnCenter
            // 
            this.pnCenter.AutoSize = true;
            this.pnCenter.Controls.Add(this.dgLeaders);
            this.pnCenter.Controls.Add(this.dgSelected);
            this.pnCenter.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.pnCenter.Location = new global::System.Drawing.Point(0, 24);
            this.pnCenter.Name = "pnCenter";
            this.pnCenter.Size = new global::System.Drawing.Size(520, 472);
            this.pnCenter.TabIndex = 8;
            // 
            // dgLeaders
            // 
            this.dgLeaders.AllowUserToAddRows = false;
            this.dgLeaders.AllowUserToDeleteRows = false;
            this.dgLeaders.AllowUserToResizeRows = false;
            this.dgLeaders.BackgroundColor = global::System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = global::System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 7.4716983f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = global::System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = global::System.Windows.Forms.DataGridViewTriState.True;
            this.dgLeaders.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgLeaders.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = global::System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 7.4716983f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = global::System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = global::System.Windows.Forms.DataGridViewTriState.False;
            this.dgLeaders.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgLeaders.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.dgLeaders.EditMode = global::System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgLeaders.Location = new global::System.Drawing.Point(0, 26);
            this.dgLeaders.Name = "dgLeaders";
            this.dgLeaders.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = global::System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 7.4716983f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle3.ForeColor = global::System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = global::System.Windows.Forms.DataGridViewTriState.True;
            this.dgLeaders.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgLeaders.RowTemplate.Height = 24;
            this.dgLeaders.SelectionMode = global::System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgLeaders.Size = new global::System.Drawing.Size(520, 446);
            this.dgLeaders.TabIndex = 9;
            this.dgLeaders.CellDoubleClick += new global::System.Windows.Forms.DataGridViewCellEventHandler(this.dgLeaders_CellDoubleClick);
            this.dgLeaders.CellFormatting += new global::System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgLeaders_CellFormatting);
            this.dgLeaders.CellMouseClick += (sender, e) => this.BeginInvoke(new global::System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgLeaders_CellMouseClick), sender, e);
            this.dgLeaders.CellMouseMove += new global::System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgLeaders_CellMouseMove);
            this.dgLeaders.ColumnHeaderMouseClick += new global::System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgLeaders_ColumnHeaderMouseClick);
            this.dgLeaders.ColumnWidthChanged += new global::System.Windows.Forms.DataGridViewColumnEventHandler(this.dgLeaders_ColumnWidthChanged);
            this.dgLeaders.DataBindingComplete += new global::System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgLeaders_DataBindingComplete);
            // 
            // dgSelected
            // 
            this.dgSelected.AllowUserToAddRows = false;
            this.dgSelected.AllowUserToDeleteRows = false;
            this.dgSelected.AllowUserToResizeRows = false;
            this.dgSelected.BackgroundColor = global::System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = global::System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 7.4716983f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle4.ForeColor = global::System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = global::System.Windows.Forms.DataGridViewTriState.True;
            this.dgSelected.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgSelected.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle5.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = global::System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 7.4716983f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle5.ForeColor = global::System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = global::System.Windows.Forms.DataGridViewTriState.False;
            this.dgSelected.DefaultCellStyle = dataGridViewCellStyle5;
            this.dgSelected.Dock = global::System.Windows.Forms.DockStyle.Top;
            this.dgSelected.EditMode = global::System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgSelected.Location = new global::System.Drawing.Point(0, 0);
            this.dgSelected.MultiSelect = false;
            this.dgSelected.Name = "dgSelected";
            dataGridViewCellStyle6.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = global::System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 7.4716983f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle6.ForeColor = global::System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = global::System.Windows.Forms.DataGridViewTriState.True;
            this.dgSelected.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dgSelected.RowTemplate.DefaultCellStyle.SelectionBackColor = global::System.Drawing.Color.LightGoldenrodYellow;
            this.dgSelected.RowTemplate.DefaultCellStyle.SelectionForeColor = global::System.Drawing.Color.Black;
            this.dgSelected.RowTemplate.Height = 24;
            this.dgSelected.ScrollBars = global::System.Windows.Forms.ScrollBars.None;
            this.dgSelected.SelectionMode = global::System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgSelected.Size = new global::System.Drawing.Size(520, 26);
            this.dgSelected.TabIndex = 8;
            this.dgSelected.Visible = false;
            this.dgSelected.CellClick += new global::System.Windows.Forms.DataGridViewCellEventHandler(this.dgSelected_CellClick);
            this.dgSelected.CellToolTipTextNeeded += new global::System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dgSelected_CellToolTipTextNeeded);
            // 
            // pnFilters
            // 
            this.pnFilters.AutoSize = true;
            this.pnFilters.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnFilters.Dock = global::System.Windows.Forms.DockStyle.Top;
            this.pnFilters.Location = new global::System.Drawing.Point(0, 0);
            this.pnFilters.Margin = new global::System.Windows.Forms.Padding(2);
            this.pnFilters.MinimumSize = new global::System.Drawing.Size(0, 24);
            this.pnFilters.Name = "pnFilters";
            this.pnFilters.Size = new global::System.Drawing.Size(520, 24);
            this.pnFilters.TabIndex = 10;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 8000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            // 
            // LeaderListBox
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.pnCenter);
            this.Controls.Add(this.pnActions);
            this.Controls.Add(this.pnFilters);
            this.Name = "LeaderListBox";
            this.Size = new global::System.Drawing.Size(520, 525);
            this.pnActions.ResumeLayout(false);
            this.pnActions.PerformLayout();
            this.pnCenter.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.dgLeaders)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.dgSelected)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
