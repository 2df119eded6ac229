using System;
using System.Windows.Forms;
using FilterEditor;

namespace App {

	public partial class MainForm : Form {

		/// <summary>
		/// BtnFilters: the filter list of the loaded set, to add, edit, order and change sets.
		/// filterForm is the window's one FilterForm, also the quick-select window's. On closing
		/// the views are built anew, so Bulk "grouped by filter" follows the changed filters.
		/// </summary>
		private void OnPickFilterRequested(object sender, EventArgs e) {
			ensureInitialized();
			filterForm.ShowEditor(this, FilterForm.FilterDialogMode.Manage, null, country);
			handleRefresh(RefreshFlags.View | RefreshFlags.Maps);
		}
	}
}
