/*
 * Runs a modal dialog that shows the filters of the current filter set in a grid, lets the user
 * pick one, save a new filter over or beside an existing one, or manage the whole set. The grid is
 * bound through a BindingSource to the table of a FilterGrid, so BindFilterSet must be called
 * before the first ShowEditor, which refreshes that FilterGrid and sets up the generated columns.
 * ShowEditor stores the mode, filter and country, shows the toolbar buttons for that mode, applies
 * the view filter and shows the dialog. The toolbar, the check boxes and the grid events then
 * change the set through FilterGrid and FilterManager, and they close the dialog by setting
 * DialogResult. The binding source's row filter combines one formation check box with the
 * hide-invalid option.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Aldetix.Hoi3.Art.Filters2;
using System.IO;
using Aldetix.Hoi3.Art;
using System.Globalization;
using App;
using App.Units;
using App.Events;

namespace FilterEditor
{
    public class FilterForm : Form
    {
        
        /// <summary>
        /// The three uses of the dialog: ShowEditor shows toolbar buttons by it, UpdateTitle picks
        /// the caption from it, and a double-click chooses its action from it.
        /// </summary>
        internal enum FilterDialogMode
        {
            Select,
            Save,
            Manage
        }
        /// <summary>
        /// Indices of the columns the grid generates from the bound table, in table order. The
        /// Expression, Validity and Filter cells are read by these indices, so a change to the
        /// table's column order must be made here as well.
        /// </summary>
        private const int ColPriority = 0;
        private const int ColName = 1;
        private const int ColId = 2;
        private const int ColExpression = 3;
        private const int ColTemplates = 4;
        private const int ColFormations = 5;
        private const int ColValidity = 6;
        private const int ColFilter = 7;
        /// <summary>
        /// Country passed to ShowEditor. It is handed to the edit dialog and used for the template
        /// search, and it may be null.
        /// </summary>
        private Country country;
        /// <summary>
        /// Filter being saved in Save mode. ShowEditor refuses Save without one, and it is renamed,
        /// reidentified or placed by the save buttons.
        /// </summary>
        private Filter newFilter;
        private FilterDialogMode mode;
        private BindingSource bindingSource;
        private EditFilterForm editFilterForm;
        private FilterGrid filterGrid;
        private IContainer components;
        private DataGridView dgvFilters;
        private FlowLayoutPanel flowLayoutPanel1;
        private ToolStrip tsFilter;
        private ToolStripButton btnTop;
        private ToolStripButton btnUp5;
        private ToolStripButton btnUp;
        private ToolStripButton btnDown;
        private ToolStripButton btnDown5;
        private ToolStripButton btnBottom;
        private ToolStripButton btnAdd;
        private ToolStripButton btnCopy;
        private ToolStripButton btnEdit;
        private ToolStripButton btnRemove;
        private ToolStripButton btnChangeFilterSet;
        private ToolStripButton btnSelect;
        private ToolStripButton btnCancel;
        private ToolStripButton btnSaveAsNew;
        private ToolStripButton btnOverwriteSelected;
        private ToolStripButton btnClose;
        private ToolStripSeparator tsSep1;
        private ToolStripSeparator tsSep2;
        private ToolStripSeparator tsSep3;
        private CheckBox btnShip;
        private CheckBox btnWing;
        private CheckBox btnReg;
        private CheckBox btnSea;
        private CheckBox btnAir;
        private CheckBox btnLand;
        private Panel panel1;
        private Label label1;
        private CheckBox cbHideInvalid;
        private CheckBox chShowOnlyApplicableTemplates;
        private ToolStripButton btnInsert;
        /// <summary>
        /// Cleared while viewCheckBox_CheckedChanged unchecks the other boxes, so the events those
        /// changes raise do nothing.
        /// </summary>
        private bool handleCheckedChanged = true;
        /// <summary>
        /// Only the first ShowEditor refreshes filterGrid. Later showings keep its rows, and a
        /// filter set change refreshes it directly.
        /// </summary>
        private bool needsRefresh = true;

        internal FilterForm()
        {
            InitializeComponent();
            
            bindingSource = new BindingSource();

            dgvFilters.DefaultCellStyle.BackColor = ColorSettings.Settings.BackColor;
            dgvFilters.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            
            // One edit dialog is created here and reused for every edit.
            editFilterForm = new EditFilterForm();
            this.Size = new Size(1000, 700);
            
            // Change set is the first visible item in Manage mode, so this left margin pushes the
            // whole manage group to the right edge. The margin is the strip's client width minus
            // the widths of all manage items minus 16. Widths are read once here, so a later
            // resize does not move the group.
            btnChangeFilterSet.Margin = new Padding(tsFilter.ClientSize.Width - (btnTop.Width + btnUp5.Width + btnUp.Width + btnDown.Width + btnDown5.Width + btnBottom.Width + btnAdd.Width + btnInsert.Width + btnCopy.Width + btnEdit.Width + btnRemove.Width + btnChangeFilterSet.Width + tsSep1.Width + tsSep2.Width + btnClose.Width + 16), btnChangeFilterSet.Padding.Top, btnChangeFilterSet.Padding.Right, btnChangeFilterSet.Padding.Bottom);
            // The same margin rule for the Select group of Select and Cancel. For example, a 1030
            // px strip with buttons of 74 and 79 px gives 1030 - (74 + 79 + 16) = 861.
            btnSelect.Margin = new Padding(tsFilter.ClientSize.Width - (btnSelect.Width + btnCancel.Width + 16), btnSelect.Padding.Top, btnSelect.Padding.Right, btnSelect.Padding.Bottom);
            // The same margin rule for the Save group of Save as new, Overwrite and Cancel.
            btnSaveAsNew.Margin = new Padding(tsFilter.ClientSize.Width - (btnSaveAsNew.Width + btnOverwriteSelected.Width + btnCancel.Width + 16), btnSaveAsNew.Padding.Top, btnSaveAsNew.Padding.Right, btnSaveAsNew.Padding.Bottom);
        }

        /// <summary>
        /// Filter object of the current row, read from the hidden Filter column, or null with no
        /// current row.
        /// </summary>
        internal Filter SelectedFilter
        {
            get
            {
                if (dgvFilters.CurrentRow == null)
                {
                    return null;
                }
                return (Filter)dgvFilters.Rows[dgvFilters.CurrentRow.Index].Cells[ColFilter].Value;
            }
            // Finds the row holding this exact object by reference and makes it current through
            // its first cell. The first cell is in Priority, a shown column; a hidden column
            // cannot take the current cell. If no row holds the filter, for example because the
            // row filter hides it, the current row stays as it was.
            set
            {
                foreach (DataGridViewRow i in dgvFilters.Rows)
                {
                    if (i.Cells[ColFilter].Value == (object)value)
                    {
                        dgvFilters.CurrentCell = i.Cells[0];
                    }
                }
            }
        }

        /// <summary>
        /// Must be called before the first ShowEditor, since that call refreshes filterGrid and
        /// sets up columns by name on the bound grid.
        /// </summary>
        internal void BindFilterSet(FilterGrid grid)
        {
            filterGrid = grid;
            bindingSource.DataSource = filterGrid.Table;
            // Under Mono a grid generates no columns when its binding source gets its list later,
            // and generates them anew when its handle is created, dropping the set-up below: so
            // the handle comes first and the grid is bound only now.
            IntPtr gridHandle = dgvFilters.Handle;
            dgvFilters.DataSource = bindingSource;
            this.SetupColumns();
        }

        /// <summary>
        /// Expects the bound table to have columns named Formations, Validity, Filter, Priority,
        /// Name, ID, Expression and Templates. It runs on every ShowEditor, so column widths the
        /// user changed are reset each time the dialog opens.
        /// </summary>
        private void SetupColumns()
        {

            DataGridViewColumn i;
            
            // These columns stay in the table for filtering and lookup but are not shown. They are
            // hidden first, as Mono sizes the Fill column when it is set, not again when others hide.
            dgvFilters.Columns["Formations"].Visible = false;
            dgvFilters.Columns["Validity"].Visible = false;
            dgvFilters.Columns["Filter"].Visible = false;

            i = dgvFilters.Columns["Priority"];
            i.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            
            i = dgvFilters.Columns["Name"];
            i.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

            i = dgvFilters.Columns["ID"];
            i.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

            i = dgvFilters.Columns["Expression"];
            i.DefaultCellStyle.Font = new Font(FontFamily.GenericMonospace, dgvFilters.Font.Size);
            i.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            i.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            // A fixed width, one third of the grid's client width, for example 333 px of 1000. The
            // CellFormatting handler works out its break points from this width, and Templates
            // fills what is left.
            i.Width = dgvFilters.ClientSize.Width / 3;

            i = dgvFilters.Columns["Templates"];
            i.DefaultCellStyle.Font = new Font(FontFamily.GenericMonospace, dgvFilters.Font.Size);
            i.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            i.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        /// <summary>
        /// Returns the result of ShowDialog. The Select, Done and both save actions close it with
        /// OK and Cancel closes it with Cancel. The fields are set first because the handlers and
        /// UpdateTitle read them while the dialog is open.
        /// </summary>
        internal DialogResult ShowEditor(IWin32Window owner, FilterForm.FilterDialogMode dialogMode, Filter filter, Country selectedCountry)
        {
            mode = dialogMode;
            newFilter = filter;
            country = selectedCountry;
            bool manage = (dialogMode == FilterForm.FilterDialogMode.Manage);
            bool select = (dialogMode == FilterForm.FilterDialogMode.Select);
            bool save = (dialogMode == FilterForm.FilterDialogMode.Save);
            // Save mode has nothing to save without a filter, so it fails before anything is
            // shown.
            if (save && filter == null)
            {
                throw new InvalidOperationException("FilterFromMode.Save called but newFilter==null");
            }
            // Editing, moving, Change set and Done belong to Manage only.
            btnAdd.Visible = btnInsert.Visible = btnCopy.Visible = btnEdit.Visible = btnRemove.Visible = btnTop.Visible = btnUp5.Visible = btnUp.Visible = btnDown.Visible = btnDown5.Visible = btnBottom.Visible = btnClose.Visible = btnChangeFilterSet.Visible = tsSep1.Visible = tsSep2.Visible = tsSep3.Visible = manage;
            btnSelect.Visible = select;
            // Manage has no Cancel and closes only through Done, with OK.
            btnCancel.Visible = select || save;
            btnOverwriteSelected.Visible = save;
            btnSaveAsNew.Visible = save;

            dgvFilters.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Under Mono a closed dialog drops the grid's handle, and the new one generates the
            // columns anew (see BindFilterSet): so the handle comes first, then the set-up again.
            IntPtr gridHandle = dgvFilters.Handle;
            this.SetupColumns();

            if (needsRefresh)
            {
                filterGrid.Refresh();
                needsRefresh = false;
            }
            UpdateButtonStates();
            UpdateTitle();
            // The check boxes keep their state between showings, so the row filter is applied
            // again from them.
            ApplyViewFilter();
            return ShowDialog(owner);
        }

        
        /// <summary>
        /// Modify actions follow FilterManager.AllowModify. Insert and the move buttons also need
        /// the grid unsorted or sorted by Priority, because they act on displayed row positions,
        /// which follow priority only then.
        /// </summary>
        private void UpdateButtonStates()
        {
            btnAdd.Enabled = btnCopy.Enabled = btnEdit.Enabled = btnRemove.Enabled = btnOverwriteSelected.Enabled = btnSaveAsNew.Enabled = FilterManager.AllowModify;
            btnInsert.Enabled = btnAdd.Enabled && (dgvFilters.SortedColumn == null || dgvFilters.SortedColumn.Name == "Priority");
            btnUp.Enabled = btnUp5.Enabled = btnTop.Enabled = btnDown.Enabled = btnDown5.Enabled = btnBottom.Enabled = btnInsert.Enabled;
        }

        /// <summary>
        /// The new filter takes the selected filter's name and id and is handed to
        /// filterGrid.ReplaceFilter in its place. The dialog then closes with OK. With no current
        /// row nothing happens and the dialog stays open.
        /// </summary>
        private void OverwriteSelected()
        {
            if (this.SelectedFilter != null)
            {
                Filter i = this.SelectedFilter;
                newFilter.Name = i.Name;
                newFilter.FilterId = i.FilterId;
                filterGrid.ReplaceFilter(i, newFilter);
                DialogResult = DialogResult.OK;
            }
        }


        private void EditSelected()
        {
            // Like the other row buttons, does nothing when no row is current.
            if (this.SelectedFilter != null && editFilterForm.EditFilter(this.SelectedFilter, country, Owner) == DialogResult.OK)
            {
                // Runs only when the edit dialog returns OK; a cancelled edit calls nothing on the
                // grid.
                filterGrid.ApplyRevision();
            }
        }

        /// <summary>
        /// Places the filter before the current row and makes it current. With no current row the
        /// filter is not added.
        /// </summary>
        private void InsertFilter(Filter filter)
        {
            if (this.SelectedFilter != null)
            {
                filterGrid.InsertFilterBefore(this.SelectedFilter, filter);
                this.SelectedFilter = filter;
            }
        }

        /// <summary>
        /// Appends to the set and selects the new filter. If the row filter hides it, the selection
        /// stays where it was.
        /// </summary>
        private void AddFilter(Filter filter)
        {
            filterGrid.AddFilter(filter);
            this.SelectedFilter = filter;
        }


        /// <summary>
        /// Manage mode shows the set's file name, so this runs again after the set changes.
        /// </summary>
        private void UpdateTitle()
        {
            if (mode == FilterForm.FilterDialogMode.Manage)
            {
                Text = "Filter management - " + FilterManager.FileName;
            }
            else if (mode == FilterForm.FilterDialogMode.Save)
            {
                Text = "Save filter";
            }
            else
            {
                Text = "Select filter";
            }
        }

        /// <summary>
        /// Repeats the name prompt until the user cancels, gives a name with no matching file, or
        /// agrees to overwrite one; answering No asks again. A name becomes a file name in the
        /// fs_*.xml pattern that btnChangeFilterSet_Click lists, for example "Panzer" gives
        /// "fs_Panzer.xml". Cancel returns an empty string.
        /// </summary>
        private string AskFilterSetFileName(string folder)
        {
            NameInputDialog nameEntryForm = new NameInputDialog();
            string text = "";
            string str = "";
            bool flag = false;
            nameEntryForm.Initialize("Create new filter set", "Please enter a name", "New", true);
            while (!flag)
            {
                nameEntryForm.ShowDialog(this);
                text = nameEntryForm.GetInput();
                str = "fs_" + text + ".xml";
                if (nameEntryForm.DialogResult == DialogResult.Cancel)
                {
                    flag = true;
                    continue;
                }
                if (File.Exists(Path.Combine(folder, str)))
                {
                    if (MessageBox.Show(this, "A filter set with the name " + text + " already exists\nDo you want to overwrite this filter set?", "Filter set exists", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        flag = true;
                    }
                }
                else
                {
                    flag = true;
                }
            }
            nameEntryForm.Dispose();
            if (nameEntryForm.DialogResult != DialogResult.OK)
            {
                return "";
            }
            return str;
        }

        /// <summary>
        /// Builds a DataView row filter over the Formations and Validity columns. Only the first
        /// checked box in this order counts, and viewCheckBox_CheckedChanged keeps at most one
        /// checked. Rows with an empty Formations value pass every formation choice. LIKE '%n%'
        /// matches the digit anywhere in the text.
        /// </summary>
        private void ApplyViewFilter()
        {
            string filterString = "";
            if (btnLand.Checked)
            {
                filterString =  "Formations = '' OR " +
                                        "Formations LIKE '%1%' OR " +
                                        "Formations LIKE '%2%' OR " +
                                        "Formations LIKE '%3%' OR " +
                                        "Formations LIKE '%4%' OR " +
                                        "Formations LIKE '%5%'";
            }
            else if (btnAir.Checked)
            {
                filterString = "Formations = '' OR " +
                    "Formations LIKE '%7%'";
            }
            else if (btnSea.Checked)
            {
                filterString = "Formations = '' OR " +
                                        "Formations LIKE '%9%'";
            }
            else if (btnReg.Checked )
            {
                filterString = "Formations = '' OR " +
                    "Formations LIKE '%0%'";
            }
            else if (btnWing.Checked)
            {
                filterString = "Formations = '' OR " +
                    "Formations LIKE '%6%'";
            }
            else if (btnShip.Checked)
            {
                filterString = "Formations = '' OR " +
                    "Formations LIKE '%8%'";
            }
            else
            {
                filterString = "";
            }

            if (cbHideInvalid.Checked)
            {
                // Parentheses keep the OR group whole before the AND, giving "(Formations = '' OR
                // Formations LIKE '%7%') AND Validity = " followed by the number of
                // FilterValidity.Ok.
                filterString = filterString.Length == 0 ? "Validity = " + (int)FilterValidity.Ok : "(" + filterString + ") AND Validity = " + (int)FilterValidity.Ok;
            }

            // An empty string removes the row filter, and every row shows.
            bindingSource.Filter = filterString;
        }

        /// <summary>
        /// Each move button's Tag holds a row offset: -1 and 1, -5 and 5, and ±10000, which clamps
        /// to the first or last row. For example, Up 5 from row 3 gives -2, which is clamped to 0.
        /// Positions count only the rows the row filter shows. The current filter and the filter at
        /// the target row go to filterGrid.SwapFilters, and the current filter is then selected
        /// again by reference so the cursor follows it. A clamped target equal to the current row
        /// passes the same filter twice.
        /// </summary>
        private void MoveButton_Click(object sender, EventArgs e)
        {
            if (dgvFilters.CurrentRow != null)
            {
                // The invariant culture parses the "-5" style tags the same way under any locale.
                int num = int.Parse((string)(sender as ToolStripButton).Tag, CultureInfo.InvariantCulture);
                int num1 = dgvFilters.CurrentRow.Index + num;
                if (num1 < 0)
                {
                    num1 = 0;
                }
                else if (num1 >= dgvFilters.Rows.Count)
                {
                    num1 = dgvFilters.Rows.Count - 1;
                }

                Filter filter = this.SelectedFilter;
                Filter filter1 = (Filter)dgvFilters.Rows[num1].Cells["Filter"].Value;
                filterGrid.SwapFilters(filter, filter1);
                this.SelectedFilter = filter;
            }
        }

        /// <summary>
        /// Long expressions may have no spaces, so word wrap would have nowhere to break them. A
        /// space is inserted after every run of characters that fits the column width. Example: a
        /// 300 px column with 7 px characters gives 42, so spaces go in at 42, 85, 128 and on. The
        /// step is num2 + 1 because each inserted space shifts the later positions by one. A column
        /// narrower than one character gets no spaces. Only the display value changes; the bound
        /// data does not. The column's header cell (row -1) is left as it is.
        /// </summary>
        private void dgvFilters_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == ColExpression && e.RowIndex != -1)
            {
                DataGridViewColumn item = dgvFilters.Columns[e.ColumnIndex];
                string str = (string)e.Value;

                // The column font is monospace, so the width of "x" stands for every character.
                int width = TextRenderer.MeasureText("x", e.CellStyle.Font, new Size(50, 50), TextFormatFlags.NoPadding).Width;
                int num2 = item.Width / width;
                StringBuilder builder = new StringBuilder(str);
                int num3 = num2;
                for (int i = num2; num2 > 0 && num3 < str.Length; i = i + num2 + 1)
                {
                    builder.Insert(i, " ");
                    num3 = num3 + num2;
                }
                e.Value = builder.ToString();

                // Validity is read from the same row by index. A row with an invalid expression
                // shows its expression in red.
                FilterValidity filterValidity = (FilterValidity)dgvFilters.Rows[e.RowIndex].Cells[ColValidity].Value;
                if (filterValidity == FilterValidity.InvalidExpression)
                {
                    e.CellStyle.ForeColor = Color.Red;
                }
            }
        }

        /// <summary>
        /// Opens a name prompt filled with the filter's current name. On OK the filter takes the
        /// new name, is placed in the set and the dialog closes with OK. Cancel leaves the dialog
        /// open and the set unchanged. The filter's id is not changed here.
        /// </summary>
        private void btnSaveAsNew_Click(object sender, EventArgs e)
        {
            using (NameInputDialog textInputForm = new NameInputDialog())
            {
                textInputForm.Initialize("Save as new", "Please enter a name", newFilter.Name, false);
                if (textInputForm.ShowDialog(this) == DialogResult.OK)
                {
                    newFilter.Name = textInputForm.GetInput();
                    // With no row selected (an empty set, or all rows hidden) it goes at the end.
                    if (this.SelectedFilter != null)
                    {
                        this.InsertFilter(newFilter);
                    }
                    else
                    {
                        this.AddFilter(newFilter);
                    }
                    DialogResult = DialogResult.OK;
                }
            }
        }

        private void btnOverwriteSelected_Click(object sender, EventArgs e)
        {
            this.OverwriteSelected();
        }

        /// <summary>
        /// Creates "New Filter" with an id from FilterManager, then asks for a formation. The
        /// chosen index picks the short name from FormationShortNames, so that list must line up
        /// with FormationLongNames. No choice (-1) leaves the expression empty. The filter goes
        /// before the current row.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            Filter filter = new Filter();
            filter.Name = "New Filter";
            filter.FilterId = FilterManager.getUniqueFilterId(filter);
            DeployDialog selectUnitTypeForm = new DeployDialog();
            selectUnitTypeForm.Initialize("Formations", AssetLoader.FormationLongNames, "None");
            selectUnitTypeForm.ShowDialog();
            filter.BoolExpression = (selectUnitTypeForm.GetSelectedIndex() != -1) ? "form(" + AssetLoader.FormationShortNames[selectUnitTypeForm.GetSelectedIndex()] + ")" : "";
            selectUnitTypeForm.Dispose();
            this.InsertFilter(filter);
        }

        /// <summary>
        /// The same as Insert, except the new filter is appended at the end and needs no current
        /// row.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {

            Filter filter = new Filter();
            filter.Name = "New Filter";
            filter.FilterId = FilterManager.getUniqueFilterId(filter);

            DeployDialog selectUnitTypeForm = new DeployDialog();
            selectUnitTypeForm.Initialize("Formations", AssetLoader.FormationLongNames, "None");
            selectUnitTypeForm.ShowDialog();
            filter.BoolExpression = (selectUnitTypeForm.GetSelectedIndex() != -1) ? "form(" + AssetLoader.FormationShortNames[selectUnitTypeForm.GetSelectedIndex()] + ")" : "";
            selectUnitTypeForm.Dispose();
            this.AddFilter(filter);
        }

        /// <summary>
        /// Does nothing with no current row.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (this.SelectedFilter != null)
            {
                filterGrid.RemoveFilter(this.SelectedFilter);
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            this.EditSelected();
        }

        /// <summary>
        /// The copy gets a name ending in "*", for example "Armor" gives "Armor*", and a fresh id.
        /// It is inserted before the original, so it shows above it.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            Filter filter = this.SelectedFilter;
            if (filter != null)
            {
                Filter filter1 = filter.Copy();
                filter1.Name = string.Concat(filter1.Name, "*");
                filter1.FilterId = FilterManager.getUniqueFilterId(filter1);
                this.InsertFilter(filter1);
            }
        }

        /// <summary>
        /// A double-click performs the main action of the current mode: select, overwrite or edit.
        /// Overwrite and edit follow FilterManager.AllowModify, as their buttons do.
        /// </summary>
        private void dgvFilters_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (mode == FilterForm.FilterDialogMode.Select)
            {
                DialogResult = DialogResult.OK;
            }
            else if (mode == FilterForm.FilterDialogMode.Save && FilterManager.AllowModify)
            {
                this.OverwriteSelected();
            }
            else if (mode == FilterForm.FilterDialogMode.Manage && FilterManager.AllowModify)
            {
                this.EditSelected();
            }
        }

        /// <summary>
        /// Saves the set after a cell edit ends. The grid is read-only with programmatic edit mode,
        /// so user typing does not reach this.
        /// </summary>
        private void dgvFilters_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            FilterManager.save();
        }

        /// <summary>
        /// The list has two fixed entries followed by the fs_*.xml file names, so an index of 2 or
        /// more names a file, which is loaded by its list text. Any exception is logged and
        /// reported, and steps already done are not undone.
        /// </summary>
        private void btnChangeFilterSet_Click(object sender, EventArgs e)
        {

            string[] files = Directory.GetFiles(FilterManager.Path, "fs_*.xml");
            string[] selectableItems = new string[files.Length + 2];
            selectableItems[0] = "Create new filter set";
            selectableItems[1] = "Copy current filter set";
            for (int i = 0; i < files.Length; i++)
            {
                selectableItems[i + 2] = Path.GetFileName(files[i]);
            }
            DeployDialog changeFilterSetForm = new DeployDialog();
            changeFilterSetForm.Initialize("Change filter set", selectableItems, null);
            if (changeFilterSetForm.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (changeFilterSetForm.GetSelectedIndex() < 2)
                    {
                        // The current list is taken before a new empty set is created, so "Copy
                        // current filter set" (index 1) can put it back into
                        // FilterManager.Filters. If the name prompt is cancelled no set is
                        // created, but index 1 still assigns the list.
                        List<Filter> filters = FilterManager.Filters;
                        string str1 = this.AskFilterSetFileName(FilterManager.Path);
                        if (str1.Length > 0)
                        {
                            FilterManager.createEmptyFilterSet(FilterManager.Path, str1);
                        }
                        if (changeFilterSetForm.GetSelectedIndex() == 1)
                        {
                            FilterManager.Filters = filters;
                        }
                    }
                    else
                    {
                        FilterManager.load(FilterManager.Path, changeFilterSetForm.GetSelectedItem());
                    }
                    // The chosen set is recorded in the settings and saved, the set itself is
                    // saved, and the title, grid and buttons are updated to match.
                    InternalSettings.Settings.FilterSet = FilterManager.FileName;
                    InternalSettings.Save();
                    FilterManager.save();
                    this.UpdateTitle();
                    filterGrid.Refresh();
                    this.UpdateButtonStates();
                }
                catch (Exception exception)
                {
                    C.AppLog.Logger.ErrorException("Changing filter set failed", exception);
                    MessageBox.Show(this, (changeFilterSetForm.GetSelectedItem() + " could not be loaded successfully."), "Changing filter set failed", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            changeFilterSetForm.Dispose();
        }

        /// <summary>
        /// Closes with OK only when a row is current, so the caller can read SelectedFilter.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (this.SelectedFilter != null)
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Makes the six formation boxes act like radio buttons that also allow none. Checking one
        /// unchecks the rest, and unchecking the only checked one shows every formation. Unchecking
        /// the others raises this handler again, and the flag makes those calls skip, so the row
        /// filter is applied once.
        /// </summary>
        private void viewCheckBox_CheckedChanged(object sender, EventArgs e)
        {

            if (handleCheckedChanged)
            {
                handleCheckedChanged = false;

                CheckBox[] viewCheckBoxes = new CheckBox[] { btnLand, btnAir, btnSea, btnReg, btnWing, btnShip };

                CheckBox senderCheckBox = sender as CheckBox;

                if (senderCheckBox.Checked)
                {

                    foreach (CheckBox checkBoxItt in viewCheckBoxes)
                    {
                        if (checkBoxItt != senderCheckBox)
                        {
                            checkBoxItt.Checked = false;
                        }
                    }
                }

                this.ApplyViewFilter();
                handleCheckedChanged = true;
            }
        }

        private void cbHideInvalid_CheckedChanged(object sender, EventArgs e)
        {
            this.ApplyViewFilter();
        }

        private void chShowOnlyApplicableTemplates_CheckedChanged(object sender, EventArgs e)
        {
            // An empty country tag clears the template search; so does having no save loaded.
            filterGrid.SearchRows(chShowOnlyApplicableTemplates.Checked && country != null ? country.CountryTag : "");
        }

        /// <summary>
        /// Sorting can enable or disable Insert and the move buttons, so their state is checked
        /// again.
        /// </summary>
        private void dgvFilters_Sorted(object sender, EventArgs e)
        {
            this.UpdateButtonStates();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls and wires their events. The tags of the move buttons
        /// hold the offsets MoveButton_Click parses. The order of toolbar items matters for the
        /// margins set in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FilterForm));
            dgvFilters = new DataGridView();
            flowLayoutPanel1 = new FlowLayoutPanel();
            tsFilter = new ToolStrip();
            btnSaveAsNew = new ToolStripButton();
            btnOverwriteSelected = new ToolStripButton();
            btnSelect = new ToolStripButton();
            btnCancel = new ToolStripButton();
            btnChangeFilterSet = new ToolStripButton();
            tsSep1 = new ToolStripSeparator();
            btnAdd = new ToolStripButton();
            btnInsert = new ToolStripButton();
            btnCopy = new ToolStripButton();
            btnEdit = new ToolStripButton();
            btnRemove = new ToolStripButton();
            tsSep2 = new ToolStripSeparator();
            btnTop = new ToolStripButton();
            btnUp5 = new ToolStripButton();
            btnUp = new ToolStripButton();
            btnDown = new ToolStripButton();
            btnDown5 = new ToolStripButton();
            btnBottom = new ToolStripButton();
            tsSep3 = new ToolStripSeparator();
            btnClose = new ToolStripButton();
            btnShip = new CheckBox();
            btnWing = new CheckBox();
            btnReg = new CheckBox();
            btnSea = new CheckBox();
            btnAir = new CheckBox();
            btnLand = new CheckBox();
            panel1 = new Panel();
            chShowOnlyApplicableTemplates = new CheckBox();
            cbHideInvalid = new CheckBox();
            label1 = new Label();
            ((ISupportInitialize)(dgvFilters)).BeginInit();
            tsFilter.SuspendLayout();
            panel1.SuspendLayout();
            this.SuspendLayout();

            dgvFilters.AllowUserToAddRows = false;
            dgvFilters.AllowUserToDeleteRows = false;
            dgvFilters.AllowUserToResizeRows = false;
            dgvFilters.BackgroundColor = SystemColors.Window;
            dgvFilters.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvFilters.Dock = DockStyle.Fill;
            dgvFilters.EditMode = DataGridViewEditMode.EditProgrammatically;
            // Read-only as well: Mono starts a cell edit on a second click of the current cell
            // whatever the EditMode, and FilterGrid.Refresh would clear the table under it.
            dgvFilters.ReadOnly = true;
            dgvFilters.Location = new Point(0, 29);
            dgvFilters.MultiSelect = false;
            dgvFilters.Name = "dgvFilters";
            dgvFilters.RowHeadersVisible = false;
            dgvFilters.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvFilters.Size = new Size(1030, 508);
            dgvFilters.TabIndex = 0;
            dgvFilters.CellEndEdit += new DataGridViewCellEventHandler(this.dgvFilters_CellEndEdit);
            dgvFilters.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgvFilters_CellFormatting);
            dgvFilters.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dgvFilters_CellMouseDoubleClick);

            dgvFilters.Sorted += new EventHandler(dgvFilters_Sorted);
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Dock = DockStyle.Bottom;
            flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            flowLayoutPanel1.Location = new Point(0, 576);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(1030, 0);
            flowLayoutPanel1.TabIndex = 1;
            tsFilter.Dock = DockStyle.Bottom;
            tsFilter.GripStyle = ToolStripGripStyle.Hidden;
            ToolStripItemCollection items = tsFilter.Items;
            ToolStripItem[] item = new ToolStripItem[] { btnSaveAsNew, btnOverwriteSelected, btnSelect, btnCancel, btnChangeFilterSet, tsSep1, btnAdd, btnInsert, btnCopy, btnEdit, btnRemove, tsSep2, btnTop, btnUp5, btnUp, btnDown, btnDown5, btnBottom, tsSep3, btnClose };
            items.AddRange(item);
            tsFilter.Location = new Point(0, 537);
            tsFilter.Margin = new Padding(16, 0, 0, 0);
            tsFilter.Name = "tsFilter";
            tsFilter.Size = new Size(1030, 39);
            tsFilter.TabIndex = 2;
            tsFilter.Text = "toolStrip1";
            btnSaveAsNew.Image = (Image)resources.GetObject("btnSaveAsNew.Image");
            btnSaveAsNew.ImageScaling = ToolStripItemImageScaling.None;
            btnSaveAsNew.ImageTransparentColor = Color.Magenta;
            btnSaveAsNew.Name = "btnSaveAsNew";
            btnSaveAsNew.Size = new Size(106, 36);
            btnSaveAsNew.Text = "Save as new";
            btnSaveAsNew.Click += new EventHandler(this.btnSaveAsNew_Click);
            btnOverwriteSelected.Image = (Image)resources.GetObject("btnOverwriteSelected.Image");
            btnOverwriteSelected.ImageScaling = ToolStripItemImageScaling.None;
            btnOverwriteSelected.ImageTransparentColor = Color.Magenta;
            btnOverwriteSelected.Name = "btnOverwriteSelected";
            btnOverwriteSelected.Size = new Size(167, 36);
            btnOverwriteSelected.Text = "Overwrite selected filter";
            btnOverwriteSelected.Click += new EventHandler(this.btnOverwriteSelected_Click);
            btnSelect.Image = (Image)resources.GetObject("BtnSelect.Image");
            btnSelect.ImageScaling = ToolStripItemImageScaling.None;
            btnSelect.ImageTransparentColor = Color.Magenta;
            btnSelect.Name = "BtnSelect";
            btnSelect.Size = new Size(74, 36);
            btnSelect.Text = "Select";
            btnSelect.ToolTipText = "Select";
            btnSelect.Click += new EventHandler(btnSelect_Click);
            btnCancel.Image = (Image)resources.GetObject("BtnCancel.Image");
            btnCancel.ImageScaling = ToolStripItemImageScaling.None;
            btnCancel.ImageTransparentColor = Color.Magenta;
            btnCancel.Name = "BtnCancel";
            btnCancel.Size = new Size(79, 36);
            btnCancel.Text = "Cancel";
            btnCancel.ToolTipText = "Cancel";
            btnCancel.Click += new EventHandler(btnCancel_Click);
            btnChangeFilterSet.Image = (Image)resources.GetObject("BtnChangeFilterSet.Image");
            btnChangeFilterSet.ImageScaling = ToolStripItemImageScaling.None;
            btnChangeFilterSet.ImageTransparentColor = Color.Magenta;
            btnChangeFilterSet.Name = "BtnChangeFilterSet";
            btnChangeFilterSet.Size = new Size(102, 36);
            btnChangeFilterSet.Text = "Change set";
            btnChangeFilterSet.ToolTipText = "Change current filter set";
            btnChangeFilterSet.Click += new EventHandler(btnChangeFilterSet_Click);
            tsSep1.Name = "tsSep1";
            tsSep1.Size = new Size(6, 39);
            btnAdd.Image = (Image)resources.GetObject("BtnAdd.Image");
            btnAdd.ImageScaling = ToolStripItemImageScaling.None;
            btnAdd.ImageTransparentColor = Color.Magenta;
            btnAdd.Name = "BtnAdd";
            btnAdd.Size = new Size(65, 36);
            btnAdd.Text = "Add";
            btnAdd.ToolTipText = "Add new filter";
            btnAdd.Click += new EventHandler(this.btnAdd_Click);
            btnInsert.Image = (Image)resources.GetObject("BtnInsert.Image");
            btnInsert.ImageScaling = ToolStripItemImageScaling.None;
            btnInsert.ImageTransparentColor = Color.Magenta;
            btnInsert.Name = "BtnInsert";
            btnInsert.Size = new Size(72, 36);
            btnInsert.Text = "Insert";
            btnInsert.Click += new EventHandler(this.btnInsert_Click);
            btnCopy.Image = (Image)resources.GetObject("BtnCopy.Image");
            btnCopy.ImageScaling = ToolStripItemImageScaling.None;
            btnCopy.ImageTransparentColor = Color.Magenta;
            btnCopy.Name = "BtnCopy";
            btnCopy.Size = new Size(71, 36);
            btnCopy.Text = "Copy";
            btnCopy.ToolTipText = "Copy selected filter";
            btnCopy.Click += new EventHandler(btnCopy_Click);
            btnEdit.Image = (Image)resources.GetObject("BtnEdit.Image");
            btnEdit.ImageScaling = ToolStripItemImageScaling.None;
            btnEdit.ImageTransparentColor = Color.Magenta;
            btnEdit.Name = "BtnEdit";
            btnEdit.Size = new Size(63, 36);
            btnEdit.Text = "Edit";
            btnEdit.ToolTipText = "Edit selected filter";
            btnEdit.Click += new EventHandler(btnEdit_Click);
            btnRemove.Image = (Image)resources.GetObject("BtnRemove.Image");
            btnRemove.ImageScaling = ToolStripItemImageScaling.None;
            btnRemove.ImageTransparentColor = Color.Magenta;
            btnRemove.Name = "BtnRemove";
            btnRemove.Size = new Size(76, 36);
            btnRemove.Text = "Delete";
            btnRemove.ToolTipText = "Delete selected filter";
            btnRemove.Click += new EventHandler(btnRemove_Click);
            tsSep2.Name = "tsSep2";
            tsSep2.Size = new Size(6, 39);
            btnTop.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnTop.Image = (Image)resources.GetObject("BtnTop.Image");
            btnTop.ImageScaling = ToolStripItemImageScaling.None;
            btnTop.ImageTransparentColor = Color.Magenta;
            btnTop.Name = "BtnTop";
            btnTop.Size = new Size(36, 36);
            btnTop.Tag = "-10000";
            btnTop.Text = "toolStripButton1";
            btnTop.ToolTipText = "Move filter to top";
            btnTop.Click += new EventHandler(this.MoveButton_Click);
            btnUp5.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnUp5.Image = (Image)resources.GetObject("BtnUp5.Image");
            btnUp5.ImageScaling = ToolStripItemImageScaling.None;
            btnUp5.ImageTransparentColor = Color.Magenta;
            btnUp5.Name = "BtnUp5";
            btnUp5.Size = new Size(36, 36);
            btnUp5.Tag = "-5";
            btnUp5.Text = "toolStripButton2";
            btnUp5.ToolTipText = "Move filter up 5 steps";
            btnUp5.Click += new EventHandler(this.MoveButton_Click);
            btnUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnUp.Image = (Image)resources.GetObject("BtnUp.Image");
            btnUp.ImageScaling = ToolStripItemImageScaling.None;
            btnUp.ImageTransparentColor = Color.Magenta;
            btnUp.Name = "BtnUp";
            btnUp.Size = new Size(36, 36);
            btnUp.Tag = "-1";
            btnUp.Text = "toolStripButton3";
            btnUp.ToolTipText = "Move filter up";
            btnUp.Click += new EventHandler(this.MoveButton_Click);
            btnDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnDown.Image = (Image)resources.GetObject("BtnDown.Image");
            btnDown.ImageScaling = ToolStripItemImageScaling.None;
            btnDown.ImageTransparentColor = Color.Magenta;
            btnDown.Name = "BtnDown";
            btnDown.Size = new Size(36, 36);
            btnDown.Tag = "1";
            btnDown.Text = "toolStripButton4";
            btnDown.ToolTipText = "Move filter down";
            btnDown.Click += new EventHandler(this.MoveButton_Click);
            btnDown5.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnDown5.Image = (Image)resources.GetObject("BtnDown5.Image");
            btnDown5.ImageScaling = ToolStripItemImageScaling.None;
            btnDown5.ImageTransparentColor = Color.Magenta;
            btnDown5.Name = "BtnDown5";
            btnDown5.Size = new Size(36, 36);
            btnDown5.Tag = "5";
            btnDown5.Text = "toolStripButton5";
            btnDown5.ToolTipText = "Move filter down 5 steps";
            btnDown5.Click += new EventHandler(this.MoveButton_Click);
            btnBottom.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnBottom.Image = (Image)resources.GetObject("BtnBottom.Image");
            btnBottom.ImageScaling = ToolStripItemImageScaling.None;
            btnBottom.ImageTransparentColor = Color.Magenta;
            btnBottom.Name = "BtnBottom";
            btnBottom.Size = new Size(36, 36);
            btnBottom.Tag = "10000";
            btnBottom.Text = "toolStripButton6";
            btnBottom.ToolTipText = "Move filter to bottom";
            btnBottom.Click += new EventHandler(this.MoveButton_Click);
            tsSep3.Name = "tsSep3";
            tsSep3.Size = new Size(6, 39);
            btnClose.Image = (Image)resources.GetObject("BtnClose.Image");
            btnClose.ImageScaling = ToolStripItemImageScaling.None;
            btnClose.ImageTransparentColor = Color.Magenta;
            btnClose.Name = "BtnClose";
            btnClose.Size = new Size(71, 36);
            btnClose.Text = "Done";
            btnClose.ToolTipText = "Done managing filters";
            btnClose.Click += new EventHandler(btnClose_Click);
            btnShip.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            btnShip.Appearance = Appearance.Button;
            btnShip.AutoSize = true;
            btnShip.FlatStyle = FlatStyle.System;
            btnShip.Location = new Point(984, 3);
            btnShip.Name = "BtnShip";
            btnShip.Size = new Size(43, 23);
            btnShip.TabIndex = 11;
            btnShip.Text = "Ships";
            btnShip.TextAlign = ContentAlignment.MiddleCenter;
            btnShip.UseVisualStyleBackColor = true;
            btnShip.CheckedChanged += new EventHandler(viewCheckBox_CheckedChanged);
            btnWing.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            btnWing.Appearance = Appearance.Button;
            btnWing.AutoSize = true;
            btnWing.FlatStyle = FlatStyle.System;
            btnWing.Location = new Point(914, 3);
            btnWing.Name = "BtnWing";
            btnWing.Size = new Size(59, 23);
            btnWing.TabIndex = 12;
            btnWing.Text = "Air wings";
            btnWing.TextAlign = ContentAlignment.MiddleCenter;
            btnWing.UseVisualStyleBackColor = true;
            btnWing.CheckedChanged += new EventHandler(viewCheckBox_CheckedChanged);
            btnReg.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            btnReg.Appearance = Appearance.Button;
            btnReg.AutoSize = true;
            btnReg.FlatStyle = FlatStyle.System;
            btnReg.Location = new Point(834, 3);
            btnReg.Name = "BtnReg";
            btnReg.Size = new Size(67, 23);
            btnReg.TabIndex = 13;
            btnReg.Text = "Regiments";
            btnReg.TextAlign = ContentAlignment.MiddleCenter;
            btnReg.UseVisualStyleBackColor = true;
            btnReg.CheckedChanged += new EventHandler(viewCheckBox_CheckedChanged);
            btnSea.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            btnSea.Appearance = Appearance.Button;
            btnSea.AutoSize = true;
            btnSea.FlatStyle = FlatStyle.System;
            btnSea.Location = new Point(773, 3);
            btnSea.Name = "BtnSea";
            btnSea.Size = new Size(45, 23);
            btnSea.TabIndex = 14;
            btnSea.Text = "Fleets";
            btnSea.TextAlign = ContentAlignment.MiddleCenter;
            btnSea.UseVisualStyleBackColor = true;
            btnSea.CheckedChanged += new EventHandler(viewCheckBox_CheckedChanged);
            btnAir.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            btnAir.Appearance = Appearance.Button;
            btnAir.AutoSize = true;
            btnAir.FlatStyle = FlatStyle.System;
            btnAir.Location = new Point(698, 3);
            btnAir.Name = "BtnAir";
            btnAir.Size = new Size(64, 23);
            btnAir.TabIndex = 15;
            btnAir.Text = "Air groups";
            btnAir.TextAlign = ContentAlignment.MiddleCenter;
            btnAir.UseVisualStyleBackColor = true;
            btnAir.CheckedChanged += new EventHandler(viewCheckBox_CheckedChanged);
            btnLand.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            btnLand.Appearance = Appearance.Button;
            btnLand.AutoSize = true;
            btnLand.FlatStyle = FlatStyle.System;
            btnLand.Location = new Point(580, 3);
            btnLand.Name = "BtnLand";
            btnLand.Size = new Size(104, 23);
            btnLand.TabIndex = 16;
            btnLand.Text = "Divisions and HQs";
            btnLand.TextAlign = ContentAlignment.MiddleCenter;
            btnLand.UseVisualStyleBackColor = true;
            btnLand.CheckedChanged += new EventHandler(viewCheckBox_CheckedChanged);
            panel1.AutoSize = true;
            panel1.Controls.Add(chShowOnlyApplicableTemplates);
            panel1.Controls.Add(cbHideInvalid);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(btnShip);
            panel1.Controls.Add(btnLand);
            panel1.Controls.Add(btnWing);
            panel1.Controls.Add(btnAir);
            panel1.Controls.Add(btnReg);
            panel1.Controls.Add(btnSea);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(1030, 29);
            panel1.TabIndex = 5;
            chShowOnlyApplicableTemplates.AutoSize = true;
            chShowOnlyApplicableTemplates.Font = new Font("Microsoft Sans Serif", 6.792453F, (FontStyle.Bold), GraphicsUnit.Point, 0);
            chShowOnlyApplicableTemplates.Location = new Point(151, 7);
            chShowOnlyApplicableTemplates.Name = "chShowOnlyApplicableTemplates";
            chShowOnlyApplicableTemplates.Size = new Size(203, 17);
            chShowOnlyApplicableTemplates.TabIndex = 19;
            chShowOnlyApplicableTemplates.Text = "Show only applicable templates";
            chShowOnlyApplicableTemplates.UseVisualStyleBackColor = true;
            chShowOnlyApplicableTemplates.CheckedChanged += new EventHandler(chShowOnlyApplicableTemplates_CheckedChanged);
            cbHideInvalid.AutoSize = true;
            cbHideInvalid.Font = new Font("Microsoft Sans Serif", 6.792453F, (FontStyle.Bold), GraphicsUnit.Point, 0);
            cbHideInvalid.Location = new Point(12, 7);
            cbHideInvalid.Name = "cbHideInvalid";
            cbHideInvalid.Size = new Size(127, 17);
            cbHideInvalid.TabIndex = 18;
            cbHideInvalid.Text = "Hide invalid filters";
            cbHideInvalid.UseVisualStyleBackColor = true;
            cbHideInvalid.CheckedChanged += new EventHandler(cbHideInvalid_CheckedChanged);
            label1.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 6.792453F, (FontStyle.Bold), GraphicsUnit.Point, 0);
            label1.Location = new Point(412, 9);
            label1.Name = "label1";
            label1.Size = new Size(140, 13);
            label1.TabIndex = 17;
            label1.Text = "Limit displayed filters to";
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1030, 576);
            ControlBox = false;
            this.Controls.Add(dgvFilters);
            this.Controls.Add(tsFilter);
            this.Controls.Add(flowLayoutPanel1);
            this.Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "FilterForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            this.Text = "Filters";
            ((ISupportInitialize)(dgvFilters)).EndInit();
            tsFilter.ResumeLayout(false);
            tsFilter.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
