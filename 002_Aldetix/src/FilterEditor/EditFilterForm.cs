/*
 * A modal dialog that edits one Filter in place: its name, ID, boolean expression and template
 * list. ApplyFilter loads a filter and keeps a copy of it in backup. EditFilter also records the
 * country and builds the grid columns once before showing the dialog. The expression editor and
 * the grid write straight into the filter while the user works, so OK only has to copy the name
 * and ID, and Cancel has to restore the rest from the backup. Both help buttons share one popup,
 * which swaps its text depending on which button opened it.
 */
#region Using

using System;
using System.Drawing;
using System.Windows.Forms;
using Aldetix.Hoi3.Art.Filters2;
using App;
using App.Units;

#endregion

namespace FilterEditor
{
    public partial class EditFilterForm : Form
    {
        /// <summary>
        /// Set on the first EditFilter call, so that reusing the form does not add the two grid
        /// columns a second time.
        /// </summary>
        private bool columnsInitialized;
        private Filter filter;
        /// <summary>
        /// The state of the filter as it was loaded, which Cancel writes back.
        /// </summary>
        private Filter backup;
        private HelpPopup helpPopup;
        private BindingSource bindingSource = new BindingSource();
        /// <summary>
        /// Null when EditFilter is given no country; BtnAdd_Click checks for this.
        /// </summary>
        private Country country;
        public EditFilterForm()
        {
            InitializeComponent();
            // With no close box, the dialog ends through OK or Cancel, whose DialogResult values
            // are set in the designer.
            this.ControlBox = false;
            Filter filter = new Filter();
            filter.Name = "New Filter";
            // The placeholder filter gets an ID that FilterManager reports as unique, so the form
            // always holds a usable filter even before EditFilter is called.
            filter.FilterId = FilterManager.getUniqueFilterId(filter);
            ApplyFilter(filter);
        }

        #region Properties

        internal Filter CurrentFilter
        {
            get { return this.filter; }
            // The setter goes through ApplyFilter, so assigning a filter also refreshes the backup
            // that Cancel restores.
            set { this.ApplyFilter(value); }
        }

        #endregion

        internal DialogResult EditFilter(Filter filter, Country country, IWin32Window parent = null)
        {
            // The filter must be applied before the columns are built, because InitializeColumns
            // binds the grid to a bindingSource that already points at this filter's templates.
            ApplyFilter(filter);
            this.country = country;
            InitializeColumns();
            return this.ShowDialog(parent);
        }

        private void ApplyFilter(Filter filter)
        {
            this.filter = filter;
            this.backup = filter.Copy();
            this.tbName.Text = filter.Name;
            this.tbId.Text = filter.FilterId;
            this.ConEd.ExpressionText = filter.BoolExpression;
            // The grid edits the filter's own template list, not the backup, so grid changes take
            // effect at once.
            this.bindingSource.DataSource = filter.Templates;
        }

        private void InitializeColumns()
        {
            if (!this.columnsInitialized)
            {
                columnsInitialized = true;
                // Turning off AutoGenerateColumns keeps the grid to just these two columns.
                dgTemplates.AutoGenerateColumns = false;
                DataGridViewComboBoxColumn countryColumn = new DataGridViewComboBoxColumn();
                countryColumn.Name = "Country";
                countryColumn.DataPropertyName = "Country";
                var countryCell = new DataGridViewComboBoxCell();
                // The "***" entry is offered next to the real country codes, and Sorted orders the
                // whole list.
                countryCell.Items.Add("***");
                countryCell.Items.AddRange(AssetLoader.CountryCodes);
                countryCell.FlatStyle = FlatStyle.Popup;
                countryCell.MaxDropDownItems = 20;
                countryCell.Sorted = true;
                countryColumn.CellTemplate = countryCell;
                countryColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                this.dgTemplates.Columns.Add(countryColumn);

                DataGridViewColumn templateColumn = new DataGridViewTextBoxColumn();
                templateColumn.Name = "Template";
                templateColumn.DataPropertyName = "TemplateStr";
                templateColumn.FillWeight = 200;
                templateColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                this.dgTemplates.Columns.Add(templateColumn);

                this.dgTemplates.EditMode = DataGridViewEditMode.EditOnEnter;
                this.dgTemplates.DataSource = this.bindingSource;
            }
        }

        /// <summary>
        /// The expression and the templates have already been written while editing, so only the
        /// two text boxes are copied here.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            this.filter.Name = this.tbName.Text;
            this.filter.FilterId = this.tbId.Text;
        }

        /// <summary>
        /// The new row gets the current country's tag only when that country has no template yet,
        /// or only the "***" one. Otherwise, or with no save loaded (no country), the Country cell
        /// is left for the user to pick.
        /// </summary>
        private void BtnAdd_Click(object sender, EventArgs e)
        {
            Template template = new Template();
            Template countryTemplate = this.country == null ? null : this.filter.getTemplate(this.country.CountryTag);
            if (this.country != null && (countryTemplate == null || countryTemplate.Country.Equals("***")))
            {
                template.Country = this.country.CountryTag;
            }
            // Adding through bindingSource puts the template into filter.Templates and shows it in
            // the grid.
            this.bindingSource.Add(template);
        }
        private void BtnRemove_Click(object sender, EventArgs e)
        {
            this.bindingSource.RemoveCurrent();
        }

        private void ShowHelp_Click(object sender, EventArgs e)
        {
            // The popup is created only once. Its Tag starts as "new" so that the first click on
            // either button loads help text into it.
            if (this.helpPopup == null)
            {
                helpPopup = new HelpPopup();
                helpPopup.Tag = "new";
            }
            Button button = sender as Button;
            if (button == btnTemplateHelp)
            {
                if ((string)helpPopup.Tag != "templ")
                {
                    helpPopup.Init(this, "", AssetLoader.ScriptHelpLines, new Size(400, this.Height));
                }
                // Clicking the same button again toggles the popup, while switching buttons
                // reloads it and forces it visible. For example, a first template click loads the
                // script help and shows it (Tag "new", Visible false, giving true). A second
                // template click hides it (Tag "templ", so false || !true gives false).
                this.helpPopup.Visible = (string)helpPopup.Tag == "expr" || !this.helpPopup.Visible;
                helpPopup.Tag = "templ";
            }
            else if (button == btnExprHelp)
            {
                if ((string)helpPopup.Tag != "expr")
                {
                    helpPopup.Init(this, "", AssetLoader.ConditionHelpLines, new Size(400, this.Height));
                }
                this.helpPopup.Visible = (string)helpPopup.Tag == "templ" || !this.helpPopup.Visible;
                helpPopup.Tag = "expr";
            }


        }

        private void EditFilterForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The popup is hidden, not disposed, so it can be reused the next time the form opens.
            if (helpPopup != null && helpPopup.Visible)
            {
                helpPopup.Hide();
            }
        }
        private void ConEd_ExpressionChanged(object sender, string expression)
        {
            this.filter.BoolExpression = expression;
            if (this.filter.Errors.Count > 0)
            {
                // Only the first of the filter's errors is shown in the editor.
                this.ConEd.ErrorText = this.CurrentFilter.Errors[0];
            }
            else
            {
                this.ConEd.ErrorText = "No errors.";
            }
        }

        /// <summary>
        /// Cancel puts the snapshot taken in ApplyFilter back into the edited filter: the
        /// expression editor and the grid had already written into it. Its validity, reset by the
        /// expression, is checked again against the filter set, and the grid shows the restored
        /// list. The grid's open edit is then left without writing, or its editing control would
        /// carry the cancelled filter's value into the next filter the form edits.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.filter.BoolExpression = this.backup.BoolExpression;
            this.filter.Templates.Clear();
            this.filter.Templates.AddRange(this.backup.Templates);
            this.bindingSource.ResetBindings(false);
            this.dgTemplates.CancelEdit();
            this.filter.validate(FilterManager.Filters);
        }

        private void tbId_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The listed characters are swallowed so they never reach the ID text; every other key
            // passes through unchanged.
            if (" .,-()[]".IndexOf(e.KeyChar) >= 0)
            {
                e.Handled = true;
            }
        }
    }
}
