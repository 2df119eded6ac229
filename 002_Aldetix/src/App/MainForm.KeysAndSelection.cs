/*
 * Routes keyboard shortcuts, mouse clicks, toolbar and menu events on the main form to unit,
 * leader, map and view actions. Most actions work on the shared selectedUnits list: with Shift on
 * the whole list, without it on its first unit only. Map clicks keep a second set, pendingUnits,
 * where each unit's ShowDetails flag marks that it is already a member. After changing state,
 * handlers call handleRefresh with the flags of the views that need redrawing. The secondaryTabs
 * control is moved between the detail split panel and a detached window, and BuildTabPages creates
 * its pages and maps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Aldetix.Common.DataTypes;
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Core;
using static Aldetix.Hoi3.Art.ColorSettings;
using App.Units;
using App.Events;
using C;
using FilterEditor;

namespace App{
public partial class MainForm: Form{
private void HandleShortcutKey(object sender, KeyEventArgs e){switch (e.KeyCode){case Keys.A:if (e.Control){SelectAllUnits();}else if (e.Shift){AttachUnits(selectedUnits);}else{SetPickMode(MapViewFilter.Attach);}break;case Keys.B:if (selectedUnits.Count > 0){if (e.Shift){RebaseSelectedUnits();}else{SetPickMode(MapViewFilter.Rebase);}}break;case Keys.C:if (e.Control){if (selectedUnits.Count > 0){tabControl.SelectedTab = mapTab;lbLeaders.OnLeaderSelected(selectedUnits[0].AssignedLeader);}}else if (e.Shift){adjustView(GetFocusedUnit(), OrderKind.Center, true);}else if (selectedUnits.Count > 0){adjustView(selectedUnits[0], OrderKind.Center, true);}break;case Keys.D:DetachUnits(selectedUnits, true);break;case Keys.E:if (e.Shift){ExplodeUnits(selectedUnits);}else if (selectedUnits.Count > 0){ExplodeUnits(selectedUnits[0].AsList());}break;case Keys.F:if (e.Control){DoSearch();}else if (e.Shift){ShowOptionsDialog();}else{ToggleInfoArea();}break;case Keys.H:SetHqAiAndStance(selectedUnits, !e.Shift);break;case Keys.I:switch (Unit.DisplayMode){case Unit.DisplayMode2.Strength:Unit.DisplayMode = Unit.DisplayMode2.StrengthOrganisation;break;case Unit.DisplayMode2.StrengthOrganisation:Unit.DisplayMode = Unit.DisplayMode2.SuppliesFuel;break;case Unit.DisplayMode2.SuppliesFuel:Unit.DisplayMode = Unit.DisplayMode2.Attack;break;case Unit.DisplayMode2.Attack:Unit.DisplayMode = Unit.DisplayMode2.Strength;break;default:throw new UnknownValueException("Unkown InfoAreaMode: " + Unit.DisplayMode);}pendingChange = RefreshMode.Replace;handleRefresh(RefreshFlags.ModeRefresh | RefreshFlags.InfoPanel | RefreshFlags.Selection | RefreshFlags.Status | RefreshFlags.View);break;case Keys.K:if (e.Shift){DisbandUnits(selectedUnits);}else if (selectedUnits.Count > 0){DisbandUnits(selectedUnits[0].AsList());}break;case Keys.L:if (e.Shift){LocateUnits(selectedUnits, true);}else if (selectedUnits.Count > 0){LocateUnits(selectedUnits[0].AsList(), true);}break;case Keys.M:if (e.Shift){SetFilterCategory(currentView);}else if ((int)currentView < 2){SetFilterCategory(currentView + 1, FilterMode.Cycle);}else{SetFilterCategory(FilterCategory.Standard, FilterMode.Cycle);}break;case Keys.N:TogglePinnedView();break;case Keys.P:if (e.Shift){DeployUnits();}else if (pendingUnits.Count > 0){SetPickMode(MapViewFilter.Place);}break;case Keys.Q:if (e.Shift){AutoRenameUnits(selectedUnits, true, false);}else if (selectedUnits.Count > 0){AutoRenameUnits(selectedUnits[0].AsList(), true, true);}break;case Keys.R:if (selectedUnits.Count > 0){if (e.Shift){AutoRenameElements(selectedUnits, true, false);}else{AutoRenameElements(selectedUnits[0].AsList(), true, true);}}break;case Keys.S:selectUnit(selectionHistory.GetResults(), e.Control, true, false, true);break;case Keys.T:if (e.Shift){AttachToTheatre(selectedUnits);}else{ShowTheatreOverview();}break;case Keys.V:if (e.Shift){AttachToNearest(selectedUnits);}else{ExpandSelection(selectedUnits);}break;case Keys.W:StatusLog.SetInfo("Manpower left: " + country.GetManpower().ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));break;case Keys.X:if (selectedUnits.Count > 0){if (e.Control){SelectUnitList(selectedUnits, true);}else{SelectUnitList(selectedUnits[0].AsList(), true);if (e.Shift && selectedUnits.Count > 0){adjustView(selectedUnits[0], OrderKind.Center, true);}}}break;case Keys.Y:case Keys.Z:if (e.Shift){ClearUnitFlags();}else{ToggleUnitFlags(selectedUnits);}break;case Keys.Back:selectUnit(selectedUnits, false, true, true, true);break;case Keys.Delete:unselectUnit(selectedUnits, false);handleRefresh(RefreshFlags.Selection | RefreshFlags.Status);break;case Keys.Escape:CancelPickMode();break;case Keys.Next:if (e.Shift){SelectNextGroup(true);}else{SelectNextUnit(true);}break;case Keys.Prior:if (e.Shift){SelectPreviousGroup(true);}else{SelectPreviousUnit(true);}break;case Keys.Space:ShowDeployPanel();break;case Keys.D1:if (e.Shift){tabControl.SelectedTab = selectedTab;}else{secondaryTabs.SelectedTab = tabGeneral;}break;case Keys.D2:if (e.Shift){tabControl.SelectedTab = listTab;}else{secondaryTabs.SelectedTab = tabOrders;}break;case Keys.D3:if (e.Shift){tabControl.SelectedTab = mapTab;}else{secondaryTabs.SelectedTab = tabMoves;}break;case Keys.D4:if (e.Shift){if (tabControl.Contains(detailTab)){tabControl.SelectedTab = detailTab;}}else{secondaryTabs.SelectedTab = tabTargets;}break;case Keys.D5:secondaryTabs.SelectedTab = tabTerritory;break;case Keys.D6:secondaryTabs.SelectedTab = defaultTab;break;case Keys.D7:secondaryTabs.SelectedTab = tabRoutes;break;case Keys.D8:secondaryTabs.SelectedTab = tabNotes;break;case Keys.F1:OpenUrl(ManualUrl);break;case Keys.F2:ShowDetachedMapWindow();break;case Keys.F3:if (currentView == 0){toggleRightPanel();}break;case Keys.F4:sidePanel.Visible = !sidePanel.Visible;break;case Keys.F5:if (mainToolbar != null){mainToolbar.Visible = !mainToolbar.Visible;}break;case Keys.F11:Bitmap image = CaptureMapImage();if (e.Shift){SaveBitmap(image);}else{CopyBitmapToClipboard(image);}break;case Keys.F12:ShowStatistics();break;case Keys.OemBackslash:if (e.Shift){bool allLayers = (e.Modifiers & Keys.Control) == Keys.Control;SelectFlaggedUnits(allLayers);}else{SetUnitFlags(selectedUnits, true);}break;case Keys.Oemcomma:case Keys.OemPeriod:bool backwards = e.KeyCode == Keys.Oemcomma;if (e.Shift){CycleLevel(backwards);}else{DoSelectionOfSearchResultsNext(backwards);}break;}
}
/// <summary>
/// The right panel is collapsed first if it is open. Adding secondaryTabs to the new 400 by 800
/// form takes the control out of its current WinForms parent. ReattachPanelOnClose puts it back
/// when that window closes.
/// </summary>
private void ShowDetachedMapWindow(){if (!this.detailSplit.Panel2Collapsed){toggleRightPanel();}Form detachedForm = new Form();detachedForm.FormClosing += new FormClosingEventHandler(ReattachPanelOnClose);detachedForm.Controls.Add(this.secondaryTabs);detachedForm.Size = new Size(400, 800);detachedForm.Show();
}
/// <summary>
/// Re-adding the tabs reparents them from the closing form before it disposes its controls.
/// toggleRightPanel then reopens the panel.
/// </summary>
private void ReattachPanelOnClose(object sender, FormClosingEventArgs e){this.detailSplit.Panel2.Controls.Add(secondaryTabs);toggleRightPanel();
}
/// <summary>
/// The action log takes the focus as the mouse enters it and, as ExpandLogOnMouseOver says, widens
/// its pane by PaneWidth to the right until the mouse leaves it (CollapseLog).
/// </summary>
private void HandleRefreshRequest(object sender, EventArgs e){FocusSender(sender, e);if (AppSettings.Settings.ExpandLogOnMouseOver == YesNoOption.Yes){collapsedLogWidth = mainSplit.SplitterDistance;mainSplit.SplitterDistance += PaneWidth;}
}
/// <summary>
/// Holds the splitter distance from before the log pane was widened. A value of 0 means the pane is
/// not widened.
/// </summary>
private int collapsedLogWidth;
/// <summary>
/// Restores the stored width and resets it to 0, so a second call does nothing. For example, with
/// 300 stored, the splitter goes back to 300 and a later call leaves it there.
/// </summary>
private void CollapseLog(object sender, EventArgs e){if (collapsedLogWidth > 0){mainSplit.SplitterDistance = collapsedLogWidth;collapsedLogWidth = 0;}
}
/// <summary>
/// Each log row is two pixels taller than the log font, so a 13 pixel font gives 15 pixel rows.
/// </summary>
private void MeasureListItem(object sender, MeasureItemEventArgs e){e.ItemHeight = lbLog.Font.Height + 2;
}
/// <summary>
/// All three controls are set 40 pixels narrower than the detail map, so a 640 pixel map gives 600.
/// The null check on commandSetPrimary alone decides whether all three calls run.
/// </summary>
private void ResizeChartsToWidth(object sender, EventArgs e){if (commandSetPrimary != null){commandSetPrimary.SetWidth(detailMap.Width - 40);commandSetSecondary.SetWidth(detailMap.Width - 40);StatusLog.SetWidth(detailMap.Width - 40);}
}
/// <summary>
/// Renames the elements of the first selected unit only, and does nothing when the selection is
/// empty. The last argument is false here, while the plain R key passes true.
/// </summary>
private void OnFirstUnitSelected(object sender, EventArgs e){if (selectedUnits.Count > 0){AutoRenameElements(selectedUnits[0].AsList(), true, false);}
}
/// <summary>
/// A right click renames elements across the whole selection, not just the first unit.
/// </summary>
private void OnRightClickSelectUnits(object sender, MouseEventArgs e){if (e.Button == MouseButtons.Right){AutoRenameElements(selectedUnits, true, false);}
}
/// <summary>
/// Holding Control gives a fine step of 10 instead of 100. Up and Left negate the step to scroll
/// the other way. Other keys pass through untouched.
/// </summary>
private void ScrollMapWithArrowKeys(object sender, KeyEventArgs e){switch (e.KeyCode){case (Keys.Down):int downStep = ((e.Modifiers & Keys.Control) == Keys.Control) ? 10 : 100;detailMap.ScrollVertical(downStep);break;case (Keys.Up):int upStep = ((e.Modifiers & Keys.Control) == Keys.Control) ? 10 : 100;detailMap.ScrollVertical(-upStep);break;case (Keys.Right):int rightStep = ((e.Modifiers & Keys.Control) == Keys.Control) ? 10 : 100;detailMap.ScrollHorizontal(rightStep);break;case (Keys.Left):int leftStep = ((e.Modifiers & Keys.Control) == Keys.Control) ? 10 : 100;detailMap.ScrollHorizontal(-leftStep);break;}
}
/// <summary>
/// Explodes only the first selected unit, and does nothing when the selection is empty.
/// </summary>
private void ApplyFirstUnitTarget(object sender, EventArgs e){if (selectedUnits.Count > 0){ExplodeUnits(selectedUnits[0].AsList());}
}
/// <summary>
/// A right click explodes every selected unit at once.
/// </summary>
private void OnRightClickDeselectUnits(object sender, MouseEventArgs e){if (e.Button == MouseButtons.Right){ExplodeUnits(selectedUnits);}
}
/// <summary>
/// Only undeployed divisions of a single brigade (the free brigades), sorted by name, are offered
/// to the factory dialog. A full refresh follows even when the dialog is cancelled.
/// </summary>
private void ShowUnitTransferDialog(object sender, EventArgs e){using (DivisionFactoryForm factory = new DivisionFactoryForm()){SelectUnitList(selectedUnits, false);secondaryTabs.SelectedTab = tabTerritory;factory.LoadDivisions(UnitQueries.SortByName(UnitQueries.FilterSingleDivisions(country.Units)), country);factory.AddCreatedHandler(new UnitChangedHandler(ReportProducedDivisions));factory.ShowDialog(this);}handleRefresh(RefreshFlags.View | RefreshFlags.LeaderPanel | RefreshFlags.InfoPanel | RefreshFlags.View | RefreshFlags.Maps);
}
/// <summary>
/// The last produced division becomes the log's focus unit. The pinned view is refreshed only in
/// the Bulk category.
/// </summary>
private void ReportProducedDivisions(object sender, ItemsEventArgs e){long flags = RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.Tree | RefreshFlags.Status;if (currentView == FilterCategory.Detail){flags |= RefreshFlags.View;}handleRefresh(flags);{var log = new ActionLog("Divisions produced by Divsion Builder");log.FocusUnit = e.Items[e.Items.Count - 1];foreach (Unit unit in e.Items){log.Changes.Add(new ReportEntry(unit, "Created {1}"));}AddActionResultToHistory(log);addLogEntries(log);}
}
/// <summary>
/// Pick mode is cancelled before the prompt. Answering No leaves the data untouched; otherwise the
/// file named by savePath is reloaded and the history cleared.
/// </summary>
private void RevertToLastSave(object sender, EventArgs e){CancelPickMode();if (hasUnsavedChanges){var answer = MessageBox.Show(this, "There are unsaved changes. Do you really want to revert to the last saved version?", "Unsaved changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question);if (answer == DialogResult.No){return;}}OpenFile(savePath);clearHighlights();
}
/// <summary>
/// Superior is read before Detach so the unit can be returned to it if CreateNewHqs gives null. A
/// unit that had no superior stays detached in that case. When a new HQ is made, the unit is
/// attached to it instead.
/// </summary>
private void AssignUnitToHq(Unit unit, Unit hq, FormationType type){var superior = unit.Superior;unit.Detach();var newHq = CreateNewHqs(hq, type, unit, 1, false);if (newHq != null){AttachUnits(unit.AsList(), newHq, true);}else if (superior != null){superior.Attach(unit);}
}
/// <summary>
/// Passes singleOnly as true, so only the first qualifying HQ gets the dialog.
/// </summary>
private void OnAssignHqStance(object sender, EventArgs e){SetHqAiAndStance(selectedUnits, true);
}
/// <summary>
/// Keeps only HQ units, then drops any HQ whose direct superior is also in the list. The loop runs
/// backwards so RemoveAt does not skip entries. For example, if an HQ and the HQ directly above it
/// are both selected, only the upper one stays. A failure is logged for each HQ that cannot take a
/// plan. Once the dialog's apply-to-all is chosen, the short-circuit skips the dialog and copies
/// its last values to the remaining HQs. With singleOnly, the loop stops after the first HQ
/// whatever the outcome. History is recorded when there is any change or failure.
/// </summary>
private void SetHqAiAndStance(List<Unit> units, bool singleOnly){CancelPickMode();AppLog.Logger.Debug("Action:SetHqAiAndStance");var hqs = new List<Unit>();foreach (Unit unit in units){if (unit.IsHq()){hqs.Add(unit);}}for (var i = hqs.Count - 1; i >= 0; i--){if (hqs[i].Superior != null && hqs.Contains(hqs[i].Superior)){hqs.RemoveAt(i);}}if (hqs.Count > 0){var applyToAll = false;var log = new ActionLog("Change HQ AI Settings");using (var dialog = new AiStanceDialog()){foreach (Unit hq in hqs){if (!hq.CanSetPlan()){log.Failures.Add(new ReportEntry(hq, "AI state/stance for {1} can not be changed while a superior HQ is under AI control"));}else if (applyToAll || dialog.ShowFor(this, "Set AI state/stance for " + hq.Name, hq.PlanActive, (Unit.ElementKind)(hq.Stance), (Unit.CardFormat)(hq.AirStance), (Unit.CardFormat)(hq.NavalStance), applyToAll) == DialogResult.OK){hq.PlanActive = dialog.GetAiControlled();hq.Stance = (int)dialog.GetStance();hq.AirStance = (int)dialog.GetAirStance();hq.NavalStance = (int)dialog.GetNavalStance();if (!applyToAll && dialog.GetApplyToAll()){applyToAll = true;}log.Changes.Add(new ReportEntry(hq, "AI state/stance for {1} was changed"));markUnsaved();}if (singleOnly){break;}}}if (log.Changes.Count > 0){SelectUnitList(log.GetChangedUnits(), false);handleRefresh(RefreshFlags.View | RefreshFlags.Selection | RefreshFlags.Status | RefreshFlags.InfoPanel);}if (log.Changes.Count + log.Failures.Count > 0){AddActionResultToHistory(log);addLogEntries(log);}}else{StatusLog.ShowMessage("No HQ unit selected", paletteColors[1]);}
}
/// <summary>
/// A right click passes singleOnly as false, so the dialog walks through every top-level selected
/// HQ.
/// </summary>
private void OnRightClickClearHqAi(object sender, MouseEventArgs e){if (e.Button == MouseButtons.Right){SetHqAiAndStance(selectedUnits, false);}
}
/// <summary>
/// A click that ends a box selection is ignored. The click point is moved into map coordinates by
/// adding the viewport offset: a click at (50,20) with the viewport at left 200 and top 100 is
/// tested at (250,120). On a marker already shown, a plain click clears all of pendingUnits, while
/// Control removes only that formation.
/// </summary>
private void OnMapLeftClickSelect(object sender, MouseEventArgs e){if (e.Button == MouseButtons.Left && !endsBoxSelection(detailView, e)){var marker = detailView.GetRoot().FindItemAt(e.Location.X + detailView.GetViewport().Left, e.Location.Y + detailView.GetViewport().Top) as FormationMarker;if (marker != null){bool addToSelection = (ModifierKeys & Keys.Control) == Keys.Control;if (!marker.Formation.ShowDetails){SelectUnits(marker.Formation.AsList(), addToSelection);}else if (!addToSelection){DeselectUnits(pendingUnits);}else{DeselectUnits(marker.Formation.AsList());}handleRefresh(RefreshFlags.Highlights | RefreshFlags.Buttons | RefreshFlags.Overview);}}
}
/// <summary>
/// Every item must be a FormationMarker, because the cast throws InvalidCastException for any other
/// record type.
/// </summary>
private void SelectMapItems(List<IUnitRecord> items, bool addToSelection){var units = new List<Unit>();foreach (IUnitRecord item in items){units.Add(((FormationMarker)item).Formation);}SelectUnits(units, addToSelection);
}
/// <summary>
/// Without addToSelection, the current pending set is cleared first, so the new units replace it.
/// </summary>
private void SelectUnits(List<Unit> units, bool addToSelection){if (!addToSelection){DeselectUnits(pendingUnits);}if (units.Count > 0){foreach (Unit unit in units){AddToSelection(unit);}}
}
/// <summary>
/// ShowDetails serves as the membership flag, so a unit already shown is not added to pendingUnits
/// a second time. Commander is switched to GridMode.Secondary at the same time.
/// </summary>
private void AddToSelection(Unit unit){if (!unit.ShowDetails){unit.ShowDetails = true;unit.Commander = GridMode.Secondary;pendingUnits.Add(unit);}
}
/// <summary>
/// Enumerates a copy, so the passed list, which may be pendingUnits itself, can change while units
/// are removed.
/// </summary>
private void DeselectUnits(List<Unit> units){var copy = new List<Unit>(units);foreach (Unit unit in copy){RemoveFromSelection(unit);}
}
/// <summary>
/// Moves are recomputed only when the result is Moved. The status refresh happens every time.
/// </summary>
private void HandleTabClosed(object sender, MapSelectionEventArgs e){if (e.GetResult() == MoveResult.Moved){UpdateMoves();}handleRefresh(RefreshFlags.Status);
}
/// <summary>
/// Remembers the picked rectangle in pickedRegion, then selects every map item inside it. Holding
/// Control adds them to the current selection.
/// </summary>
private void HandleMapItemClick(object sender, RegionKeyEventArgs e){pickedRegion = e.Bounds();SelectMapItems((sender as MapView).GetRoot().GetItemsInRect(e.Bounds()), (e.Keys() & Keys.Control) == Keys.Control);handleRefresh(RefreshFlags.Highlights | RefreshFlags.Buttons | RefreshFlags.Overview);
}
/// <summary>
/// Enters Place pick mode as soon as pendingUnits has anything in it.
/// </summary>
private void OnPinnedUnitsChanged(object sender, EventArgs e){if (pendingUnits.Count > 0){SetPickMode(MapViewFilter.Place);}
}
/// <summary>
/// Does nothing in view 0. When the menu item is unchecked the selection is pinned, and when it is
/// checked, null is passed to unpin.
/// </summary>
private void TogglePinnedView(){if (currentView != 0){SetPinnedUnits(!groupItem.Checked ? selectedUnits : null, true);}
}
/// <summary>
/// A null list means unpin, and a non-null list, even an empty one, means pin. The menu text names
/// the action the next click will take. Selected states are rewritten only when pinning.
/// </summary>
private void SetPinnedUnits(List<Unit> units, bool refresh = true){unitsPinned = !(units == null);groupItem.Checked = unitsPinned;if (unitsPinned){groupItem.Text = "Unpin units and display all";ApplyUnitSelectedState(units);}else{groupItem.Text = "Pin selected units and reduce view";}if (refresh){handleRefresh(RefreshFlags.Maps | RefreshFlags.ModeRefresh | RefreshFlags.View | RefreshFlags.Selection);}
}
/// <summary>
/// Every unit in the country gets a selected state, so units not in the list are cleared. The
/// Contains call makes this quadratic in list size.
/// </summary>
private void ApplyUnitSelectedState(List<Unit> units){foreach (Unit unit in country.GetUnits()){unit.Selected = units.Contains(unit);}
}
/// <summary>
/// Enters Rebase pick mode, so the target is chosen on the map instead of in the dialog that
/// RebaseSelectedUnits shows.
/// </summary>
private void RebaseClick(object sender, EventArgs e){SetPickMode(MapViewFilter.Rebase);
}
/// <summary>
/// A right click opens the rebase dialog directly.
/// </summary>
private void OnRightClickRebase(object sender, MouseEventArgs e){if (e.Button == MouseButtons.Right){RebaseSelectedUnits();}
}
/// <summary>
/// The offered rebase targets depend on whether the selection contains Air and Naval
/// recruit-mode units. The chosen name is looked up again in the Provinces table to get its id.
/// </summary>
private void RebaseSelectedUnits(){using (DeployDialog dialog = new DeployDialog()){bool hasAuto = UnitQueries.HasRecruitMode(selectedUnits, RecruitMode.Air);bool hasManual = UnitQueries.HasRecruitMode(selectedUnits, RecruitMode.Naval);var targets = AssetLoader.MapBuilder.SelectIndex(hasAuto, hasManual);dialog.Initialize("Rebase to", new List<string>(targets.Keys), null);if (dialog.ShowDialog(this) == DialogResult.OK){int provinceId = AssetLoader.MapBuilder.allByLabel[dialog.GetSelectedItem()].ProvinceId;RebaseUnits(selectedUnits, provinceId);}}
}
/// <summary>
/// A right click deploys units instead of opening the deploy panel.
/// </summary>
private void OnRightClickCollapse(object sender, MouseEventArgs e){if (e.Button == MouseButtons.Right){DeployUnits();}
}
/// <summary>
/// Always pins, even when the selection is empty, because the list passed is never null.
/// </summary>
private void OnPinSelectedClicked(object sender, EventArgs e){SetPinnedUnits(selectedUnits);
}
private void OnRightClickDetachUnits(object sender, MouseEventArgs e){if (e.Button == MouseButtons.Right){SendExpeditionaryUnits(selectedUnits);}
}
/// <summary>
/// Checking flatRadio unchecks gridRadio. Unchecking raises the other handler, but its condition is
/// false, so the two handlers do not loop.
/// </summary>
private void OnFirstCheckboxChanged(object sender, EventArgs e){if (flatRadio.Checked){gridRadio.Checked = false;}
}
/// <summary>
/// Mirrors the flatRadio handler, so the two radio buttons exclude each other.
/// </summary>
private void OnSecondCheckboxChanged(object sender, EventArgs e){if (gridRadio.Checked){flatRadio.Checked = false;}
}
/// <summary>
/// Only the tab titles are refreshed when a tab is activated.
/// </summary>
private void HandleTabActivated(object sender, MapSelectionEventArgs e){handleRefresh(RefreshFlags.TabTitles);
}
/// <summary>
/// Rank changes apply to every leader passed in, one step up or down. GoToUnit navigates only to
/// the first leader's assigned unit.
/// </summary>
private void HandleLeaderAction(object sender, LeaderActionArgs e){var leaders = country.FindLeaders(e.GetLeaderIds());LayerKind action = e.GetAction();switch (action){case LayerKind.Assign:AssignLeaders(selectedUnits, leaders, true);break;case LayerKind.Remove:RemoveLeaders(Leader.CollectUnits(leaders), true);break;case LayerKind.Promote:foreach (Leader leader in leaders){SetLeaderRank(leader, leader.Rank + 1);}break;case LayerKind.Demote:foreach (Leader leader in leaders){SetLeaderRank(leader, leader.Rank - 1);}break;case LayerKind.GoToUnit:if (leaders.Count > 0){adjustView(leaders[0].AssignedUnit, OrderKind.Center, true);}break;default:throw new UnknownValueException("Unhandled LeaderActionType: " + e.GetAction());}
}
/// <summary>
/// ensureInitialized runs before expressionExplorer is used. Holding Control is passed on to
/// SelectMatches.
/// </summary>
private void OnRightClickToggleDisplay(object sender, MouseEventArgs e){if (e.Button == MouseButtons.Right){ensureInitialized();expressionExplorer.SelectMatches((ModifierKeys & Keys.Control) == Keys.Control);}
}
/// <summary>
/// The pages are added in the order Theatres, Army groups, Armies, Corps, Divisions, Air, Sea,
/// Brigades. The D1 to D8 keys select tabGeneral, tabOrders, tabMoves, tabTargets, tabTerritory,
/// defaultTab, tabRoutes and tabNotes. So D6 selects Brigades, the last page, and D7 and D8 select
/// Air and Sea. Clearing first lets this run again, and each run points the page and map fields at
/// new controls.
/// </summary>
private void BuildTabPages(){secondaryTabs.TabPages.Clear();secondaryTabs.TabPages.Add(this.CreateTabPage(ref tabGeneral, ref secondaryMap, "Theatres"));secondaryTabs.TabPages.Add(this.CreateTabPage(ref tabOrders, ref tertiaryMap, "Army groups"));secondaryTabs.TabPages.Add(this.CreateTabPage(ref tabMoves, ref quaternaryMap, "Armies"));secondaryTabs.TabPages.Add(this.CreateTabPage(ref tabTargets, ref mapLeft, "Corps"));secondaryTabs.TabPages.Add(this.CreateTabPage(ref tabTerritory, ref mapRight, "Divisions"));secondaryTabs.TabPages.Add(this.CreateTabPage(ref tabRoutes, ref mapOverview, "Air"));secondaryTabs.TabPages.Add(this.CreateTabPage(ref tabNotes, ref mapInset, "Sea"));secondaryTabs.TabPages.Add(this.CreateTabPage(ref defaultTab, ref mapPreview, "Brigades"));
}
/// <summary>
/// Creates one tab page plus its map and writes both back through the ref parameters, so the
/// caller's fields point at the new controls. Every map gets the same context menu, drag-and-drop,
/// scroll and selection handlers.
/// </summary>
private TabPage CreateTabPage(ref TabPage page, ref MapView map, string title){page = new TabPage(title);page.Name = title;map = new MapView{BorderStyle = BorderStyle.FixedSingle,Dock = DockStyle.Fill,};map.SetShowGrid(false);map.SetShowLabels(false);map.SetSelectionColor(Settings.SelectionBoxColor);map.ContextMenuStrip = contextMenu;map.AllowDrop = true;map.MouseEnter += FocusSender;map.KeyDown += new KeyEventHandler(this.ScrollMapWithArrowKeys);map.AddDragStartedHandler(StartDragCursor);map.DragDrop += new DragEventHandler(this.HandleDragDropOnMap);map.DragEnter += new DragEventHandler(this.HandleDragOverMap);map.DragOver += new DragEventHandler(this.HandleDragOverMap);map.GiveFeedback += new GiveFeedbackEventHandler(this.UseCustomDragCursors);map.QueryContinueDrag += new QueryContinueDragEventHandler(this.EndDragCursor);map.MouseClick += new MouseEventHandler(this.OnMapMouseDown);map.MouseMove += new MouseEventHandler(this.HandleMapHover);map.AddSelectionHandler(new EventHandler<MapSelectionEventArgs>(this.OnSelectionEvent));map.AddRegionSelectedHandler(new EventHandler<RegionKeyEventArgs>(this.OnSearchResultPicked));page.Controls.Add(map);return page;}
/// <summary>
/// A right click copies the map image to the clipboard and any other button saves it. This is the
/// reverse of F11, where Shift saves.
/// </summary>
private void OnMapCaptureClick(object sender, MouseEventArgs e){Bitmap image = CaptureMapImage();if (e.Button == MouseButtons.Right){CopyBitmapToClipboard(image);}else{SaveBitmap(image);}
}
/// <summary>
/// BtnTag: left tags the selection, right toggles its tags; the release that opened the drop-down does neither.
/// </summary>
private void OnMouseUpSelectUnits(object sender, MouseEventArgs e){if (sortSplitButton.DropDown.Visible){return;}if (e.Button == MouseButtons.Right){ToggleUnitFlags(selectedUnits);}else{SetUnitFlags(selectedUnits, true);}
}
/// <summary>
/// Holding Control selects flagged units on all layers, the same as Control+Shift+Backslash.
/// </summary>
private void OnControlKeyToggle(object sender, EventArgs e){SelectFlaggedUnits((ModifierKeys & Keys.Control) == Keys.Control);
}
private void OnToggleInfoAreaClicked(object sender, EventArgs e){ToggleInfoArea();
}
/// <summary>
/// When the draw surface is not enabled, the options dialog opens instead of toggling the area.
/// </summary>
private void ToggleInfoArea(){if (drawSurface.IsEnabled()){InfoAreaVisible = !showTerritories;}else{ShowOptionsDialog();}
}
/// <summary>
/// Backed by showTerritories. The setter also updates the toolbar button to match.
/// </summary>
public bool InfoAreaVisible{get{return showTerritories;}set{ApplyInfoAreaVisible(value);}
}
/// <summary>
/// Keeps the button's image, Checked state and Tag all equal to showTerritories.
/// </summary>
private void ApplyInfoAreaVisible(bool visible){showTerritories = visible;refreshButton.Image = (showTerritories ? IconFactory.GetCheckedIcon() : IconFactory.GetUncheckedIcon());refreshButton.Checked = showTerritories;refreshButton.Tag = showTerritories;
}
/// <summary>
/// A right click opens the options dialog.
/// </summary>
private void OnRightClickShowOptions(object sender, MouseEventArgs e){if (e.Button == MouseButtons.Right){ShowOptionsDialog();}
}
/// <summary>
/// Visibility follows the dialog's enabled state only on OK. Cancel leaves it as it was.
/// </summary>
private void ShowOptionsDialog(){if (drawSurface.ShowDialog(this) == DialogResult.OK){InfoAreaVisible = drawSurface.IsEnabled();}
}
/// <summary>
/// The context menu opens only when Shift or Control is held and the cursor, converted to toolbar
/// coordinates, is over stopButton, sortButton or cutButton. In every other case it is cancelled.
/// </summary>
private void OnContextMenuOpening(object sender, CancelEventArgs e){if ((ModifierKeys & Keys.Shift) == Keys.Shift || (ModifierKeys & Keys.Control) == Keys.Control){var item = secondaryToolbar.GetItemAt(secondaryToolbar.PointToClient(MousePosition));if (item != stopButton && item != sortButton && item != cutButton){e.Cancel = true;}}else{e.Cancel = true;}
}
/// <summary>
/// A left click expands the selection and any other button attaches units to the nearest HQ,
/// matching V and Shift+V.
/// </summary>
private void OnMouseClickAction(object sender, MouseEventArgs e){if (e.Button == MouseButtons.Left){ExpandSelection(selectedUnits);}else{AttachToNearest(selectedUnits);}
}
/// <summary>
/// Orders pairs by their second value, ascending, for use as a sort comparison: (a,3) against (b,7)
/// gives -1. Comparing rather than subtracting keeps extreme counts from overflowing.
/// </summary>
private static int CompareByCount(Pair<Unit, int> left, Pair<Unit, int> right){if (left.second < right.second){return -1;}if (left.second > right.second){return 1;}return 0;}
}
}
