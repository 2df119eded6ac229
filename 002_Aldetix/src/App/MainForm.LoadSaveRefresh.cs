/*
 * Manages the unit selection, search stepping, loading a country from the save tree, saving with
 * an optional backup, and a flag-driven refresh pipeline that rebuilds the form's views and
 * panels. The selection is shared state: select1Unit and unselect1Unit keep each unit's
 * ShowDetails flag in step with selectedUnits, and pendingChange records whether the last change
 * appended, replaced or cleared. Most changes finish by calling handleRefresh with RefreshFlags.
 * Its ordered steps can add flags for later steps, so one request can cascade into tree, view, map
 * and panel updates. loadCountry must set countryNode and run setUpCountry before anything that
 * reads country.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Core;
using Aldetix.Hoi3.Art.Filters2;
using App.Events;
using App.Units;
using C;
using FilterEditor;

namespace App {

	public partial class MainForm : Form {

		#region Methods

		private void ShowDeployPanel() {
			ensureInitialized();
			if (!expressionExplorer.Visible) {
				// The callback sends each pick to selectUnit with extendRefinement on,
				// reverseRefinement off and refresh on, so a pick in the explorer replaces or
				// extends the selection and redraws the panels at once.
				expressionExplorer.ShowFor(country.GetSortedUnits(), country, filterForm, new ExpressionExplorerForm.SelectionCallback((picked, addToSelection) => selectUnit(picked, addToSelection, true, false, true)), this);
			}
		}

		// ----------------------------------------------------------------------

		void selectUnit(List<Unit> selectedUnits, bool addToSelection, bool extendRefinement, bool reverseRefinement, bool refresh) {
			// The caller may pass the form's own list. It is copied because unselectUnit below
			// removes entries from this.selectedUnits, which would otherwise also empty the list
			// that is about to be selected.
			if (ReferenceEquals(selectedUnits, this.selectedUnits)) {
				selectedUnits = new List<Unit>(selectedUnits);
			}

			// scrollToSelection reads pendingChange during the refresh: after Append it scrolls to
			// the last added unit instead of the last visible selected one.
			if (addToSelection) {
				pendingChange = RefreshMode.Append;
			} else {
				// Every current unit is cleared without its own refresh, so only the single
				// refresh at the end of this method runs.
				unselectUnit(this.selectedUnits, false);
				pendingChange = RefreshMode.Replace;
			}

			int selectedUnitsOriginalCount = selectedUnits.Count;

			// && binds tighter than ||, so refinement runs when reverseRefinement is set, or when
			// extendRefinement and showTerritories are both set.
			if (reverseRefinement || extendRefinement && showTerritories) {
				selectedUnits = drawSurface.Refine(selectedUnits);
			}

			// select1Unit skips units whose ShowDetails is already true, so a unit listed twice is
			// added only once.
			foreach (Unit unit in selectedUnits) {
				select1Unit(unit);
			}

			// Example: 10 units passed in and Refine returns 7, so the status reads "7 unit(s)
			// selected [eliminated by refinement: 3]". No status text is set when one unit or none
			// is left.
			int selectedUnitsCountDifference = selectedUnitsOriginalCount - selectedUnits.Count;
			if (selectedUnits.Count > 1) {
				StatusLog.SetText(selectedUnits.Count + " unit(s) selected" + (selectedUnitsCountDifference > 0 ? " [eliminated by refinement: " + selectedUnitsCountDifference + "]" : ""));
			}

			if (refresh) {
				handleRefresh(RefreshFlags.Selection);
			}
		}

		/// <summary>
		/// The loop walks a copy because unselect1Unit removes from this.selectedUnits, which is
		/// usually the list passed in here; changing a List&lt;T&gt; while enumerating it throws
		/// InvalidOperationException.
		/// </summary>
		private void unselectUnit(List<Unit> selectedUnits, bool refresh) {
			List<Unit> selectedUnitsCopy = new List<Unit>(selectedUnits);

			foreach (Unit unit in selectedUnitsCopy) {
				unselect1Unit(unit);
			}

			// Clear mode makes handleRefresh leave the leader list's selected unit as it is.
			if (refresh) {
				pendingChange = RefreshMode.Clear;
				handleRefresh(RefreshFlags.Selection);
			}
		}

		private void select1Unit(Unit unit) {
			// ShowDetails doubles as the membership flag for selectedUnits, which keeps each unit
			// in the list at most once.
			if (!unit.ShowDetails) {
				unit.ShowDetails = true;
				selectedUnits.Add(unit);
			}
		}

		private void unselect1Unit(Unit unit) {
			if (unit.ShowDetails) {
				unit.ShowDetails = false;
				selectedUnits.Remove(unit);
				// The unit's marker slot at the level of lastMap's root is also cleared when it
				// leaves the selection.
				unit.Slots[lastMap.GetRoot().level] = null;
			}
		}

		/// <summary>
		/// Clears ShowDetails and removes the unit from pendingUnits; selectedUnits is not touched
		/// here.
		/// </summary>
		private void RemoveFromSelection(Unit unit) {
			if (unit.ShowDetails) {
				unit.ShowDetails = false;
				pendingUnits.Remove(unit);
			}
		}

		// ----------------------------------------------------------------------

		internal void DoSearch() {
			// The search runs only when the dialog returns OK. The history is filled from the
			// ordered units with the chosen fields and text, and updateSelectedUnitsUI then
			// re-reads selectionHistory.Current() to enable paste and undo.
			if (mapHost.ShowDialog(this) == DialogResult.OK) {
				selectionHistory.Search(country.GetOrderedUnits(), mapHost.SearchFields(), mapHost.SearchText());
				DoSelectionOfSearchResults(false);
				updateSelectedUnitsUI();
			}
		}

		// ----

		internal void DoSelectionOfSearchResults(bool init) {
			// Step returns the next match, or null when the search found nothing, which selects
			// the status message below.
			Unit unit = selectionHistory.Step(init);
			if (unit != null) {
				adjustView(unit, OrderKind.Center, true);
				// FormationPlainNames is indexed by the int value of the unit's Formation enum.
				StatusLog.SetInfo(unit.Name + " (" + AssetLoader.FormationPlainNames[(int)unit.Formation] + ")");
			} else {
				StatusLog.SetText("No units that match the search pattern were found.");
			}
		}

		/// <summary>
		/// pendingCount cycles through selectedUnits and wraps at both ends. Example with 3
		/// selected: 2 stepping forward becomes 3 and wraps to 0, and 0 stepping backward becomes
		/// -1 and wraps to 2. A stale value from a larger selection is also reset to 0 once it
		/// reaches Count. An empty selection does nothing.
		/// </summary>
		internal void DoSelectionOfSearchResultsNext(bool reverseRefinement) {
			if (selectedUnits.Count > 0) {
				if (reverseRefinement) {
					pendingCount--;
				} else {
					pendingCount++;
				}
				if (pendingCount >= selectedUnits.Count) {
					pendingCount = 0;
				} else if (pendingCount < 0) {
					pendingCount = selectedUnits.Count - 1;
				}
				Unit unit = selectedUnits[pendingCount];
				adjustView(unit, OrderKind.Center, true);
				StatusLog.SetInfo(unit.Name + " (" + AssetLoader.FormationPlainNames[(int)unit.Formation] + ")");
			}
		}

		// ----

		private void selectedUnitsMoveItemUp(int oldIndex, int newIndex) {
			// newIndex refers to the list after the removal. Example: [A,B,C] with oldIndex 2 and
			// newIndex 0 becomes [C,A,B].
			if (oldIndex != newIndex) {
				Unit unit = selectedUnits[oldIndex];
				selectedUnits.RemoveAt(oldIndex);
				selectedUnits.Insert(newIndex, unit);
			}
		}

		private void loadCountry(string countryTag) {
			StatusForm dialog = StatusForm.GetInstance();
			// The finally block re-enables the form, restores the cursor, updates the title and
			// hides the status window even when loading throws.
			try {
				ShowWaitCursor();

				AppLog.Logger.Info("Parsing country data for " + countryTag);

				// countryNode is set before setUpCountry runs, because setUpCountry builds the new
				// Country from it.
				countryNode = CountryLoader.FindCountryNode(saveRoot, countryTag);

				OperationalAreas.Rebuild();

				// Units of the previously loaded country are finalized before it is replaced by
				// setUpCountry below.
				if (country != null) {
					AppLog.Logger.Debug("Reembarking units for " + country.countryConfig.Code);
					country.FinalizeUnits();
				}

				dialog.CenterOnForm(this);

				// The range of 1 to 4 matches the four StepProgress calls below.
				dialog.SetProgressRange(1, 4);
				// setUpCountry assigns country, so the ResetUnitLinks delegate below must be
				// built after this call returns, or it would bind to the old country.
				BackgroundTask.Run(new BackgroundTask.Work(setUpCountry));
				dialog.StepProgress();

				AppLog.Logger.Debug("Disembarking units for " + countryNode.Code);
				BackgroundTask.Run(new BackgroundTask.Work(country.ResetUnitLinks));
				dialog.StepProgress();
				// fillLeaderListing marshals itself onto the UI thread when needed, since it sets
				// a control property.
				BackgroundTask.Run(new BackgroundTask.Work(fillLeaderListing));
				dialog.StepProgress();

				AssetLoader.MapBuilder.IndexByController(country);

				dialog.LogMessage("Initializing GUI");
				// State left from the previous country is dropped here: the selection, the log
				// entries and the bound log list.
				selectedUnits.Clear();
				logEntries.Clear();
				dataBindings.ResetBindings(false);
				// When no primary map has been set, secondaryMap takes its place, so later
				// refreshes and centring always have a map to use.
				if (primaryMap == null) {
					primaryMap = secondaryMap;
				}
				SetPinnedUnits(null, false);
				pendingChange = RefreshMode.Replace;
				if (expressionExplorer != null) {
					expressionExplorer.ClearUnits();
				}
				// pendingChange is set to Replace before this full refresh, so the scroll and
				// leader panel updates treat the empty selection as a replacement and not as a
				// Clear.
				handleRefresh(RefreshFlags.Selection | RefreshFlags.Tree | RefreshFlags.Search | RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.ModeRefresh);
				dialog.ShowStatus(-1);
				dialog.StepProgress();

			} finally {
				Enabled = true;
				ShowDefaultCursor();
				updateTitle();
				dialog.HideStatusWindow();
			}
		}

		/// <summary>
		/// The Unit-wide leader and capital-connection rules are copied from the settings, and then
		/// the Country is built from countryNode. Technology levels and the regiment capacity are
		/// applied to the new country afterwards.
		/// </summary>
		private void setUpCountry() {
			StatusForm.GetInstance().LogMessage("Setting up country " + countryNode.Code);
			Unit.StrictLeaders = AppSettings.Settings.StopOnUndefinedLeaders == YesNoOption.Yes;
			Unit.RequireCapitalConnection = AppSettings.Settings.DeployRequiresConnectionToCapital == RuleEnforcement.Strict;
			country = new Country(countryNode);
			AssetLoader.ApplyTechnologyLevels(country);
			country.SetCapacity(AppSettings.Settings.MaximumRegiments);
			StatusForm.GetInstance().ShowStatus(-1);
		}

		/// <summary>
		/// Entries with IsUnit true are skipped together with their subtrees. A top-level formation
		/// with no Superior is sorted in this order: air, naval, single-division into Brigades, no
		/// elements into Land, and anything else into the collection passed in. Subordinates always
		/// go under their parent's node. Each node's Tag holds its Unit so SearchTree can find it
		/// again.
		/// </summary>
		private void buildTreeFormation(List<Unit> units, TreeNodeCollection treeNodeCollection, TreeNode landTreeNode, TreeNode airTreeNode, TreeNode navalTreeNode, TreeNode independantBrigTreeNode) {
			foreach (Unit unit in units) {
				if (!unit.IsUnit) {
					string name = unit.GetSymbol() + " " + unit.Name;
					TreeNode node;
					if (unit.Superior == null) {
						if (unit.Domain == RecruitMode.Air) {
							node = airTreeNode.Nodes.Add(name);
						} else if (unit.Domain == RecruitMode.Naval) {
							node = navalTreeNode.Nodes.Add(name);
						} else if (unit.IsSingleDivision()) {
							node = independantBrigTreeNode.Nodes.Add(name);
						} else if (unit.Elements.Count == 0) {
							node = landTreeNode.Nodes.Add(name);
						} else {
							node = treeNodeCollection.Add(name);
						}
					} else {
						node = treeNodeCollection.Add(name);
					}
					node.Tag = unit;
					buildTreeFormation(unit.Elements, node.Nodes, landTreeNode, airTreeNode, navalTreeNode, independantBrigTreeNode);
				}
			}
		}

		private void scrollToSelection() {
			List<Unit> units = new List<Unit>();
			// Only markers that are in view and not deleted are collected; these are the
			// candidates for the scroll target when the selection does not fit.
			foreach (FormationMarker marker in lastMap.GetRoot().Children()) {
				if (!marker.Formation.IsDeleted && marker.IsInView()) {
					units.Add(marker.Formation);
				}
			}

			// The selection container is rebuilt from selectedUnits and laid out before heights
			// and positions are read below.
			detailsPanel.SelectionContainer.ClearChildren();
			detailsPanel.SelectionContainer.AddChildren(selectedUnits);
			layoutSelection();

			if (detailsPanel.SelectionContainer.ChildCount() > 0) {
				List<IUnitRecord> children = detailsPanel.SelectionContainer.Children();
				int height = 0;
				foreach (IUnitRecord child in children) {
					height += child.Height();
				}
				// When all selected records fit in the map height, the map scrolls to the top of
				// the first record and the rest is skipped.
				if (height <= lastMap.Height) {
					lastMap.ScrollTo(0, children[0].AbsoluteY(), false, false);
					return;
				}
				// The loop runs backwards so RemoveAt does not shift entries that are still to be
				// checked; only visible units that are also selected remain.
				for (int i = units.Count - 1; i >= 0; i--) {
					if (!selectedUnits.Contains(units[i])) {
						units.RemoveAt(i);
					}
				}
				FormationMarker target;
				if (pendingChange == RefreshMode.Append || units.Count == 0) {
					target = (FormationMarker)children[detailsPanel.SelectionContainer.ChildCount() - 1];
				} else {
					target = units[units.Count - 1].Slots[2];
				}
				// The bottom of the target is aligned with the bottom of the map. Example: target
				// AbsoluteY 900, height 40, map height 600 gives a scroll of 900 - 560 = 340, and
				// the target then spans 900 to 940, which is the last 40 pixels of the view.
				lastMap.ScrollTo(0, target.AbsoluteY() - (lastMap.Height - target.Height()), false, false);
			}
		}

		private void redrawUnit(Unit unit) {
			// Each non-null slot marker is painted onto its own view's canvas bitmap, and then
			// only the marker's bounds are invalidated. Deleted units are not drawn. The using
			// block disposes each Graphics.
			if (!unit.IsDeleted) {
				foreach (FormationMarker marker in unit.Slots) {
					if (marker != null) {
						MapView view = marker.View();
						using (Graphics graphics = Graphics.FromImage(view.Canvas())) {
							marker.Draw(graphics, view.CanvasBounds());
						}
						view.Invalidate(marker.DrawBounds, true);
					}
				}
			}
		}

		private void toggleLeftPanel() {
			// The button's checked state follows whether the panel is shown, and the selected tab
			// is invalidated when the panel reappears so it repaints.
			mainSplit.Panel1Collapsed = !mainSplit.Panel1Collapsed;
			saveButton.Checked = !mainSplit.Panel1Collapsed;
			if (!mainSplit.Panel1Collapsed) {
				tabControl.SelectedTab.Invalidate();
			}
		}

		private void toggleRightPanel() {
			detailSplit.Panel2Collapsed = !detailSplit.Panel2Collapsed;
			newButton.Checked = !detailSplit.Panel2Collapsed;
		}

		private void updateTabTitles() {
			setTabText(selectedTab, "Selected (" + selectedUnits.Count + ")");
			setTabText(detailTab, "Undeployed (" + country.Units.Count + ")");
			// The hierarchy counts are only written in the Standard view with Hierarchy sort,
			// which is the case where buildStandardView creates a HierarchyView, so the cast
			// holds.
			if (currentView == FilterCategory.Standard && primarySort == FilterMode.Hierarchy) {
				HierarchyView view = (HierarchyView)detailsPanel;
				setTabText(tabGeneral, "Theatres (" + view.Theatres.Children().Count + ")");
				setTabText(tabOrders, "Army groups (" + view.ArmyGroups.Children().Count + ")");
				setTabText(tabMoves, "Armies (" + view.Armies.Children().Count + ")");
				setTabText(tabTargets, "Corps (" + view.Corps.Children().Count + ")");
				setTabText(tabTerritory, "Divisions (" + view.Divisions.Children().Count + ")");
				setTabText(defaultTab, "Brigades (" + view.Brigades.Children().Count + ")");
				setTabText(tabRoutes, "Air (" + view.Air.Children().Count + ")");
				setTabText(tabNotes, "Naval (" + view.Naval.Children().Count + ")");
			}
		}

		private void setTabText(TabPage tabPage, string text) {
			// The text is assigned only when it differs, so unchanged titles are not set again on
			// every refresh.
			if (!tabPage.Text.Equals(text)) {
				tabPage.Text = text;
			}
		}

		internal void markUnsaved() {
			// The icon and the hasUnsavedChanges flag are always changed together here and in
			// markSaved.
			undoSplitButton.Image = IconFactory.UnsavedIcon();
			hasUnsavedChanges = true;
		}

		void buildFormationTree() {
			Unit startUnit = null;
			// The selected unit is remembered so it can be selected again after the tree is
			// rebuilt.
			if (formationTree.SelectedNode != null) {
				startUnit = (Unit)formationTree.SelectedNode.Tag;
			}
			// The rebuild runs between BeginUpdate and EndUpdate, so the tree repaints once at the
			// end.
			formationTree.BeginUpdate();
			formationTree.Nodes.Clear();

			// The bucket nodes exist before the build so buildTreeFormation can fill them. They
			// are attached afterwards, so the Independent group follows the top-level formations.
			TreeNode independantTreeNode = new TreeNode("Independent");
			TreeNode navalTreeNode = new TreeNode("Naval");
			TreeNode airTreeNode = new TreeNode("Air");
			TreeNode independantBrigTreeNode = new TreeNode("Brigades");
			TreeNode independantLandUnitTreeNode = new TreeNode("Land");

			buildTreeFormation(country.GetUnitPool(), formationTree.Nodes, independantLandUnitTreeNode, airTreeNode, navalTreeNode, independantBrigTreeNode);

			formationTree.Nodes.Add(independantTreeNode);
			independantTreeNode.Nodes.Add(independantLandUnitTreeNode);
			independantTreeNode.Nodes.Add(airTreeNode);
			independantTreeNode.Nodes.Add(navalTreeNode);
			independantTreeNode.Nodes.Add(independantBrigTreeNode);

			if (startUnit != null) {
				// SearchTree matches Tag by reference. If the unit is no longer in the tree,
				// SelectedNode ends up null and nothing is scrolled into view.
				formationTree.SelectedNode = SearchTree(startUnit, formationTree.Nodes);
				if (formationTree.SelectedNode != null) {
					formationTree.SelectedNode.EnsureVisible();
				}
			}

			formationTree.EndUpdate();
		}

		private TreeNode SearchTree(Unit unit, TreeNodeCollection nodes) {
			// This is a depth-first search that returns the first node whose Tag is the unit, or
			// null when no node matches.
			foreach (TreeNode node in nodes) {
				if (node.Tag == unit) {
					return node;
				}
				TreeNode result = this.SearchTree(unit, node.Nodes);
				if (result != null) {
					return result;
				}
			}
			return null;
		}

		private void markSaved() {
			undoSplitButton.Image = IconFactory.SavedIcon();
			hasUnsavedChanges = false;
		}

		private void selectCountry() {
			using (SelectionDialog<string> dialog = new SelectionDialog<string>()) {
				dialog.Setup("Select country", CountryLoader.GetCountryTags(saveRoot), InternalSettings.Settings.LastCountry, false, true, country != null);
				if (dialog.ShowDialog(this) == DialogResult.OK) {
					string countryTag = dialog.SelectedItem();
					// A country is loaded when showUnits is set or the chosen tag differs from the
					// current one; picking the current country again otherwise does nothing. The
					// tag is saved as LastCountry before loading.
					if (showUnits || !country.CountryTag.Equals(countryTag)) {
						showUnits = false;
						InternalSettings.Settings.LastCountry = countryTag;
						InternalSettings.Save();
						loadCountry(countryTag);
					}
				}
			}
		}

		private void saveFile(bool askForFileName) {
			// Cancelling the file dialog returns before savePath or any other state has changed.
			if (askForFileName) {
				saveDialog.InitialDirectory = AssetLoader.ModSelector.SaveGamesPath;
				saveDialog.FileName = savePath;
				if (saveDialog.ShowDialog(this) == DialogResult.Cancel) {
					return;
				}
				savePath = saveDialog.FileName;
			}
			StatusForm dialog = StatusForm.GetInstance();
			try {
				Enabled = false;
				ShowWaitCursor();
				int lineCount = saveRoot.CountLines();
				dialog.SetWindowText("Saving ...");
				dialog.SetProgressRange(100, lineCount);
				dialog.ClearMessages();
				dialog.CenterOnForm(this);
				// The order matters: units are finalized into the save tree, an existing file is
				// moved to a backup, the tree is written, and ResetUnitLinks restores the unit
				// links for editing, as loadCountry also does after setup.
				country.FinalizeUnits();
				// A backup is made only when backups are enabled and a file already exists at the
				// target path.
				if (AppSettings.Settings.BackupFiles == YesNoOption.Yes && File.Exists(savePath)) {
					backupFile();
				}
				StatusForm.GetInstance().LogMessage("Saving");
				BackgroundTask.Run(new BackgroundTask.Work(writeSaveFile));
				StatusForm.GetInstance().ShowStatus(-1);
				country.ResetUnitLinks();
				markSaved();
				StatusLog.SetText("Saved file as " + savePath);
				updateTitle();
			} catch (Exception exception) {
				// A failure is logged and shown, but the finally block still stores savePath as
				// the last file and restores the form.
				AppLog.Logger.ErrorException("Saving " + savePath + " failed", exception);
				MessageBox.Show(this, "Saving " + savePath + " failed.", "Saving failed", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			} finally {
				PathSettings.Settings.LastFile = savePath;
				PathSettings.Save();
				ShowDefaultCursor();
				Enabled = true;
				dialog.HideStatusWindow();
			}
		}

		private void backupFile() {
			string backupPath;
			do {
				// Example: for save.dat the backup is save_ART_<date digits>_<time digits>.dat in
				// the same folder. The time text has at most one-second resolution, so when that
				// name is taken the loop waits 500 ms and builds the name again.
				string timestamp = digitsOnly(DateTime.Now.ToShortDateString()) + "_" + digitsOnly(DateTime.Now.ToLongTimeString());
				backupPath = Path.Combine(Path.GetDirectoryName(savePath), Path.GetFileNameWithoutExtension(savePath) + "_ART_" + timestamp + Path.GetExtension(savePath));
				if (File.Exists(backupPath)) {
					Thread.Sleep(500);
				}
			} while (File.Exists(backupPath));
			// The original is renamed, not copied, so the writer creates a fresh file at savePath.
			File.Move(savePath, backupPath);
			StatusForm.GetInstance().AppendLine("Backed up " + savePath + " to " + backupPath + ".");
		}

		public void ShowWaitCursor() {
			// Called from a worker thread, the method re-invokes itself on the UI thread, because
			// the form's Cursor must be set on the thread that owns it.
			if (InvokeRequired) {
				Invoke(new MethodInvoker(ShowWaitCursor));
				return;
			}
			Cursor = Cursors.WaitCursor;
		}

		public void ShowDefaultCursor() {
			if (InvokeRequired) {
				Invoke(new MethodInvoker(ShowDefaultCursor));
				return;
			}
			Cursor = Cursors.Default;
		}

		private static string digitsOnly(string text) {
			string digits = "";
			foreach (char c in text) {
				// char.IsNumber keeps every numeric character and drops separators. For example,
				// "12:05:33" gives "120533".
				if (char.IsNumber(c)) {
					digits += c;
				}
			}
			return digits;
		}

		private void writeSaveFile() {
			// The status form's SetProgressValue is passed as the progress callback, so progress
			// from the writer moves the bar set up in saveFile.
			SaveWriter.Write(savePath, saveRoot.Root, new ProgressCallback(StatusForm.GetInstance().SetProgressValue), 100);
		}

		// ----

		private void handleRefresh(long flags) {
			// The steps run in a fixed order, and several of them add flags that later steps
			// check, so a step that adds a flag must come before the step that handles it.
			// Example: Selection alone triggers the scroll and commander marks, then buttons, tab
			// titles, info, leader, status and overview.
			if ((flags & RefreshFlags.Tree) == RefreshFlags.Tree) {
				buildFormationTree();
			}
			if ((flags & RefreshFlags.Unsaved) == RefreshFlags.Unsaved) {
				markUnsaved();
			}
			if ((flags & RefreshFlags.Search) == RefreshFlags.Search) {
				// Changing the search data ends the current search walk, and Buttons is added so
				// paste and undo are enabled again from the now inactive history.
				selectionHistory.Deactivate();
				flags |= RefreshFlags.Buttons;
			}
			if ((flags & RefreshFlags.Areas) == RefreshFlags.Areas) {
				OperationalAreas.Rebuild();
				// After the operational areas are rebuilt, each theatre's back colour is updated
				// from them.
				foreach (Unit theatre in UnitQueries.FilterByType(country.GetUnitPool(), FormationType.theatre)) {
					theatre.UpdateBackColor();
				}
			}
			if ((flags & RefreshFlags.Highlights) == RefreshFlags.Highlights) {
				foreach (Unit unit in country.GetOrderedUnits()) {
					unit.ShowBadges = false;
				}
			}
			if ((flags & RefreshFlags.ModeRefresh) == RefreshFlags.ModeRefresh) {
				// The flag is set before the View step below, so buildView builds the overlay
				// view, and buildOverlayView then resets it.
				showSupply = true;
			}
			if ((flags & RefreshFlags.View) == RefreshFlags.View) {
				// buildView replaces detailsPanel, so the selection container is filled again on
				// the new panel.
				buildView();
				// The view's selection map shows the units still selected.
				detailsPanel.SelectionContainer.ClearChildren();
				detailsPanel.SelectionContainer.AddChildren(selectedUnits);
				flags = flags | RefreshFlags.Layout | RefreshFlags.PrimaryMap | RefreshFlags.InfoPanel | RefreshFlags.LeaderPanel;
			}
			if ((flags & RefreshFlags.Selection) == RefreshFlags.Selection) {
				// The selection panel follows the selection, also when units left it; after a
				// Clear showing a unit is skipped.
				scrollToSelection();
				if (pendingChange != RefreshMode.Clear) {
					lbLeaders.SelectedUnit = selectedUnits.Count > 0 ? selectedUnits[0] : null;
				}
				if (selectedUnits.Count > 0) {
					// The first selected unit gets Primary and every other one Secondary, so exactly one
					// unit is the primary one.
					selectedUnits[0].Commander = GridMode.Primary;
					for (int i = 1; i < selectedUnits.Count; i++) {
						selectedUnits[i].Commander = GridMode.Secondary;
					}
				}
				flags |= RefreshFlags.Buttons | RefreshFlags.TabTitles | RefreshFlags.InfoPanel | RefreshFlags.LeaderPanel | RefreshFlags.Overview | RefreshFlags.Status;
			}
			if ((flags & RefreshFlags.Buttons) == RefreshFlags.Buttons) {
				// This runs after the Search and Selection steps because both of them add the
				// Buttons flag.
				updateSelectedUnitsUI();
			}
			if ((flags & RefreshFlags.Maps) == RefreshFlags.Maps) {
				// Maps expands into MiniMaps and Overview, which are both checked further down.
				flags = flags | RefreshFlags.MiniMaps | RefreshFlags.Overview;
			}
			if ((flags & RefreshFlags.TabTitles) == RefreshFlags.TabTitles) {
				updateTabTitles();
			}
			if ((flags & RefreshFlags.Layout) == RefreshFlags.Layout) {
				refreshLayout();
			}
			if ((flags & RefreshFlags.PrimaryMap) == RefreshFlags.PrimaryMap) {
				refreshMap(primaryMap);
			}
			if ((flags & RefreshFlags.MiniMaps) == RefreshFlags.MiniMaps) {
				refreshMiniMaps();
			}
			if ((flags & RefreshFlags.CenterDetailMap) == RefreshFlags.CenterDetailMap) {
				centerDetailMap();
			}
			if ((flags & RefreshFlags.CenterPrimaryMap) == RefreshFlags.CenterPrimaryMap) {
				centerPrimaryMap();
			}
			if ((flags & RefreshFlags.InfoPanel) == RefreshFlags.InfoPanel) {
				refreshInfoPanel();
			}
			if ((flags & RefreshFlags.LeaderPanel) == RefreshFlags.LeaderPanel) {
				refreshLeaderPanel();
			}
			if ((flags & RefreshFlags.Status) == RefreshFlags.Status) {
				refreshStatus();
			}
			if ((flags & RefreshFlags.Overview) == RefreshFlags.Overview) {
				refreshOverview();
			}
		}

		private void centerPrimaryMap() {
			// The item nearest the centre of the root is chosen. Example: root AbsoluteX 0 and
			// Width 800 give x = 400. It is scrolled into view only when hidden; with no item at
			// all the map scrolls to the origin.
			IUnitRecord item = primaryMap.GetRoot().FindNearestItem(primaryMap.GetRoot().AbsoluteX() + primaryMap.GetRoot().Width() / 2, primaryMap.GetRoot().AbsoluteY() + primaryMap.GetRoot().Height() / 2);
			if (item != null) {
				if (!item.IsInView()) {
					primaryMap.ShowItem(item, AttackKind.Ranged, true);
				}
			} else {
				primaryMap.ScrollTo(0, 0, false, true);
			}
		}

		private void centerDetailMap() {
			// In the Detail view the detail map always goes back to the origin, without searching
			// for an item.
			if (currentView == FilterCategory.Detail) {
				detailMap.ScrollTo(0, 0, false, true);
				return;
			}
			IUnitRecord item = detailMap.GetRoot().FindNearestItem(detailMap.GetRoot().AbsoluteX() + detailMap.GetRoot().Width() / 2, detailMap.GetRoot().AbsoluteY() + detailMap.GetRoot().Height() / 2);
			if (item != null) {
				if (!item.IsInView()) {
					detailMap.ShowItem(item, AttackKind.Siege, true);
				}
			} else {
				detailMap.ScrollTo(0, 0, false, true);
			}
		}

		// ----

		private void updateSelectedUnitsUI() {
			// Most actions need at least one selected unit; the import and zoom-reset buttons copy
			// the export button, which has the same value.
			bool b = selectedUnits.Count > 0;
			aboutButton.Enabled = b;
			filterButton.Enabled = b;
			settingsButton.Enabled = b;
			zoomInButton.Enabled = b;
			exportButton.Enabled = b;
			importButton.Enabled = exportButton.Enabled;
			zoomResetButton.Enabled = exportButton.Enabled;
			printPreviewButton.Enabled = b;
			alignButton.Enabled = b;
			helpButton.Enabled = b;
			compactButton.Enabled = b;

			// The outliner filter is turned off, and shown in system colours, only in the Overlay
			// view.
			if (currentView != FilterCategory.Overlay) {
				((ToolStripItem)outlinerFilter).Enabled = true;
				outlinerFilter.SetBackColor(Color.DeepSkyBlue);
				outlinerFilter.SetSelectedBackColor(Color.DodgerBlue);
			} else {
				((ToolStripItem)outlinerFilter).Enabled = false;
				outlinerFilter.SetBackColor(SystemColors.ControlLight);
				outlinerFilter.SetSelectedBackColor(SystemColors.ControlDark);
			}

			updateViewButtons();

			// ----------------------------------

			newButton.Enabled = currentView == FilterCategory.Standard;
			// Paste and undo both depend on the search history having a current entry.
			pasteButton.Enabled = !(selectionHistory.Current() == null);
			undoButton.Enabled = pasteButton.Enabled;

			distributeButton.Enabled = AppSettings.Settings.EnableDivisionFactory == RuleEnforcement.Relaxed;
			collapseButton.Enabled = b && UnitQueries.ContainsHq(selectedUnits);
			ungroupButton.Enabled = b;
			mergeButton.Enabled = UnitQueries.ContainsCagGroup(selectedUnits);
			// The lock action is enabled only when expeditionary actions are Relaxed and the
			// selection is not empty.
			lockButton.Enabled = AppSettings.Settings.EnableExpeditionaryActions != RuleEnforcement.Relaxed ? false : b;

			// Apply depends on pendingUnits, not on the selection.
			applyButton.Enabled = pendingUnits.Count > 0;
		}

		// ----

		private void generateFilterSets() {
			string dataDirectory = AssetLoader.GetStoragePath();

			string defaultFilterSet_FileName = "fs_default.xml";
			// The default and custom files are each created in their own try block, so a failure
			// on one still lets the other be created.
			try {
				if (!File.Exists(Path.Combine(dataDirectory, defaultFilterSet_FileName))) {
					AppLog.Logger.Info("Creating default filter set");
					FilterManager.createDefaultFilterSet(dataDirectory, defaultFilterSet_FileName);
				}
			} catch (Exception exception) {
				string message = "Creating default filter set failed";
				StatusForm.GetInstance().AppendLine(message);
				AppLog.Logger.ErrorException(message, exception);
			}

			string customFilterSet_FileName = "fs_custom.xml";
			try {
				if (!File.Exists(Path.Combine(dataDirectory, customFilterSet_FileName))) {
					AppLog.Logger.Info("Creating custom filter set");
					FilterManager.createDefaultFilterSet(dataDirectory, customFilterSet_FileName);
				}
			} catch (Exception exception) {
				string message = "Creating custom filter set failed";
				StatusForm.GetInstance().AppendLine(message);
				AppLog.Logger.ErrorException(message, exception);
			}

			// If loading the configured set throws, the fallback order is the custom set, then the
			// default set, then a new empty temporary set, each failure being logged and shown.
			try {
				FilterManager.load(dataDirectory, Path.GetFileName(InternalSettings.Settings.FilterSet));
				AppLog.Logger.Info("Loaded " + FilterManager.Filters.Count + " filters from " + FilterManager.FileName);
			} catch (Exception exception) {
				try {
					string message = "Loading " + InternalSettings.Settings.FilterSet + " failed - falling back to custom filter set";
					StatusForm.GetInstance().AppendLine(message);
					AppLog.Logger.ErrorException(message, exception);
					FilterManager.load(dataDirectory, customFilterSet_FileName);
				} catch (Exception exception2) {
					try {
						string message = "Loading " + InternalSettings.Settings.FilterSet + " failed - falling back to default filter set";
						StatusForm.GetInstance().AppendLine(message);
						AppLog.Logger.ErrorException(message, exception2);
						FilterManager.load(dataDirectory, defaultFilterSet_FileName);
					} catch (Exception exception3) {
						string message = "Loading default filter set failed - falling back to empty filter set";
						StatusForm.GetInstance().AppendLine(message);
						AppLog.Logger.ErrorException(message, exception3);
						FilterManager.createEmptyFilterSet(dataDirectory, "Filters_Temporary.xml");
					}
				}
			}

			// The setting is set to the file that actually loaded, so the next start uses it
			// directly.
			InternalSettings.Settings.FilterSet = FilterManager.FileName;
			InternalSettings.Save();
		}

		private static void lookUpHoI3Path() {
			AppLog.Logger.Info("Looking for HoI3 root path in registry");
			string hoi3RootPath = findHoi3RootPath();
			// A found path is added only when it is non-empty and not already in the collection,
			// which keeps duplicates out.
			if (hoi3RootPath != null && hoi3RootPath.Length > 0 && !PathSettings.Settings.RootPathCollection.Contains(hoi3RootPath)) {
				PathSettings.Settings.RootPathCollection.Add(hoi3RootPath);
				PathSettings.Save();
			}
			// The look-up option is switched off even when no path was found.
			AppSettings.Settings.LookUpHoi3Path = YesNoOption.No;
			AppSettings.Save();
		}

		// ----

		private void buildView() {
			// In any view other than Standard or Detail, the overlay is rebuilt only when
			// showSupply is set; otherwise the current detailsPanel stays as it is.
			if (currentView == FilterCategory.Standard) {
				buildStandardView();
			} else if (currentView == FilterCategory.Detail) {
				buildDetailView();
			} else if (showSupply) {
				buildOverlayView();
			}
		}

		private void buildStandardView() {
			// All units are prepared before a new view is built from them. modeNames is indexed by
			// the int value of the sort mode.
			Unit.PrepareAll(country.GetUnits());
			if (primarySort == FilterMode.Hierarchy) {
				detailsPanel = new HierarchyView(createViewContext(), createSymbolSheet());
			} else {
				detailsPanel = new FlatView(createViewContext(), createSymbolSheet());
			}
			commandSetSecondary.SetText("Mode: " + modeNames[(int)primarySort]);
		}

		private MapViewContext createViewContext() {
			MapViewContext context = new MapViewContext();
			// With pinned units only they reach the view; new lists are built and the country's
			// lists stay untouched.
			if (unitsPinned) {
				context.AllElements = onlyShowEnabled(country.GetSortedUnits());
				context.VisibleElements = onlyShowEnabled(country.GetUnitPool());
			} else {
				context.AllElements = country.GetSortedUnits();
				context.VisibleElements = country.GetUnitPool();
			}
			context.SelectedElements = country.Units;
			context.PrimaryFilter = defaultStance;
			context.SecondaryFilter = lastStance;
			context.TertiaryFilter = dragMode;
			// The cell sizes are scaled before they are assigned, so the context gets the current
			// zoom sizes.
			scaleCellSizes();
			context.ZoomSizes = scaledCellSizes;
			context.LayoutTabs = tabControl;
			context.OobTab = detailTab;
			// Only Grid, Radial and Chain set a layout; any other secondarySort leaves MapPanel
			// unset.
			if (secondarySort == FilterMode.Grid) {
				context.MapPanel = new LayoutBase();
			} else if (secondarySort == FilterMode.Radial) {
				context.MapPanel = new RadialLayout();
			} else if (secondarySort == FilterMode.Chain) {
				context.MapPanel = new ChainLayout();
			}
			return context;
		}

		private SymbolSheet createSymbolSheet() {
			// Each symbol slot of the sheet is bound to one of the form's map views.
			SymbolSheet symbolSheet = new SymbolSheet();
			symbolSheet.ArmySymbols = detailMap;
			symbolSheet.ArmySymbolsAlt = detailView;
			symbolSheet.NavySymbols = lastMap;
			symbolSheet.NavySymbolsAlt = secondaryMap;
			symbolSheet.AirSymbols = tertiaryMap;
			symbolSheet.AirSymbolsAlt = quaternaryMap;
			symbolSheet.ArmyFlags = mapLeft;
			symbolSheet.ArmyFlagsAlt = mapRight;
			symbolSheet.SupplySymbols = mapPreview;
			symbolSheet.SupplySymbolsAlt = mapOverview;
			symbolSheet.FuelSymbols = mapInset;
			return symbolSheet;
		}

		private static List<Unit> onlyShowEnabled(List<Unit> units) {
			// Units whose Selected is true are kept in their original order; empty input gives an
			// empty list.
			List<Unit> result = new List<Unit>();
			foreach (Unit unit in units) {
				if (unit.Selected) {
					result.Add(unit);
				}
			}
			return result;
		}

		private void buildDetailView() {
			Unit.PrepareAll(country.GetUnits());
			// A detailMode other than these four leaves the previous detailsPanel in place,
			// although the mode label is still updated.
			switch (detailMode) {
				case FilterMode.Summary:
					detailsPanel = new SummaryView(createViewContext(), createSymbolSheet());
					break;
				case FilterMode.Breakdown:
					detailsPanel = new BreakdownView(createViewContext(), createSymbolSheet());
					break;
				case FilterMode.Comparison:
					detailsPanel = new ComparisonView(createViewContext(), createSymbolSheet());
					break;
				case FilterMode.Timeline:
					detailsPanel = new TimelineView(createViewContext(), createSymbolSheet());
					break;
			}
			commandSetSecondary.SetText("Mode: " + modeNames[(int)detailMode]);
		}

		private void buildOverlayView() {
			Unit.PrepareAll(country.GetUnits());
			detailsPanel = new ProvinceOverlay(createViewContext(), createSymbolSheet());
			// showSupply is reset here, so later View refreshes skip the overlay rebuild until a
			// ModeRefresh sets it again.
			showSupply = false;
			commandSetSecondary.SetText("Mode: " + modeNames[(int)secondarySort]);
		}

		internal static void drawCrosshair(Graphics graphics, Size size) {
			// Two red bars 8 pixels thick and 120 pixels long cross at the centre. Example: for
			// size 200×100 the horizontal bar covers x 40 to 160 and y 46 to 54.
			Point center = new Point(size.Width / 2, size.Height / 2);
			graphics.FillRectangle(Brushes.Red, center.X - 4, center.Y - 60, 8, 120);
			graphics.FillRectangle(Brushes.Red, center.X - 60, center.Y - 4, 120, 8);
		}

		private void fillLeaderListing() {
			// This method can run as background work, so it re-invokes itself on the UI thread
			// before setting the list's leaders.
			if (InvokeRequired) {
				Invoke(new MethodInvoker(fillLeaderListing));
				return;
			}
			StatusForm.GetInstance().AppendLine("Building leader table");
			AppLog.Logger.Info("Building leader table");
			lbLeaders.DisplayLeaders = country.Leaders;
		}

		// ----

		private void addLogEntry(string text, Unit unit, Unit otherUnit, LogLevel level) {
			ensureInitialized();
			LogEntry entry = new LogEntry(text, unit, otherUnit, level);
			// New entries go in at index 0 and become current, so the newest entry is at the top.
			dataBindings.Insert(0, entry);
			dataBindings.MoveFirst();
			// New entries go to the top, so the oldest bottom entry is dropped once the count
			// passes the log's entry limit.
			if (dataBindings.Count > lbLog.GetEntryLimit()) {
				dataBindings.RemoveAt(dataBindings.Count - 1);
			}
			// The message colour comes from paletteColors, indexed by the int value of the entry's
			// level.
			commandSetPrimary.ShowMessage(entry.Text(), paletteColors[(int)entry.Level()]);
			if (InternalSettings.Settings.VerboseLogging == YesNoOption.Yes) {
				AppLog.Logger.Debug(entry.Text());
			}
		}

		private void addLogEntries(ActionLog log) {
			ensureInitialized();
			// entries[0] is treated as the latest: the first entries up to the log's entry limit
			// are inserted at the top, the last of them first, so entries[0] ends on top; the list
			// is trimmed to that limit afterwards.
			List<LogEntry> entries = log.GetEntries(999999);
			if (entries.Count > 0) {
				LogEntry latest = entries[0];
				commandSetPrimary.ShowMessage(latest.Text(), paletteColors[(int)latest.Level()]);
			}
			// Example: 5 entries with a limit of 3 gives start 2, so entries[2], [1] and [0] are
			// inserted in that order and entries[0] ends on top. With no entries, start is -1 and
			// the loop is skipped.
			int start = Math.Min(entries.Count, lbLog.GetEntryLimit()) - 1;
			for (int i = start; i >= 0; i--) {
				LogEntry entry = entries[i];
				dataBindings.Insert(0, entry);
				if (InternalSettings.Settings.VerboseLogging == YesNoOption.Yes) {
					AppLog.Logger.Debug(entry.Text());
				}
			}
			while (dataBindings.Count > lbLog.GetEntryLimit()) {
				dataBindings.RemoveAt(dataBindings.Count - 1);
			}
			dataBindings.MoveFirst();
		}

		// ----

		private void adjustView(Unit unit, OrderKind orderKind, bool selectTab) {
			if (unit != null) {
				// A null unit is ignored, and the marker overload ignores a null marker from
				// getMarker.
				adjustView(getMarker(unit), orderKind, selectTab);
			}
		}

		private void adjustView(FormationMarker marker, OrderKind orderKind, bool selectTab) {
			if (marker != null) {
				MapView view = marker.View();
				// The secondary tab that matches the marker's map view is selected; a view not in
				// this list leaves the tab unchanged.
				if (selectTab) {
					if (view == secondaryMap) {
						secondaryTabs.SelectedTab = tabGeneral;
					} else if (view == tertiaryMap) {
						secondaryTabs.SelectedTab = tabOrders;
					} else if (view == quaternaryMap) {
						secondaryTabs.SelectedTab = tabMoves;
					} else if (view == mapLeft) {
						secondaryTabs.SelectedTab = tabTargets;
					} else if (view == mapRight) {
						secondaryTabs.SelectedTab = tabTerritory;
					} else if (view == mapPreview) {
						secondaryTabs.SelectedTab = defaultTab;
					} else if (view == mapOverview) {
						secondaryTabs.SelectedTab = tabRoutes;
					} else if (view == mapInset) {
						secondaryTabs.SelectedTab = tabNotes;
					}
				}
				// && binds tighter than ||: Center always scrolls, while IfHidden scrolls only
				// when AdjustView is Yes and the marker is out of view.
				if (orderKind == OrderKind.Center || AppSettings.Settings.AdjustView == YesNoOption.Yes && orderKind == OrderKind.IfHidden && !marker.IsInView()) {
					view.ShowItem(marker, AttackKind.Siege, false);
				}
			}
		}

		private void highlightUnit(Unit unit, bool showNames) {
			// The unit is recorded in checkedFormations so clearHighlights can undo the badge, and
			// it is redrawn at once so the change shows.
			checkedFormations.Add(unit);
			unit.ShowBadges = true;
			unit.ShowNames = showNames;
			redrawUnit(unit);
		}

		private void clearHighlights() {
			List<Unit> allUnits = country.GetSortedUnits();
			// Units no longer in the country are skipped but still dropped from the list by the
			// Clear below.
			foreach (Unit unit in checkedFormations) {
				if (allUnits.Contains(unit)) {
					unit.ShowBadges = false;
					redrawUnit(unit);
				}
			}
			checkedFormations.Clear();
		}

		#endregion
	}
}
