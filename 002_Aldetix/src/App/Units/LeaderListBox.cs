/*
 * Shows a list of leaders in a sortable, filterable grid, with a one-row grid above it for the
 * leader of the selected unit, a panel of filter toggle buttons and a bar of action buttons. Data
 * flows from the DisplayLeaders list through LeaderTables into leadersTable, and leadersBinding
 * then sorts it by name and filters it with a row filter string that ApplyFilters builds from
 * domain and the toggle buttons. selectedUnit and domain are shared by the filter, the Rank
 * highlight, the tooltips and the top grid. User actions do not change leaders here: they are
 * reported through SelectionChanged as an action kind plus a list of leader ids, and the owner
 * reports changes back through OnLeaderChanged and OnLeaderSelected. ApplyFilters reads
 * cbHasTraits and cbAssigned, so RebuildFilterPanel (run by DisplayLeaders) must come before any
 * call to ApplyFilters, including the one made by the Domain setter.
 */
namespace App.Units
{
    using Aldetix.Hoi3.Art;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class LeaderListBox : UserControl
    {
        #region Constants

        /// <summary>
        ///     The number of pixels to add to the width of the datagridview.
        ///     The default width is the sum of the columns width, plus the scroll bar width,
        ///     which is not enough when a vertical scroll bar shows
        /// </summary>
        private const int WidthMargin = 20;

        #endregion
        #region Fields

        /// <summary>
        /// Column positions in both grids; they must match the order in which AddColumns adds
        /// columns, since every handler and the width syncing address columns by these indexes.
        /// </summary>
        private static readonly int PortraitColumn = 0;
        private static readonly int NameColumn = 1;
        /// <summary>
        /// Skill sits at index 3, and Domain at index 7, between Assignment and TraitsStr; neither
        /// needs a constant.
        /// </summary>
        private static readonly int RankColumn = 2;
        private static readonly int MaxColumn = 4;
        private static readonly int TraitsColumn = 5;
        private static readonly int AssignmentColumn = 6;
        private static readonly int TraitsStrColumn = 8;
        private static readonly int TraitCountColumn = 9;
        private static readonly int IdColumn = 10;
        /// <summary>
        /// Builds the DataTable schema and turns Leader objects into rows, for both grids.
        /// </summary>
        private LeaderTables leaderTables;
        /// <summary>
        /// View over leadersTable that the main grid binds to; sorting and the row filter are set
        /// on this binding, not on the grid.
        /// </summary>
        private readonly BindingSource leadersBinding = new BindingSource();
        /// <summary>
        /// View over selectedTable, the data source of the one-row grid for the selected unit's
        /// leader.
        /// </summary>
        private readonly BindingSource selectedBinding = new BindingSource();
        /// <summary>
        /// Trait toggle buttons in panel order; each Tag holds the trait id as an int.
        /// </summary>
        private readonly List<CheckBox> traitFilters = new List<CheckBox>();
        /// <summary>
        /// Rank toggle buttons for ranks 1 to 4; each Tag holds the rank number as an int.
        /// </summary>
        private readonly List<CheckBox> rankFilters = new List<CheckBox>();
        private DataTable leadersTable;
        /// <summary>
        /// Status toggle for leaders with or without an assignment; it stays null until
        /// RebuildFilterPanel runs.
        /// </summary>
        private CheckBox cbAssigned;
        /// <summary>
        /// Status toggle for leaders with or without traits; when it is checked, the individual
        /// trait toggles are left out of the filter.
        /// </summary>
        private CheckBox cbHasTraits;
        private DataTable selectedTable;
        /// <summary>
        /// Stays false until LoadColumnWidths finishes, so width changes made before then are
        /// mirrored to dgSelected but not written to the settings.
        /// </summary>
        private bool columnWidthsLoaded;
        /// <summary>
        /// Every filter string starts with this value, so only leaders of this domain are listed.
        /// </summary>
        private RecruitMode domain;
        private Unit selectedUnit;
        private bool showSelectedPanel;
        private bool showMaxColumn;
        private bool showPortraitColumn;
        /// <summary>
        /// Compact gives 22-pixel icons and 24-pixel rows; any other mode gives 32-pixel icons and
        /// 34-pixel rows.
        /// </summary>
        private ViewMode iconSize;
        /// <summary>
        /// Separate from the designer's toolTip1, which serves the leaders grid; this one serves
        /// the filter buttons only.
        /// </summary>
        private readonly ToolTip filterToolTip = new ToolTip();
        /// <summary>
        /// Source list for RefreshTable; the DisplayLeaders setter replaces the reference.
        /// </summary>
        private List<Leader> leaders = new List<Leader>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The steps run in order: the designer creates the grids, both Init methods add the
        /// columns and bind the tables, and only then can LoadColumnWidths, ShowMaxColumn and
        /// ApplyIconSize index into the columns. No filter is applied here; that first happens when
        /// DisplayLeaders is set.
        /// </summary>
        public LeaderListBox()
        {
            this.InitializeComponent();
            this.leaderTables = new LeaderTables();

            this.InitLeadersTable();
            this.InitSelectedTable();
            this.LoadColumnWidths();
            // The one-row grid above must hide Max. as the leaders grid does, or its cells shift.
            this.ShowMaxColumn = false;
            this.ApplyIconSize();
            // Fills the table from the list, which is still empty at this point.
            this.RefreshTable();
            // Gives the grid focus as soon as the pointer enters it, so wheel and key input reach
            // it without a click first.
            this.dgLeaders.MouseEnter += (sender, e) => this.dgLeaders.Focus();
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Raised for every user action; the args carry the action kind and the ids of the leaders
        /// it applies to.
        /// </summary>
        public event EventHandler<LeaderActionArgs> SelectionChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Unit that assignments target; it drives the Rank highlight, the top grid, the Assign
        /// button and the tooltips.
        /// </summary>
        internal Unit SelectedUnit
        {
            get
            {
                return this.selectedUnit;
            }
            set
            {
                // Setting the same unit again does nothing, so nothing is refreshed twice.
                if (this.selectedUnit != value)
                {
                    this.selectedUnit = value;
                    // A null unit leaves the previous domain and its filter in place.
                    if (selectedUnit != null)
                    {
                        // Changing the domain through the property reapplies the filter, so the
                        // list follows the unit's domain.
                        this.Domain = selectedUnit.Domain;
                    }
                    // Rank cells get their colour in CellFormatting from the required rank of the
                    // unit, so the column is redrawn when the unit changes.
                    this.dgLeaders.InvalidateColumn(RankColumn);
                    this.RefreshUnitLeaders();
                    // Assign sends the selected rows to the selected unit, so it is only usable
                    // while a unit is set.
                    this.BtnAssign.Enabled = (selectedUnit != null);
                }
            }
        }

        public ViewMode IconSize
        {
            get
            {
                return iconSize;
            }
            set
            {
                // Row heights come from RowTemplate, which only affects rows made afterwards, so
                // the table is refilled after the size is applied.
                if (iconSize != value)
                {
                    iconSize = value;
                    ApplyIconSize();
                    RefreshTable();
                }
            }
        }

        /// <summary>
        /// Write-only; the list is kept by reference and the grid is rebuilt from it.
        /// </summary>
        public List<Leader> DisplayLeaders
        {
            set
            {
                this.leaders = value;
                // The trait buttons follow the traits of these leaders (Leader.AllTraitIds), and
                // ApplyFilters needs the buttons, so the panel is built before the filter.
                this.RebuildFilterPanel();
                this.RefreshTable();
                this.ApplyFilters();
            }
        }

        /// <summary>
        /// Controls whether the top grid stays visible, and empty, while the unit has no active
        /// leader; with an active leader it is always shown.
        /// </summary>
        public bool ShowSelectedPanel
        {
            get
            {
                return showSelectedPanel;
            }
            set
            {
                this.showSelectedPanel = value;
                this.RefreshUnitLeaders();
            }
        }

        /// <summary>
        /// Shows or hides the Assign, Remove, Promote and Demote button bar.
        /// </summary>
        public bool IsActionBarVisible
        {
            get
            {
                return this.pnActions.Visible;
            }
            set
            {
                this.pnActions.Visible = value;
            }
        }

        /// <summary>
        /// Row filter key; any change rebuilds the filter, so RebuildFilterPanel must already have
        /// created the status toggles.
        /// </summary>
        internal RecruitMode Domain
        {
            get
            {
                return this.domain;
            }
            set
            {
                if (this.domain != value)
                {
                    this.domain = value;
                    this.ApplyFilters();
                    this.RefreshUnitLeaders();
                }
            }
        }

        /// <summary>
        /// Applied to both grids so the top row keeps the same column layout as the list;
        /// DataBindingComplete restores the leaders grid from this field after each binding pass.
        /// </summary>
        internal bool ShowMaxColumn
        {
            get
            {
                return this.showMaxColumn;
            }
            set
            {
                this.showMaxColumn = value;
                this.dgLeaders.Columns[MaxColumn].Visible = value;
                this.dgSelected.Columns[MaxColumn].Visible = value;
            }
        }

        /// <summary>
        /// Kept on both grids for the same alignment reason as ShowMaxColumn, and also restored in
        /// DataBindingComplete.
        /// </summary>
        public bool ShowPortraitColumn
        {
            get
            {
                return showPortraitColumn;
            }
            set
            {
                showPortraitColumn = value;
                this.dgLeaders.Columns[PortraitColumn].Visible = value;
                this.dgSelected.Columns[PortraitColumn].Visible = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only the leaders grid changes; Rank cells go back to this colour in CellFormatting when
        /// no unit is set.
        /// </summary>
        internal void SetGridBackColor(Color color)
        {
            this.dgLeaders.DefaultCellStyle.BackColor = color;
        }

        /// <summary>
        ///     Get table width necessary to display the desired columns
        /// </summary>
        /// <returns>int. the width</returns>
        internal int GetGridWidth()
        {
            // Sums the widths of the visible columns and adds the width of the grid's child
            // control at index 1, taken here as the vertical scroll bar, plus WidthMargin.
            return (this.dgLeaders.Columns.GetColumnsWidth(DataGridViewElementStates.Visible) + this.dgLeaders.Controls[1].Width) + WidthMargin;
        }

        /// <summary>
        /// Rebuilds every row: the old rows are removed, the icon size for the images is set, and
        /// then the table is filled from leaders. The binding keeps its sort and filter, so the
        /// refilled rows come out sorted and filtered.
        /// </summary>
        private void RefreshTable()
        {
            this.leadersTable.Rows.Clear();
            // Icons are two pixels smaller than the row height set in ApplyIconSize: 22 for 24 in
            // compact mode, 32 for 34 otherwise.
            this.leaderTables.SetIconSize(iconSize == ViewMode.Compact ? new Size(22, 22) : new Size(32, 32));
            this.leaderTables.Fill(leadersTable, leaders);
            // The top grid is rebuilt too, since it uses the same icon size and leader data.
            this.RefreshUnitLeaders();
        }

        private void InitLeadersTable()
        {
            //////////////////////////////
            // Init leaders table
            //////////////////////////////
            dgLeaders.AutoGenerateColumns = false;
            // Only bound columns from AddColumns are shown; rows get no header cells, no automatic
            // heights and no built-in cell tooltips, because CellMouseMove sets the tooltip.
            dgLeaders.RowHeadersVisible = false;
            dgLeaders.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            dgLeaders.ShowCellToolTips = false;
            AddColumns(dgLeaders);

            // View
            leadersTable = leaderTables.CreateTable();
            leadersBinding.DataSource = leadersTable;
            // The list starts sorted by the Name column; the Traits header changes this to a
            // TraitCount sort.
            leadersBinding.Sort = "Name";
            dgLeaders.DataSource = leadersBinding;
        }

        private void InitSelectedTable()
        {
            //////////////////////////////
            // Init selected leader table
            //////////////////////////////
            dgSelected.AutoGenerateColumns = false;
            // The top grid has the same columns as the list but no headers, no column resizing and
            // a pale yellow background; its widths follow the list through
            // dgLeaders_ColumnWidthChanged.
            dgSelected.RowHeadersVisible = false;
            dgSelected.ColumnHeadersVisible = false;
            dgSelected.AllowUserToResizeColumns = false;
            dgSelected.DefaultCellStyle.BackColor = Color.LightGoldenrodYellow;
            AddColumns(dgSelected);

            //View
            selectedTable = leaderTables.CreateTable();
            selectedBinding.DataSource = selectedTable;
            dgSelected.DataSource = selectedBinding;
        }

        /// <summary>
        /// Sets the portrait column width and the row height for the mode, sets the top grid's
        /// client height to the row height plus three pixels (27 or 37), and copies the portrait
        /// width and row height to the top grid so both grids stay aligned.
        /// </summary>
        private void ApplyIconSize()
        {
            if (iconSize == ViewMode.Compact)
            {
                dgLeaders.Columns[PortraitColumn].Width = 24;
                dgLeaders.RowTemplate.Height = 24;
                this.dgSelected.ClientSize = new Size(this.dgSelected.ClientSize.Width, 27);
            }
            else
            {
                dgLeaders.Columns[PortraitColumn].Width = 33;
                dgLeaders.RowTemplate.Height = 34;
                this.dgSelected.ClientSize = new Size(this.dgSelected.ClientSize.Width, 37);
            }
            // Width and row height are copied from the leaders grid, so the leaders grid values
            // must be set first.
            dgSelected.Columns[PortraitColumn].Width = dgLeaders.Columns[PortraitColumn].Width;
            dgSelected.RowTemplate.Height = this.dgLeaders.RowTemplate.Height;
        }

        /// <summary>
        /// Adds the same eleven columns to either grid, in the order the index constants expect.
        /// Domain, TraitsStr, TraitCount and Id are hidden; they exist for the row filter, the
        /// tooltips, sorting and the ids in action events.
        /// </summary>
        private static void AddColumns(DataGridView grid)
        {
            DataGridViewColumn _DataGridViewColumn;
            //Portrait
            _DataGridViewColumn = new System.Windows.Forms.DataGridViewImageColumn();
            // The portrait column has an empty name and header, so its header shows no text.
            _DataGridViewColumn.Name = "";
            _DataGridViewColumn.DataPropertyName = "Portrait";
            _DataGridViewColumn.Width = 24;
            grid.Columns.Add(_DataGridViewColumn);
            //Name
            _DataGridViewColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            _DataGridViewColumn.Name = "Name";
            _DataGridViewColumn.DataPropertyName = "Name";
            _DataGridViewColumn.Width = 120;
            grid.Columns.Add(_DataGridViewColumn);
            //Rank
            _DataGridViewColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            _DataGridViewColumn.Name = "Rank";
            _DataGridViewColumn.DataPropertyName = "Rank";
            _DataGridViewColumn.Width = 60;
            _DataGridViewColumn.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            _DataGridViewColumn.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            grid.Columns.Add(_DataGridViewColumn);
            //Skill
            _DataGridViewColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            _DataGridViewColumn.Name = "Skill";
            _DataGridViewColumn.DataPropertyName = "Skill";
            _DataGridViewColumn.Width = 55;
            _DataGridViewColumn.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            _DataGridViewColumn.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            grid.Columns.Add(_DataGridViewColumn);
            // Max.
            _DataGridViewColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            _DataGridViewColumn.Name = "Max.";
            _DataGridViewColumn.DataPropertyName = "Max.";
            _DataGridViewColumn.Width = 55;
            _DataGridViewColumn.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            grid.Columns.Add(_DataGridViewColumn);

            //Traits (images)
            _DataGridViewColumn = new System.Windows.Forms.DataGridViewImageColumn();
            _DataGridViewColumn.Name = "Traits";
            _DataGridViewColumn.DataPropertyName = "Traits";
            _DataGridViewColumn.Width = 92;
            // Image cells cannot be sorted by the grid, so this column sorts in code:
            // dgLeaders_ColumnHeaderMouseClick sorts by TraitCount instead.
            _DataGridViewColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            grid.Columns.Add(_DataGridViewColumn);
            //Assignment
            _DataGridViewColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            _DataGridViewColumn.Name = "Assignment";
            _DataGridViewColumn.DataPropertyName = "Assignment";
            _DataGridViewColumn.Width = 120;
            grid.Columns.Add(_DataGridViewColumn);
            //Domain
            _DataGridViewColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            _DataGridViewColumn.Name = "Domain";
            _DataGridViewColumn.DataPropertyName = "Domain";
            _DataGridViewColumn.Visible = false;
            grid.Columns.Add(_DataGridViewColumn);
            // Traits string
            _DataGridViewColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            _DataGridViewColumn.Name = "TraitsStr";
            _DataGridViewColumn.DataPropertyName = "TraitsStr";
            _DataGridViewColumn.Visible = false;
            grid.Columns.Add(_DataGridViewColumn);
            //Trait count
            _DataGridViewColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            _DataGridViewColumn.Name = "TraitCount";
            _DataGridViewColumn.DataPropertyName = "TraitCount";
            _DataGridViewColumn.Visible = false;
            grid.Columns.Add(_DataGridViewColumn);
            //Leader Id
            _DataGridViewColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            _DataGridViewColumn.Name = "Id";
            _DataGridViewColumn.DataPropertyName = "Id";
            _DataGridViewColumn.Visible = false;
            grid.Columns.Add(_DataGridViewColumn);
        }

        /// <summary>
        ///     Rebuild the filter check boxes.
        /// </summary>
        internal void RebuildFilterPanel()
        {
            // Clears the panel, then adds the trait buttons, the rank buttons and the two status
            // buttons, in that order. Every button gets the size of the first trait icon plus two
            // pixels, so TraitIcons must not be empty. Layout is suspended while the controls
            // change, so the panel is laid out once at the end.
            System.Windows.Forms.FlowLayoutPanel _FlowLayoutPanel = this.pnFilters;
            _FlowLayoutPanel.SuspendLayout();
            // Controls are removed from the end, so the indexes of the remaining controls stay
            // valid.
            while (_FlowLayoutPanel.Controls.Count > 0)
            {
                System.Windows.Forms.Control _Control = _FlowLayoutPanel.Controls[_FlowLayoutPanel.Controls.Count - 1];
                _FlowLayoutPanel.Controls.RemoveAt(_FlowLayoutPanel.Controls.Count - 1);
                // A removed box leaves the tooltip and is disposed with the font it was given.
                this.filterToolTip.SetToolTip(_Control, null);
                _Control.Font.Dispose();
                _Control.Dispose();
            }
            // The lists are cleared with the panel, so they never refer to disposed boxes.
            this.traitFilters.Clear();
            this.rankFilters.Clear();
            System.Drawing.Bitmap _FirstIcon = AssetLoader.TraitIcons[0];
            System.Drawing.Size _Size = new System.Drawing.Size(_FirstIcon.Width + 2, _FirstIcon.Height + 2);
            this.AddTraitFilters(_Size);
            this.AddRankFilters(_Size);
            this.AddStatusFilters(_Size);
            _FlowLayoutPanel.ResumeLayout();
        }

        private void AddStatusFilters(Size size)
        {
            // Both status buttons get an empty Tag; ApplyFilters refers to them through their
            // fields, not through a tag.
            this.cbHasTraits = this.CreateFilterCheckBox(IconFactory.GetTraitIcon(), size, "", "Has at least one trait", null);
            this.pnFilters.Controls.Add(this.cbHasTraits);
            this.cbAssigned = this.CreateFilterCheckBox(IconFactory.GetCommandIcon(), size, "", "In command of an unit", null);
            this.pnFilters.Controls.Add(this.cbAssigned);
        }

        private void AddRankFilters(Size size)
        {
            // Ranks run from 1 to 4. RankIcons is zero-based, so rank n uses icon n - 1.
            for (int _Index = 1; _Index <= 4; _Index++)
            {
                // The tag is the rank number itself, so ApplyFilters can index RankLabels with it.
                System.Windows.Forms.CheckBox _CheckBox = this.CreateFilterCheckBox(AssetLoader.RankIcons[_Index - 1], size, "", "Rank " + _Index, _Index);
                this.pnFilters.Controls.Add(_CheckBox);
                this.rankFilters.Add(_CheckBox);
            }
        }

        private void AddTraitFilters(Size size)
        {
            // The index counts positions in TraitIcons and doubles as the trait id. Only ids
            // listed in AllTraitIds get a button, so gaps in the ids leave no empty buttons.
            int _Index = 0;
            foreach (System.Drawing.Bitmap _Image in AssetLoader.TraitIcons)
            {
                if (Leader.AllTraitIds.Contains(_Index))
                {
                    // The tag is the trait id; ApplyFilters wraps it in semicolons to match
                    // TraitsStr.
                    System.Windows.Forms.CheckBox _CheckBox = this.CreateFilterCheckBox(_Image, size, "", AssetLoader.TraitNames[_Index], _Index);
                    this.pnFilters.Controls.Add(_CheckBox);
                    this.traitFilters.Add(_CheckBox);
                }
                _Index++;
            }
        }

        /// <summary>
        /// Makes a toggle button that shows the image; its text is empty for "include" and "x",
        /// drawn in red bold at the top right, for "exclude". Left click toggles Checked through
        /// CheckedChanged, and right click toggles the "x" through MouseDown. Each box gets its own
        /// Font, which RebuildFilterPanel disposes.
        /// </summary>
        private System.Windows.Forms.CheckBox CreateFilterCheckBox(System.Drawing.Bitmap image, System.Drawing.Size size, string text, string toolTip, object tag)
        {
            System.Windows.Forms.CheckBox _CheckBox = new System.Windows.Forms.CheckBox();
            _CheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            _CheckBox.Tag = tag;
            _CheckBox.Image = image;
            _CheckBox.Size = size;
            _CheckBox.ForeColor = System.Drawing.Color.Red;
            _CheckBox.Font = new System.Drawing.Font("System", 11f, FontStyle.Bold);
            _CheckBox.TextAlign = System.Drawing.ContentAlignment.TopRight;
            _CheckBox.Text = text;
            _CheckBox.Padding = new Padding(-1, -1, 0, 0);
            this.filterToolTip.SetToolTip(_CheckBox, toolTip);
            _CheckBox.CheckedChanged += this.FilterCheckBox_CheckedChanged;
            _CheckBox.MouseDown += this.FilterCheckBox_MouseDown;

            return _CheckBox;
        }

        /// <summary>
        /// Builds a DataView row filter and sets it on leadersBinding. For domain 1, trait 3
        /// checked, rank 2 checked with "x" and rank 4 checked, the result is: Domain = '1' AND
        /// TraitsStr LIKE '%;3;%' AND (NOT Rank = 'label 2' OR Rank = 'label 4'), where the labels
        /// are RankLabels[2] and RankLabels[4]. Unchecked buttons add nothing, and an "x" only
        /// counts on a checked button.
        /// </summary>
        internal void ApplyFilters()
        {
            string _GridSqlFilterString = "";
            // The domain is compared as its int value, written as a quoted string.
            _GridSqlFilterString = "Domain = '" + (int)this.domain + "'";
            if (cbHasTraits.Checked)
            {
                _GridSqlFilterString += cbHasTraits.Text.Equals("x") ? " AND NOT " : " AND ";
                // A leader without traits has TraitsStr equal to a single ";", so this keeps
                // leaders with at least one trait, or with "x" only those without.
                _GridSqlFilterString += "TraitsStr <> ';'";
            }
            else
            {
                // Each checked trait adds an AND term, so a leader must have all checked traits
                // and none of the "x" ones.
                foreach (System.Windows.Forms.CheckBox _CheckBox in traitFilters)
                {
                    if (_CheckBox.Checked)
                    {
                        _GridSqlFilterString += _CheckBox.Text.Equals("x") ? " AND NOT " : " AND ";
                        // Ids are wrapped in semicolons on both sides so id 1 does not match
                        // inside 11 or 21.
                        _GridSqlFilterString += "TraitsStr LIKE '%;" + _CheckBox.Tag + ";%'";
                    }
                }
            }
            // Checked ranks are ORed inside one bracketed group; this flag records whether the
            // bracket has been opened, so only the first rank writes " AND (".
            bool _RankGroupOpen = false;
            foreach (System.Windows.Forms.CheckBox _CheckBox in rankFilters)
            {
                if (_CheckBox.Checked)
                {
                    if (!_RankGroupOpen)
                    {
                        _GridSqlFilterString += " AND (";
                        _GridSqlFilterString += _CheckBox.Text.Equals("x") ? "NOT " : "";
                        // The tag is the rank number 1 to 4, used here as an index into
                        // RankLabels. Single quotes are doubled so the label stays a valid string
                        // literal inside the filter.
                        _GridSqlFilterString += "Rank = '" + AssetLoader.RankLabels[(int)_CheckBox.Tag].Replace("'", "''") + "'";
                        _RankGroupOpen = true;
                    }
                    else
                    {
                        _GridSqlFilterString += _CheckBox.Text.Equals("x") ? " OR NOT " : " OR ";
                        _GridSqlFilterString += "Rank = '" + AssetLoader.RankLabels[(int)_CheckBox.Tag].Replace("'", "''") + "'";
                    }
                }
            }
            // Closes the bracket only if some rank opened it; with no rank checked the string has
            // no rank term.
            if (_RankGroupOpen)
            {
                _GridSqlFilterString += ")";
            }

            if (cbAssigned.Checked)
            {
                // Checked means only leaders with a non-empty Assignment; with "x" only those with
                // an empty one.
                _GridSqlFilterString += " AND " + (cbAssigned.Text.Equals("x") ? "Assignment =''" : "Assignment <>''");
            }

            leadersBinding.Filter = _GridSqlFilterString;
            // Rank and Assignment cells are redrawn so their colours and text match the new view.
            dgLeaders.InvalidateColumn(RankColumn);
            dgLeaders.InvalidateColumn(AssignmentColumn);
        }

        /// <summary>
        /// Shows the selected unit's leader in the top grid only when the unit exists, has an
        /// assigned leader and that leader is active; otherwise the table is emptied and the grid
        /// stays visible only if ShowSelectedPanel is set.
        /// </summary>
        internal void RefreshUnitLeaders()
        {
            if (selectedUnit != null && selectedUnit.AssignedLeader != null && selectedUnit.AssignedLeader.IsActive)
            {
                leaderTables.ShowLeader(selectedUnit.AssignedLeader, selectedTable);
                this.dgSelected.Visible = true;
            }
            else
            {
                selectedTable.Clear();
                this.dgSelected.Visible = showSelectedPanel;
            }
        }

        /// <summary>
        ///     Load the table with persisted column width
        /// </summary>
        private void LoadColumnWidths()
        {
            // Persisted widths are applied by position; a zero entry keeps the width given in
            // AddColumns.
            int _Index = 0;
            foreach (int _Width in InternalSettings.Settings.LeaderTableColumnWidths)
            {
                if (_Width != 0)
                {
                    dgLeaders.Columns[_Index].Width = _Width;
                }
                _Index++;
            }
            this.columnWidthsLoaded = true;
        }

        /// <summary>
        ///     Resize selected table columns when the leaders table columns width changed.
        /// </summary>
        /// <param name="sender">object. Required but unused sender.</param>
        /// <param name="e">DataGridViewColumnEventArgs. The event arguments.</param>
        private void dgLeaders_ColumnWidthChanged(System.Object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
        {
            // dgLeaders gets its columns before dgSelected, so width events fired during
            // InitLeadersTable find no columns in the top grid and are skipped.
            if (this.dgSelected.Columns.Count > 0)
            {
                // Columns share indexes in both grids, so the top row stays aligned with the list.
                this.dgSelected.Columns[e.Column.Index].Width = e.Column.Width;
                if (this.columnWidthsLoaded)
                {
                    // Saving only after loading keeps the settings from being overwritten by
                    // widths set during construction before the stored ones are read.
                    InternalSettings.Settings.LeaderTableColumnWidths[e.Column.Index] = e.Column.Width;
                }
            }
        }

        /// <summary>
        ///     Handle sorting by trait count.
        /// </summary>
        /// <param name="sender">object. Required but unused sender.</param>
        /// <param name="e">DataGridViewCellMouseEventArgs. The event arguments.</param>
        private void dgLeaders_ColumnHeaderMouseClick(System.Object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            // Clicks on other headers use the grid's own sorting of the bound columns.
            if (e.ColumnIndex == TraitsColumn)
            {
                System.Windows.Forms.DataGridViewColumn _DataGridViewColumn = this.dgLeaders.Columns[TraitCountColumn];
                // The first click, or a click after a descending sort, sorts by trait count
                // ascending; otherwise it sorts descending, so repeated clicks alternate.
                if (this.dgLeaders.SortedColumn != _DataGridViewColumn || this.dgLeaders.SortOrder == System.Windows.Forms.SortOrder.Descending)
                {
                    this.leadersBinding.Sort = "TraitCount ASC";
                }
                else
                {
                    this.leadersBinding.Sort = "TraitCount DESC";
                }
                // The Traits header shows the sort arrow, even though the hidden TraitCount column
                // holds the sorted data.
                this.dgLeaders.Columns[TraitsColumn].HeaderCell.SortGlyphDirection = this.dgLeaders.SortOrder;
            }
        }

        /// <summary>
        /// The filter is rebuilt on every check change, and the top grid is refreshed with it.
        /// </summary>
        private void FilterCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            this.ApplyFilters();
            this.RefreshUnitLeaders();
        }

        /// <summary>
        ///     Right-click to toggle deselection of a checkbox
        /// </summary>
        /// <param name="sender">object. The checkbox.</param>
        /// <param name="e">MouseEventArgs. The mouse event arguments.</param>
        private void FilterCheckBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Right click only flips the "x" on the text; Checked stays as it was, so the "x"
            // affects the filter only while the box is checked.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                var _CheckBox = sender as System.Windows.Forms.CheckBox;
                _CheckBox.Text = (_CheckBox.Text.Equals("x") ? "" : "x");
                this.ApplyFilters();
                this.RefreshUnitLeaders();
            }
        }

        protected void OnSelectionChanged(LeaderActionArgs e)
        {
            // With no subscriber, the action is dropped.
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Collects the Id cell of every selected row; the cell value is cast to string, so the Id
        /// column must hold strings.
        /// </summary>
        private void RaiseAction(LayerKind kind)
        {
            System.Collections.Generic.List<string> _LeaderIdStringList = new System.Collections.Generic.List<string>();
            foreach (System.Windows.Forms.DataGridViewRow _DataGridViewRow in this.dgLeaders.SelectedRows)
            {
                _LeaderIdStringList.Add((string)_DataGridViewRow.Cells[IdColumn].Value);
            }
            this.OnSelectionChanged(new LeaderActionArgs(kind, _LeaderIdStringList));
        }

        /// <summary>
        /// Used for clicks on one cell, where only the clicked row counts, whatever else is
        /// selected.
        /// </summary>
        private void RaiseAction(LayerKind kind, System.Collections.Generic.List<string> leaderIds)
        {
            this.OnSelectionChanged(new LeaderActionArgs(kind, leaderIds));
        }

        /// <summary>
        /// Buttons and grid clicks share these action kinds: Assign assigns, Remove removes,
        /// Promote promotes, Demote demotes, and GoToUnit goes to the leader's unit.
        /// </summary>
        private void BtnAssign_Click(object sender, System.EventArgs e)
        {
            this.RaiseAction(LayerKind.Assign);
        }

        private void BtnRemove_Click(object sender, System.EventArgs e)
        {
            this.RaiseAction(LayerKind.Remove);
        }

        private void BtnPromote_Click(object sender, System.EventArgs e)
        {
            this.RaiseAction(LayerKind.Promote);
        }

        private void BtnDemote_Click(object sender, System.EventArgs e)
        {
            this.RaiseAction(LayerKind.Demote);
        }

        private void dgLeaders_CellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Header rows (index -1) are skipped, and so are Assignment cells, because single
            // clicks there already go to the unit or change the assignment.
            if (e.RowIndex != -1 && e.ColumnIndex != AssignmentColumn)
            {
                this.RaiseAction(LayerKind.Assign);
            }
        }

        /// <summary>
        ///     Event handler for format the line depending on the Assignment column.
        /// </summary>
        /// <param name="sender">object. The DataGridView itself (sender).</param>
        /// <param name="e">DataGridViewCellFormattingEventArgs. The event arguments.</param>
        private void dgLeaders_CellFormatting(System.Object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
        {
            // Only Rank cells get a colour. A Rank value whose text length equals the selected
            // unit's required rank is painted light green; other Rank cells keep the style they
            // come with. With no unit, Rank cells get the grid's default background.
            System.Windows.Forms.DataGridViewColumn _DataGridViewColumn = this.dgLeaders.Columns[e.ColumnIndex];
            if (_DataGridViewColumn.Name.Equals("Rank"))
            {
                if (selectedUnit != null)
                {
                    int _RequiredRank = selectedUnit.GetRequiredRank();
                    // The cell value is cast to string, so Rank must hold text; a null value would
                    // throw here.
                    if (((string)e.Value).Length == _RequiredRank)
                    {
                        e.CellStyle.BackColor = System.Drawing.Color.LightGreen;
                    }
                }
                else
                {
                    e.CellStyle.BackColor = this.dgLeaders.DefaultCellStyle.BackColor;
                }
            }
        }

        /// <summary>
        ///     Event handler for click (left or right), run once the grid's click is done (the
        ///     designer posts it): the action can take the row out of the list, and Mono's grid
        ///     reads the clicked row after raising the event.
        /// </summary>
        /// <param name="sender">object. The DataGridView itself (sender).</param>
        /// <param name="e">DataGridViewCellMouseEventArgs. The event arguments.</param>
        private void dgLeaders_CellMouseClick(System.Object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            // Clicks on the Assignment cell: right click on an assigned leader removes it, right
            // click on an unassigned leader assigns it to the selected unit, and any other button
            // goes to the leader's unit. Holding Ctrl with a right click applies the action to all
            // selected rows instead of the clicked one. A right click on the Rank cell demotes in
            // the left half and promotes in the right half.
            if (e.RowIndex != -1)
            {
                System.Collections.Generic.List<string> _LeaderIdStringList = new System.Collections.Generic.List<string>();
                // Holds only the clicked row's id, for the actions without Ctrl.
                _LeaderIdStringList.Add((string)this.dgLeaders.Rows[e.RowIndex].Cells[IdColumn].Value);
                if (e.ColumnIndex == AssignmentColumn)
                {
                    if (e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        if (((string)this.dgLeaders.Rows[e.RowIndex].Cells[AssignmentColumn].Value).Length > 0)
                        {
                            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                            {
                                this.RaiseAction(LayerKind.Remove);
                            }
                            else
                            {
                                this.RaiseAction(LayerKind.Remove, _LeaderIdStringList);
                            }
                        }
                        else if (selectedUnit != null)
                        {
                            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                            {
                                this.RaiseAction(LayerKind.Assign);
                            }
                            else
                            {
                                this.RaiseAction(LayerKind.Assign, _LeaderIdStringList);
                            }
                        }
                    }
                    else
                    {
                        this.RaiseAction(LayerKind.GoToUnit, _LeaderIdStringList);
                    }
                }
                else if (e.ColumnIndex == RankColumn && e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    // e.X is relative to the cell: with a 60-pixel column, X from 0 to 29 demotes
                    // and 30 or more promotes, the same split the tooltip in CellMouseMove
                    // describes.
                    if (e.X < dgLeaders.Columns[e.ColumnIndex].Width / 2)
                    {
                        RaiseAction(LayerKind.Demote, _LeaderIdStringList);
                    }
                    else
                    {
                        RaiseAction(LayerKind.Promote, _LeaderIdStringList);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the one row of a changed leader in place, without refilling the table. Leaders
        /// that are inactive, expeditionary or transplanted are skipped.
        /// </summary>
        internal void OnLeaderChanged(Leader leader)
        {
            if (leader.IsActive && !leader.IsExpeditionary && !leader.IsTransplanted)
            {
                // Rows.Find searches by the table's primary key, so GetIdentifier must give the
                // value stored in that key.
                System.Data.DataRow _DataRow = this.leadersTable.Rows.Find(leader.GetIdentifier());
                this.leaderTables.UpdateRow(leader, _DataRow);
                // The top grid is refreshed only when the changed leader commands the selected
                // unit.
                if (this.selectedUnit != null && this.selectedUnit.AssignedLeader != null && this.selectedUnit == leader.AssignedUnit)
                {
                    this.RefreshUnitLeaders();
                }
            }
        }

        /// <summary>
        /// Makes the leader's unit the selected unit if it has one, then scrolls the list to the
        /// leader and selects only that row. Nothing is selected when the leader is filtered out of
        /// the view.
        /// </summary>
        internal void OnLeaderSelected(Leader leader)
        {
            if (leader.IsActive && !leader.IsTransplanted && !leader.IsExpeditionary)
            {
                if (leader.AssignedUnit != null)
                {
                    this.SelectedUnit = leader.AssignedUnit;
                }
                // The index is taken from the binding, that is the filtered and sorted view, which
                // is also the grid's row order; -1 means the leader is not in the view.
                int rowIndex = this.leadersBinding.Find("Id", leader.GetIdentifier());
                if (rowIndex != -1)
                {
                    System.Windows.Forms.DataGridViewRow _DataGridViewRow = this.dgLeaders.Rows[rowIndex];
                    // Scrolls to the Name cell, a column that is always visible, while the
                    // portrait column may be hidden.
                    this.dgLeaders.FirstDisplayedCell = _DataGridViewRow.Cells[NameColumn];
                    this.dgLeaders.ClearSelection();
                    _DataGridViewRow.Selected = true;
                }
            }
        }

        /// <summary>
        ///     Mouse over cell
        /// </summary>
        /// <param name="sender">object. The DataGridView itself (sender).</param>
        /// <param name="e">DataGridViewCellMouseEventArgs. The event arguments.</param>
        private void dgLeaders_CellMouseMove(System.Object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            // The tooltip text depends on the column. Cells outside Assignment start with the
            // double-click hint when a unit is set. Assignment cells replace it with the go-to or
            // recall hint, or the assign hint. Rank appends demote or promote by the half of the
            // cell, and Traits appends one trait name per line.
            if (e.RowIndex != -1)
            {
                System.String _LeaderName = this.dgLeaders.Rows[e.RowIndex].Cells[NameColumn].Value.ToString();
                System.String _ToolTipText;
                if (selectedUnit != null && e.ColumnIndex != AssignmentColumn)
                {
                    _ToolTipText = "Double-click to assign " + _LeaderName + " to " + selectedUnit.Name;
                }
                else
                {
                    _ToolTipText = "";
                }
                if (e.ColumnIndex == AssignmentColumn)
                {
                    string _Assignment = this.dgLeaders.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                    if (_Assignment.Length > 0)
                    {
                        _ToolTipText = "Left-click to go to " + _Assignment + ", right-click to recall " + _LeaderName;
                        if (dgLeaders.SelectedRows.Count > 1)
                        {
                            _ToolTipText += "\nCTRL + Right-click to remove all selected leaders";
                        }
                    }
                    else if (selectedUnit != null)
                    {
                        _ToolTipText = "Right-click to assign " + _LeaderName + " to " + selectedUnit.Name;

                        if (dgLeaders.SelectedRows.Count > 1)
                        {
                            _ToolTipText += "\nCTRL + Right-click to batch assign selected leaders";
                        }
                    }
                }
                else if (e.ColumnIndex == RankColumn)
                {
                    if (e.X < dgLeaders.Columns[e.ColumnIndex].Width / 2)
                    {
                        _ToolTipText += (_ToolTipText.Length > 0 ? "\n" : "") + "Right-click to demote " + _LeaderName;
                    }
                    else
                    {
                        _ToolTipText += (_ToolTipText.Length > 0 ? "\n" : "") + "Right-click to promote " + _LeaderName;
                    }
                }
                else if (e.ColumnIndex == TraitsColumn)
                {
                    // TraitsStr is split on ';' and empty pieces are skipped; ";3;7;" gives the
                    // names of traits 3 and 7.
                    string[] _TraitIdStringList = dgLeaders.Rows[e.RowIndex].Cells[TraitsStrColumn].Value.ToString().Split(';');
                    bool _FirstTrait = true;
                    foreach (string _TraitIdString in _TraitIdStringList)
                    {
                        if (_TraitIdString.Length > 0)
                        {
                            // Before the first trait name an extra newline is added, so the names
                            // sit after a blank line; with "hint" already present, ";3;7;" gives
                            // "hint", a blank line, then the names of traits 3 and 7 on their own
                            // lines.
                            if (_FirstTrait && _ToolTipText.Length > 0)
                            {
                                _ToolTipText += "\n";
                            }
                            _FirstTrait = false;
                            _ToolTipText += (_ToolTipText.Length > 0 ? "\n" : "") + AssetLoader.TraitNames[int.Parse(_TraitIdString, System.Globalization.CultureInfo.InvariantCulture)];
                        }
                    }
                }
                // The tooltip is set only when its text changes, so it is not set again on every
                // mouse move within the same cell.
                if (!_ToolTipText.Equals(toolTip1.GetToolTip(dgLeaders)))
                {
                    toolTip1.SetToolTip(dgLeaders, _ToolTipText);
                }
            }
        }

        /// <summary>
        ///     Event handler to go to the selected leader.
        /// </summary>
        /// <param name="sender">object. Required but unused sender.</param>
        /// <param name="e">DataGridViewCellEventArgs. The event arguments.</param>
        private void dgSelected_CellClick(System.Object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Clicks count only while a unit is set; in the top grid, the Assignment cell goes to
            // the unit and any other cell selects the leader in the list.
            if (selectedUnit != null)
            {
                if (e.ColumnIndex == AssignmentColumn)
                {
                    // The row is the selected unit's leader, whichever rows the list has selected.
                    RaiseAction(LayerKind.GoToUnit, new System.Collections.Generic.List<string> { selectedUnit.AssignedLeader.GetIdentifier() });
                }
                else
                {
                    // Scrolls the list to the leader and selects it; the SelectedUnit setter does
                    // nothing because the leader's unit is already selected.
                    this.OnLeaderSelected(selectedUnit.AssignedLeader);
                }
            }
        }

        /// <summary>
        ///     Event handler for cell tooltip.
        /// </summary>
        /// <param name="sender">object. The DataGridView itself (sender).</param>
        /// <param name="e">DataGridViewCellToolTipTextNeededEventArgs. The event arguments.</param>
        private void dgSelected_CellToolTipTextNeeded(System.Object sender, System.Windows.Forms.DataGridViewCellToolTipTextNeededEventArgs e)
        {
            // The top grid has one row at most, so the tooltip reads row 0: the Assignment text
            // for that column, the leader's name for any other.
            if (selectedUnit != null)
            {
                if (e.ColumnIndex == AssignmentColumn)
                {
                    string _SelectedLeaderName = this.dgSelected.Rows[0].Cells[AssignmentColumn].Value.ToString();
                    e.ToolTipText = "Left-click to go to " + _SelectedLeaderName;
                }
                else
                {
                    string _SelectedLeaderName = this.dgSelected.Rows[0].Cells[NameColumn].Value.ToString();
                    e.ToolTipText = "Left-click to go to " + _SelectedLeaderName;
                }
            }
            else
            {
                e.ToolTipText = "";
            }
        }

        /// <summary>
        ///     Binding complete. Restore the column visibility.
        /// </summary>
        /// <param name="sender">object. The DataGridView itself (sender).</param>
        /// <param name="e">DataGridViewBindingCompleteEventArgs. The event arguments.</param>
        private void dgLeaders_DataBindingComplete(System.Object sender, System.Windows.Forms.DataGridViewBindingCompleteEventArgs e)
        {
            // Column visibility is set again from the fields after each binding pass, so the
            // choices made through ShowPortraitColumn and ShowMaxColumn stay in place.
            this.dgLeaders.Columns[PortraitColumn].Visible = showPortraitColumn;
            this.dgLeaders.Columns[MaxColumn].Visible = showMaxColumn;
        }

        #endregion
    }
}
