/*
 * Lets the user turn independent brigades into divisions. LoadDivisions groups the offered
 * brigades by land unit type into one table row each. Clicks on a row's flag columns pick how many
 * brigades of that type go into one division, and the spinner sets how many divisions to build.
 * Needed counts are recomputed as selected slots times the spinner value, and Build is enabled
 * only while every row has enough available brigades. Building takes brigades off each row's list,
 * folds them into divisions, names them and raises the created event with the new divisions.
 */
namespace FilterEditor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using App;
    using App.Units;
    using App.Events;
    using Aldetix.Hoi3.Art.Filters2;
    using NumericLeftRight;

    /// <summary>
    /// Steuert das Erstellen von Divisionen aus unabhängigen Brigaden.
    /// </summary>
    public class DivisionFactoryForm : Form
    {
        /// <summary>
        /// First grid column that holds per-slot flags; clicks on columns left of it are ignored,
        /// and column 5 maps to flag 0.
        /// </summary>
        private const int DynamicColumnsStart = 5;
        /// <summary>
        /// Index of the Needed column, the only cell that turns pink when a row is short.
        /// </summary>
        private const int NeededColumn = 4;

        private UnitTypeTable unitTable;
        /// <summary>
        /// Country whose units supply the names already taken and the classification for name
        /// filters.
        /// </summary>
        private Country nation;
        /// <summary>
        /// Created on the first help click and reused after that.
        /// </summary>
        private HelpPopup quickHelp;
        private IContainer components = null;
        private DataGridView dgPool;
        private NumericSpinner nlrCount;
        private Button btnBuild;
        private Button btnClose;
        private CheckBox chName;
        private CheckBox chLocation;
        private TextBox tbName;
        private ComboBox cbLocation;
        private Panel panel1;
        private Label label1;
        private Button BtnQuickHelp;
        /// <summary>
        /// Keyed by unit type index; after LoadDivisions only land types with at least one offered
        /// brigade remain.
        /// </summary>
        private Dictionary<int, FlaggedRow> factories = new Dictionary<int, FlaggedRow>();
        private BindingSource unitBindingSource = new BindingSource();
        private BindingSource locationBindingSource = new BindingSource();

        public DivisionFactoryForm()
        {
            InitializeComponent();
        }

        private void chLocation_CheckedChanged(object sender, EventArgs e)
        {
            cbLocation.Enabled = chLocation.Checked;
        }

        private void chName_CheckedChanged(object sender, EventArgs e)
        {
            tbName.Enabled = chName.Checked;
        }

        /// <summary>
        /// Startet die Factory.
        /// </summary>
        /// <param name="brigades">Brigaden.</param>
        /// <param name="nation">Nation.</param>
        internal void LoadDivisions(List<Unit> brigades, Country nation)
        {
            C.AppLog.Logger.Debug("Division factory started");
            this.nation = nation;

            // start the division factory with selected brigades
            locationBindingSource.DataSource = AssetLoader.MapBuilder.allByLabel.Keys;
            factories.Clear();

            // One table row per land unit type is added first; rows that get no brigades are
            // removed again below.
            unitTable = new UnitTypeTable(nation.GetCapacity(RecruitMode.Land));
            for (int i = 0; i < AssetLoader.Units.Count; ++i)
            {
                UnitIcon type = AssetLoader.Units[i];
                if (type.Domain == RecruitMode.Land)
                    factories.Add(i, new FlaggedRow(unitTable.AddRow(i, type)));
            }

            foreach (Unit proto in brigades)
            {
                // find factory needing this unit
                Unit b = proto.Units[0];
                // Each brigade is filed under the type of its first subunit, which must be a land
                // type, since only those have a factory.
                factories[b.TypeIndex].Entries.Add(proto);
            }

            // set brigade amounts per division, and hide unused brigades
            for (int i = 0; i < AssetLoader.Units.Count; ++i)
            {
                // Available starts as the number of brigades on the row's list; makeDivisionClick
                // later keeps it equal to that count.
                FlaggedRow factory;
                if (factories.TryGetValue(i, out factory))
                    if (factory.Entries.Count == 0)
                    {
                        unitTable.Rows.Remove(factory.Row);
                        factories.Remove(i);
                    }
                    else
                    {
                        factories[i].Available = factory.Entries.Count;
                    }
            }

            // init must run after the table is filled, as it sizes the image column from the first
            // row's height.
            init();
            updateSummary();
        }

        private void init()
        {
            // fill list with locations
            cbLocation.DataSource = locationBindingSource;

            // load pool data into dataGridView
            unitBindingSource.DataSource = unitTable;
            // Under Mono a grid generates its columns anew when its handle is created, dropping
            // the set-up below: so the handle comes first.
            IntPtr gridHandle = dgPool.Handle;
            dgPool.DataSource = unitBindingSource;
            // hide type of unit - its not needed, but a simple change of visibility will make it visible
            dgPool.Columns["UnitType"].Visible = false;
            // set size of flag to show
            DataGridViewColumn column = dgPool.Columns["Image"];
            column.HeaderText = "";
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            // calc ratio between width and height and set width to fit exactly to default row height
            float ratio = Unit.IconSize.Width / (float)Unit.IconSize.Height;
            // Without rows a height of 16 is assumed; e.g. an icon twice as wide as tall, with
            // rows 22 high, gets a column 44 wide.
            int height = dgPool.RowCount > 0 ? dgPool.Rows[0].Height : 16;
            column.Width = (int)(height * ratio);
            ((DataGridViewImageColumn)column).ImageLayout = DataGridViewImageCellLayout.Stretch;
            // set name column autosize
            column = dgPool.Columns["Type"];
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            column.FillWeight = 200f;
            // set center alignments for some columns
            column = dgPool.Columns["Available"];
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column = dgPool.Columns["Needed"];
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // color dataGridView to be like all other HART-Tools windows
            dgPool.BackgroundColor = Aldetix.Hoi3.Art.ColorSettings.Settings.BackColor;
        }

        private void clickedOnCell(object sender, DataGridViewCellEventArgs e)
        {
            // updates the unit count amount for all units in a brigade line

            // ignore header click
            if (e.RowIndex == -1 || e.ColumnIndex < DynamicColumnsStart)
                return;

            // The hidden UnitType column is what ties a grid row back to its factory.
            int typeIndex = (int)dgPool.Rows[e.RowIndex].Cells["UnitType"].Value;

            FlaggedRow factory = factories[typeIndex];
            int brigadeOffsetIndex = e.ColumnIndex - DynamicColumnsStart;
            // Each click toggles the slot; for example a click in column 7 flips flag 2 of that
            // row.
            bool newValue = ! factory.GetFlag(brigadeOffsetIndex);
            setState(factory, brigadeOffsetIndex, newValue);
            updateSummary();
        }

        /// <summary>
        /// Turning a slot on clears that slot in every other row and recomputes Needed for each row
        /// whose flag changed.
        /// </summary>
        private void setState(FlaggedRow factory, int brigadeIndex, bool newValue)
        {
            // set new state for the selected brigade column
            factory.SetFlag(brigadeIndex, newValue);
            if(newValue)
            {
                // set all others factories to 0 brigades of that type, since
                // the use of more brigades in a division would create an important usability issue
                foreach (FlaggedRow f in factories.Values)
                    if (f != factory && f.SetFlag(brigadeIndex, false))
                        f.Needed = f.SelectedCount * nlrCount.Value;
            }
            // calc new needed value
            factory.Needed = factory.SelectedCount * nlrCount.Value;
        }

        /// <summary>
        /// Neuberechnung der benötigten Brigaden
        /// </summary>
        private void update()
        {
            // Needed is selected slots times division count; e.g. two slots selected and a count
            // of 3 need 6 brigades of that type.
            foreach (FlaggedRow factory in factories.Values)
                factory.Needed = factory.SelectedCount * nlrCount.Value;
        }

        /// <summary>
        /// Aktuallisiert den "Build!" buttonzustand
        /// </summary>
        private void updateSummary()
        {
            // Build needs a non-zero count, no row short of brigades, and more than one selected
            // slot across all rows, so a single brigade never becomes a division on its own.
            bool valid = true;
            int units = 0;
            // check every factory for complete unit amount
            if (nlrCount.Value == 0)
                valid = false;
            else
                foreach (FlaggedRow factory in factories.Values)
                {
                    units += factory.SelectedCount;
                    // Stopping at the first short row leaves units incomplete, which does not
                    // matter since valid is already false.
                    if (factory.Available < factory.Needed)
                    {
                        valid = false;
                        break;
                    }
                }
            // will the formed division look like a real one ?
            btnBuild.Enabled = valid && units > 1;
        }

        private void dgPool_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // prevent editing
            e.Cancel = true;
        }

        private void nlrCount_ValueChanged(object sender, EventArgs e)
        {
            // Needed is recomputed before the summary, which compares it with Available.
            update();
            updateSummary();
        }

        private void dgPool_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // colorizes dgPool

            // header cells have no row to colour
            if (e.RowIndex == -1)
                return;

            // update cell color for amount of units
            // if there are not enough units for factory creation
            int available = (int)dgPool.Rows[e.RowIndex].Cells["Available"].Value;
            int needed = (int)dgPool.Rows[e.RowIndex].Cells["Needed"].Value;

            // The shortage check comes first, so the Needed cell of a short row is pink even when
            // the row has no brigades left; the other cells of such a row are grey.
            if (e.ColumnIndex == NeededColumn && available < needed)
                e.CellStyle.BackColor = Color.Pink;
            else if (available == 0)
                e.CellStyle.BackColor = Color.LightGray;
            else
                e.CellStyle.BackColor = Aldetix.Hoi3.Art.ColorSettings.Settings.BackColor;
        }

        /// <summary>
        /// Makes the division.
        /// </summary>
        private void makeDivisionClick(object sender, EventArgs e)
        {
            // classify the existing units for the name filters
            FilterManager.classifyUnits(nation.GetSortedUnits());
            List<Unit> divisions = new List<Unit>();
            // The new divisions stay among the undeployed units, which GetOrderedUnits leaves out,
            // so free names are looked for among both.
            List<Unit> named = new List<Unit>(nation.GetOrderedUnits());
            named.AddRange(nation.Units);
            // create all divisions according to the input given
            int totalCreated = nlrCount.Value;
            // Each pass builds one division. Across all passes a row gives up SelectedCount times
            // count entries, which equals its Needed and, since Build was enabled, is no more than
            // its list holds.
            for (int i = 0; i < totalCreated; ++i)
            {
                Unit division = null;
                // populate a new division with all its subunits, deleting them as it goes to avoid duplication
                foreach (FlaggedRow factory in factories.Values)
                    for (int j = 0; j < factory.SelectedCount; ++j)
                    {
                        // The first brigade taken becomes the division itself; later ones hand
                        // their first subunit over to it.
                        if (division == null)
                        {
                            division = factory.Entries[factory.Entries.Count - 1];
                            // The province is set only on the division, by looking up the chosen
                            // label in the map's label table.
                            if (chLocation.Checked)
                                division.Location = AssetLoader.MapBuilder.allByLabel[(string)cbLocation.SelectedItem].ProvinceId;
                        }
                        else
                        {
                            Unit b = factory.Entries[factory.Entries.Count - 1].Units[0];
                            b.TransferElement(division, false, true);
                        }
                        factory.Entries.RemoveAt(factory.Entries.Count - 1);
                    }

                // set division name according to name scheme
                string name;
                // A custom pattern is used only when it is checked and non-empty; otherwise the
                // matching filter decides, and an empty result falls back to the "%a%. Division"
                // pattern.
                if (chName.Checked && tbName.Text.Length > 0)
                    division.Name = Renamer.getNextFreeName(named, division, tbName.Text);
                else
                {
                    name = Renamer.getNextFreeNameFromFilter(named, FilterManager.getMatchingFilter(division), division);
                    division.Name = name.Length > 0 ? name : Renamer.getNextFreeName(named, division, "%a%. Division");
                }

                divisions.Add(division);
            }
            // update unit bank
            foreach (FlaggedRow factory in factories.Values)
                factory.Available = factory.Entries.Count;

            // Repaints the grid so the new Available values and colours show.
            dgPool.Invalidate();
            // disallow further division creation, if to few units are left in bank
            updateSummary();

            // add division
            addDivisions(divisions);
        }

        /// <summary>
        /// Raised once per Build click with all divisions made in that click.
        /// </summary>
        private event UnitChangedHandler divisionsCreated;

        internal void AddCreatedHandler(UnitChangedHandler handler)
        {
            divisionsCreated += handler;
        }

        internal void RemoveCreatedHandler(UnitChangedHandler handler)
        {
            divisionsCreated -= handler;
        }

        /// <summary>
        /// Meldet die neu erstellten Divisionen.
        /// </summary>
        /// <param name="args">Die erstellten Divisionen.</param>
        protected void OnDivisionsCreated(ItemsEventArgs args)
        {
            if (divisionsCreated != null)
                divisionsCreated(this, args);
        }

        /// <summary>
        /// Adds then newly created divisions.
        /// </summary>
        /// <param name="divisions">The created divisions.</param>
        private void addDivisions(List<Unit> divisions)
        {
            // create new event for this division creation
            ItemsEventArgs e = new ItemsEventArgs(divisions);
            OnDivisionsCreated(e);
        }

        private void BtnQuickHelp_Click(object sender, EventArgs e)
        {
            // The popup is made once, as tall as the form is at that moment, and each later click
            // just flips its visibility.
            if (quickHelp == null)
            {
                quickHelp = new HelpPopup();
                quickHelp.Init(this, "", AssetLoader.ScriptHelpLines, new Size(400, Height));
            }
            quickHelp.Visible = !quickHelp.Visible;
        }

        private void FactoryForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Hides an open help popup together with the form.
            if (quickHelp != null && quickHelp.Visible)
                quickHelp.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and wires every control. The spinner runs from 0 to 999 and starts at 0, which
        /// keeps Build disabled until a count is chosen. The name box and province list start
        /// disabled until their check boxes are ticked, and Close returns OK and also serves as the
        /// cancel button.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DivisionFactoryForm));
            dgPool = new DataGridView();
            nlrCount = new NumericSpinner();
            btnBuild = new Button();
            btnClose = new Button();
            chName = new CheckBox();
            chLocation = new CheckBox();
            tbName = new TextBox();
            cbLocation = new ComboBox();
            panel1 = new Panel();
            BtnQuickHelp = new Button();
            label1 = new Label();
            ((ISupportInitialize)dgPool).BeginInit();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // dgPool
            // 
            dgPool.AllowUserToAddRows = false;
            dgPool.ReadOnly = true;
            dgPool.AllowUserToDeleteRows = false;
            dgPool.AllowUserToResizeRows = false;
            dgPool.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dgPool.BackgroundColor = SystemColors.Window;
            dgPool.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgPool.Dock = DockStyle.Fill;
            dgPool.Location = new Point(0, 0);
            dgPool.MultiSelect = false;
            dgPool.Name = "dgPool";
            dgPool.RowHeadersVisible = false;
            dgPool.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgPool.Size = new Size(620, 573);
            dgPool.TabIndex = 0;
            dgPool.CellBeginEdit += new DataGridViewCellCancelEventHandler(dgPool_CellBeginEdit);
            dgPool.CellClick += new DataGridViewCellEventHandler(clickedOnCell);
            dgPool.CellFormatting += new DataGridViewCellFormattingEventHandler(dgPool_CellFormatting);
            // 
            // nlrCount
            // 
            nlrCount.Location = new Point(3, 109);
            nlrCount.Maximum = 999;
            nlrCount.Minimum = 0;
            nlrCount.Name = "nlrCount";
            nlrCount.Padding = new Padding(1);
            nlrCount.Size = new Size(193, 42);
            nlrCount.TabIndex = 2;
            nlrCount.Value = 0;
            nlrCount.ValueChanged += new NumericSpinner.ValueChangedHandler(nlrCount_ValueChanged);
            // 
            // btnBuild
            // 
            btnBuild.Font = new Font("Microsoft Sans Serif", 6.792453f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnBuild.Image = ((Image)(resources.GetObject("btnBuild.Image")));
            btnBuild.Location = new Point(3, 174);
            btnBuild.Name = "btnBuild";
            btnBuild.Size = new Size(90, 40);
            btnBuild.TabIndex = 6;
            btnBuild.Text = "Build!";
            btnBuild.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnBuild.UseVisualStyleBackColor = true;
            btnBuild.Click += new EventHandler(makeDivisionClick);
            // 
            // btnClose
            // 
            btnClose.DialogResult = DialogResult.OK;
            btnClose.Image = ((Image)(resources.GetObject("btnClose.Image")));
            btnClose.Location = new Point(104, 174);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(92, 40);
            btnClose.TabIndex = 7;
            btnClose.Text = "Close";
            btnClose.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnClose.UseVisualStyleBackColor = true;
            // 
            // chName
            // 
            chName.AutoSize = true;
            chName.Location = new Point(3, 6);
            chName.Name = "chName";
            chName.Size = new Size(174, 17);
            chName.TabIndex = 14;
            chName.Text = "Use the following name/pattern";
            chName.UseVisualStyleBackColor = true;
            chName.CheckedChanged += new EventHandler(chName_CheckedChanged);
            // 
            // chLocation
            // 
            chLocation.AutoSize = true;
            chLocation.Location = new Point(3, 57);
            chLocation.Name = "chLocation";
            chLocation.Size = new Size(174, 17);
            chLocation.TabIndex = 13;
            chLocation.Text = "Create in the following province";
            chLocation.UseVisualStyleBackColor = true;
            chLocation.CheckedChanged += new EventHandler(chLocation_CheckedChanged);
            // 
            // tbName
            // 
            tbName.Enabled = false;
            tbName.Location = new Point(3, 31);
            tbName.Name = "tbName";
            tbName.Size = new Size(193, 20);
            tbName.TabIndex = 12;
            tbName.Text = "%a%. Division";
            // 
            // cbLocation
            // 
            cbLocation.DropDownStyle = ComboBoxStyle.DropDownList;
            cbLocation.Enabled = false;
            cbLocation.FormattingEnabled = true;
            cbLocation.Location = new Point(3, 82);
            cbLocation.MaxDropDownItems = 20;
            cbLocation.Name = "cbLocation";
            cbLocation.Size = new Size(193, 21);
            cbLocation.TabIndex = 11;
            // 
            // panel1
            // 
            panel1.Controls.Add(BtnQuickHelp);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(cbLocation);
            panel1.Controls.Add(chName);
            panel1.Controls.Add(nlrCount);
            panel1.Controls.Add(chLocation);
            panel1.Controls.Add(btnBuild);
            panel1.Controls.Add(tbName);
            panel1.Controls.Add(btnClose);
            panel1.Dock = DockStyle.Right;
            panel1.Location = new Point(620, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(202, 573);
            panel1.TabIndex = 15;
            // 
            // BtnQuickHelp
            // 
            BtnQuickHelp.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BtnQuickHelp.Image = ((Image)(resources.GetObject("BtnQuickHelp.Image")));
            BtnQuickHelp.Location = new Point(174, 3);
            BtnQuickHelp.Name = "BtnQuickHelp";
            BtnQuickHelp.Size = new Size(22, 23);
            BtnQuickHelp.TabIndex = 16;
            BtnQuickHelp.UseVisualStyleBackColor = true;
            BtnQuickHelp.Click += new EventHandler(BtnQuickHelp_Click);
            // 
            // label1
            // 
            label1.Location = new Point(6, 520);
            label1.Name = "label1";
            label1.Size = new Size(190, 53);
            label1.TabIndex = 15;
            label1.Text = "Note: The Division Factory will only accept independent and unattached brigades.";
            // 
            // FactoryForm
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnClose;
            ClientSize = new Size(822, 573);
            Controls.Add(dgPool);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "FactoryForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Division Factory";
            FormClosed += new FormClosedEventHandler(FactoryForm_FormClosed);
            ((ISupportInitialize)dgPool).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
