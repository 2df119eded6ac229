using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Core;
using App.Units;
using C;
using FilterEditor;

namespace App {

	/// <summary>
	/// Editing the order of battle: the HQ items of the context menu, the edit
	/// buttons, pick modes, attach, detach, rebase, deploy, and the marks of the last result.
	/// </summary>
	public partial class MainForm : Form {

		#region Context menu: create HQs, HQ level, theatre areas

		// A new superior HQ is created under the target's superior, and the target goes under it.
		private void CreateSuperiorTheatreHq(object sender, EventArgs e) {
			AssignUnitToHq(absorbTarget, absorbTarget.Superior, FormationType.theatre);
		}

		private void CreateSuperiorArmyGroupHq(object sender, EventArgs e) {
			AssignUnitToHq(absorbTarget, absorbTarget.Superior, FormationType.armygroup);
		}

		private void CreateSuperiorArmyHq(object sender, EventArgs e) {
			AssignUnitToHq(absorbTarget, absorbTarget.Superior, FormationType.army);
		}

		private void CreateSuperiorCorpsHq(object sender, EventArgs e) {
			AssignUnitToHq(absorbTarget, absorbTarget.Superior, FormationType.corps);
		}

		// New subordinate HQs go under the target, in its province.
		private void CreateSubordinateArmyGroupHq(object sender, EventArgs e) {
			CreateHq(absorbTarget, FormationType.armygroup, absorbTarget);
		}

		private void CreateSubordinateArmyHq(object sender, EventArgs e) {
			CreateHq(absorbTarget, FormationType.army, absorbTarget);
		}

		private void CreateSubordinateCorpsHq(object sender, EventArgs e) {
			CreateHq(absorbTarget, FormationType.corps, absorbTarget);
		}

		// Independent HQs have no superior; they start in the province of the unit clicked on.
		private void CreateIndependentTheatreHq(object sender, EventArgs e) {
			CreateHq(null, FormationType.theatre, absorbTarget);
		}

		private void CreateIndependentArmyGroupHq(object sender, EventArgs e) {
			CreateHq(null, FormationType.armygroup, absorbTarget);
		}

		private void CreateIndependentArmyHq(object sender, EventArgs e) {
			CreateHq(null, FormationType.army, absorbTarget);
		}

		private void CreateIndependentCorpsHq(object sender, EventArgs e) {
			CreateHq(null, FormationType.corps, absorbTarget);
		}

		private void SetHqTheatre(object sender, EventArgs e) {
			ChangeHqLevel(absorbTarget, FormationType.theatre);
		}

		private void SetHqArmyGroup(object sender, EventArgs e) {
			ChangeHqLevel(absorbTarget, FormationType.armygroup);
		}

		private void SetHqArmy(object sender, EventArgs e) {
			ChangeHqLevel(absorbTarget, FormationType.army);
		}

		private void SetHqCorps(object sender, EventArgs e) {
			ChangeHqLevel(absorbTarget, FormationType.corps);
		}

		// The rank in each item's name is the one the level requires (AssetLoader.FormationLevelCounts).
		private void SetTheatreRank4(object sender, EventArgs e) {
			ChangeHqAndLeaderRank(absorbTarget, FormationType.theatre);
		}

		private void SetArmyGroupRank4(object sender, EventArgs e) {
			ChangeHqAndLeaderRank(absorbTarget, FormationType.armygroup);
		}

		private void SetArmyRank3(object sender, EventArgs e) {
			ChangeHqAndLeaderRank(absorbTarget, FormationType.army);
		}

		private void SetCorpsRank2(object sender, EventArgs e) {
			ChangeHqAndLeaderRank(absorbTarget, FormationType.corps);
		}

		private void AbsorbTheatreAreas(object sender, EventArgs e) {
			AbsorbTheatres();
		}

		/// <summary>
		/// Lets the user edit the province ids of the theatre's area. Provinces given to it leave
		/// the areas of the other theatres.
		/// </summary>
		private void SetTheatreArea(object sender, EventArgs e) {
			CancelPickMode();
			Unit theatre = absorbTarget;
			TerritoryRegistry.Initialize(UnitQueries.FilterByType(country.GetUnitPool(), FormationType.theatre));
			using (TheatreAreaDialog dialog = new TheatreAreaDialog()) {
				if (dialog.ShowDialog(this, theatre, TerritoryRegistry.GetProvinceText(theatre)) == DialogResult.OK) {
					AppLog.Logger.Debug("Action:SetTheatreArea (" + theatre.Name + ")");
					List<string> provinces = new List<string>(TerritoryRegistry.ParseProvinceList(dialog.Provinces.Replace('\r', ' ').Replace('\n', ' ')));
					TerritoryRegistry.ReplaceProvinces(theatre, provinces);
					TerritoryRegistry.ResetAll();
					ActionLog log = new ActionLog("Set Theatre Area");
					log.Changes.Add(new ReportEntry(theatre, "The area of {1} now holds " + provinces.Count + " provinces"));
					handleRefresh(RefreshFlags.Areas | RefreshFlags.Maps | RefreshFlags.InfoPanel);
					addLogEntries(log);
					AddActionResultToHistory(log);
				}
			}
		}

		#endregion

		#region Toolbar buttons

		/// <summary>BtnAttach: a left click starts picking the HQ to attach to (key A), a right click attaches to the first selected unit (Shift+A).</summary>
		private void OnMapBackgroundClick(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				SetPickMode(MapViewFilter.Attach);
			} else if (e.Button == MouseButtons.Right) {
				AttachUnits(selectedUnits);
			}
		}

		/// <summary>BtnAttachTheatre.</summary>
		private void OnActionRequested(object sender, EventArgs e) {
			AttachToTheatre(selectedUnits);
		}

		/// <summary>BtnDetach.</summary>
		private void OnSelectAllRequested(object sender, EventArgs e) {
			DetachUnits(selectedUnits, true);
		}

		/// <summary>BtnExpeditionary: a left click returns the selected units, a right click sends them.</summary>
		private void ReturnExpeditionaryClick(object sender, EventArgs e) {
			ReturnExpeditionaryUnits(selectedUnits);
		}

		/// <summary>BtnRebaseToCarrier: a right click picks the carrier from a list of the country's carriers.</summary>
		private void HandleRightClick(object sender, MouseEventArgs e) {
			if (e.Button != MouseButtons.Right) {
				return;
			}
			CancelPickMode();
			Dictionary<string, Unit> carriers = new Dictionary<string, Unit>();
			foreach (Unit fleet in UnitQueries.FilterByType(country.GetSortedUnits(), FormationType.navy)) {
				foreach (Unit ship in fleet.Units) {
					if (ship.UnitType.IsCarrier) {
						carriers[ship.Name + " (" + fleet.Name + ")"] = ship;
					}
				}
			}
			if (carriers.Count == 0) {
				commandSetPrimary.ShowMessage("No carriers found", paletteColors[1]);
				return;
			}
			using (DeployDialog dialog = new DeployDialog()) {
				dialog.Initialize("Rebase to carrier", new List<string>(new SortedSet<string>(carriers.Keys)), null);
				if (dialog.ShowDialog(this) == DialogResult.OK) {
					RebaseUnitsToCarrier(selectedUnits, carriers[dialog.GetSelectedItem()]);
				}
			}
		}

		#endregion

		#region Pick modes

		/// <summary>
		/// In a pick mode the next click on a unit in the main map picks the target of the action
		/// instead of selecting; the map does not select meanwhile. SELECTED ends the pick mode.
		/// </summary>
		private void SetPickMode(MapViewFilter mode) {
			viewMode = mode;
			bool picking = mode != MapViewFilter.SELECTED;
			detailMap.SetSelectable(!picking);
			detailMap.Cursor = picking ? Cursors.Cross : Cursors.Default;
			switch (mode) {
				case MapViewFilter.Attach:
					StatusLog.SetHint("Click the HQ to attach the selected units to (Esc cancels)");
					break;
				case MapViewFilter.Rebase:
					StatusLog.SetHint("Click a unit at the base to rebase the selected units to (Esc cancels)");
					break;
				case MapViewFilter.RebaseToCarrier:
					StatusLog.SetHint("Click the carrier or its fleet to rebase the selected air groups to (Esc cancels)");
					break;
				case MapViewFilter.Place:
					StatusLog.SetHint("Click a unit in the province to deploy the undeployed units to (Esc cancels)");
					break;
				default:
					StatusLog.SetHint();
					break;
			}
		}

		private void CancelPickMode() {
			SetPickMode(MapViewFilter.SELECTED);
		}

		/// <summary>
		/// The click of a pick mode: the unit under the mouse is the target. A click on empty map
		/// picks nothing and keeps the mode.
		/// </summary>
		private void PickTargetOnMap(object sender, MouseEventArgs e) {
			MapView map = sender as MapView;
			if (viewMode == MapViewFilter.SELECTED || e.Button != MouseButtons.Left || map == null || map.GetRoot() == null) {
				return;
			}
			FormationMarker marker = map.GetRoot().FindItemAt(e.X + map.GetViewport().Left, e.Y + map.GetViewport().Top) as FormationMarker;
			if (marker == null) {
				return;
			}
			Unit target = marker.Formation;
			MapViewFilter mode = viewMode;
			CancelPickMode();
			switch (mode) {
				case MapViewFilter.Attach:
					AttachUnits(selectedUnits, target, true);
					break;
				case MapViewFilter.Rebase:
					RebaseUnits(selectedUnits, target.CurrentProvince);
					break;
				case MapViewFilter.RebaseToCarrier:
					Unit carrier = FindCarrier(target);
					if (carrier == null) {
						commandSetPrimary.ShowMessage(target.Name + " is no carrier and holds none", paletteColors[1]);
					} else {
						RebaseUnitsToCarrier(selectedUnits, carrier);
					}
					break;
				case MapViewFilter.Place:
					List<Unit> deployed = TransferElementsToTheatre(pendingUnits, target.CurrentProvince);
					// "Deploy & Attach" puts the deployed units under the unit clicked on.
					if (gridRadio.Checked && deployed.Count > 0) {
						AttachUnits(deployed, target, false);
					}
					break;
			}
		}

		/// <summary>The carrier itself, or the first carrier of a fleet.</summary>
		private static Unit FindCarrier(Unit unit) {
			if (unit.IsUnit) {
				return unit.UnitType.IsCarrier ? unit : null;
			}
			foreach (Unit ship in unit.Units) {
				if (ship.UnitType.IsCarrier) {
					return ship;
				}
			}
			return null;
		}

		/// <summary>While deploying, the pick mode ends when no undeployed unit is selected any more.</summary>
		private void UpdateMoves() {
			if (viewMode == MapViewFilter.Place && pendingUnits.Count == 0) {
				CancelPickMode();
			}
		}

		#endregion

		#region Attach and detach

		/// <summary>Attaches the other units to the first one (the HQ selected first).</summary>
		private void AttachUnits(List<Unit> units) {
			if (units.Count < 2) {
				commandSetPrimary.ShowMessage("Select the HQ first, then the units to attach to it", paletteColors[1]);
				return;
			}
			AttachUnits(units.GetRange(1, units.Count - 1), units[0], true);
		}

		/// <summary>
		/// Attaches each unit to target; a unit whose superior is in the list goes along with it.
		/// The rules (Unit.CanAttach) may refuse a unit, e.g. when the HQ is full.
		/// </summary>
		private void AttachUnits(List<Unit> units, Unit target, bool selectAttached) {
			CancelPickMode();
			if (units.Count == 0 || target == null) {
				return;
			}
			AppLog.Logger.Debug("Action:AttachUnits (" + units.Count + "," + target.Name + ")");
			List<Unit> list = new List<Unit>(units);
			UnitQueries.RemoveSubordinates(list);
			ActionLog log = new ActionLog("Attach");
			foreach (Unit unit in list) {
				TaggedReference result = unit.IsUnit ? null : target.Attach(unit);
				if (result != null && result.Outcome == InternalState.Initial) {
					log.Changes.Add(new ReportEntry(unit, target, "{1} was attached to {2}"));
				} else {
					log.Failures.Add(new ReportEntry(unit, target, "{1} was not attached to {2} - " + (result != null ? result.Label : "elements are transferred, not attached")));
				}
			}
			FinishAttachOrDetach(log, selectAttached);
			adjustView(target, OrderKind.IfHidden, true);
		}

		/// <summary>Detaches formations from their superiors; they become independent.</summary>
		private void DetachUnits(List<Unit> units, bool selectDetached) {
			CancelPickMode();
			if (units.Count == 0) {
				return;
			}
			AppLog.Logger.Debug("Action:DetachUnits (" + units.Count + ")");
			List<Unit> list = new List<Unit>(units);
			UnitQueries.RemoveSubordinates(list);
			ActionLog log = new ActionLog("Detach");
			foreach (Unit unit in list) {
				Unit superior = unit.Superior;
				TaggedReference result = unit.IsUnit ? null : unit.Detach();
				if (result != null && result.Outcome == InternalState.Initial) {
					log.Changes.Add(new ReportEntry(unit, superior, "{1} was detached from {2}"));
				} else {
					log.Failures.Add(new ReportEntry(unit, "{1} was not detached - " + (result != null ? result.Label : "elements are transferred, not detached")));
				}
			}
			FinishAttachOrDetach(log, selectDetached);
		}

		private void FinishAttachOrDetach(ActionLog log, bool selectChanged) {
			if (log.Changes.Count > 0) {
				if (selectChanged) {
					selectUnit(log.GetChangedUnits(), false, false, false, false);
				}
				pendingChange = RefreshMode.Replace;
				handleRefresh(RefreshFlags.Tree | RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.Selection | RefreshFlags.Layout);
			}
			addLogEntries(log);
			AddActionResultToHistory(log);
		}

		/// <summary>
		/// Attaches each independent unit to the nearest HQ that may take it; of HQs as near, the
		/// lowest level is taken.
		/// </summary>
		private void AttachToNearest(List<Unit> units) {
			CancelPickMode();
			if (units.Count == 0) {
				return;
			}
			AppLog.Logger.Debug("Action:AttachToNearest (" + units.Count + ")");
			List<Unit> hqs = country.GetSortedUnits().FindAll(unit => unit.IsHq());
			ActionLog log = new ActionLog("Attach to nearest HQ");
			foreach (Unit unit in new List<Unit>(units)) {
				if (unit.Superior != null) {
					log.Failures.Add(new ReportEntry(unit, unit.Superior, "{1} is already attached to {2}"));
					continue;
				}
				Unit nearest = null;
				double nearestDistance = double.MaxValue;
				foreach (Unit hq in hqs) {
					if (hq.CanAttach(unit).Outcome != InternalState.Initial) {
						continue;
					}
					double distance = MapDistance(unit, hq);
					if (distance < nearestDistance || (distance == nearestDistance && (int)hq.Formation < (int)nearest.Formation)) {
						nearest = hq;
						nearestDistance = distance;
					}
				}
				if (nearest == null) {
					log.Failures.Add(new ReportEntry(unit, "No HQ can take {1}"));
				} else if (nearest.Attach(unit).Outcome == InternalState.Initial) {
					log.Changes.Add(new ReportEntry(unit, nearest, "{1} was attached to {2}"));
				}
			}
			FinishAttachOrDetach(log, true);
		}

		private static double MapDistance(Unit first, Unit second) {
			Point a = AssetLoader.MapBuilder.provincesById[first.CurrentProvince].Position;
			Point b = AssetLoader.MapBuilder.provincesById[second.CurrentProvince].Position;
			return Math.Sqrt((double)(a.X - b.X) * (a.X - b.X) + (double)(a.Y - b.Y) * (a.Y - b.Y));
		}

		/// <summary>Attaches each unit to the theatre whose area of operations holds the unit's province.</summary>
		private void AttachToTheatre(List<Unit> units) {
			CancelPickMode();
			List<Unit> theatres = UnitQueries.FilterByType(country.GetUnitPool(), FormationType.theatre);
			if (units.Count == 0 || theatres.Count == 0) {
				return;
			}
			AppLog.Logger.Debug("Action:AttachToTheatre (" + units.Count + ")");
			TerritoryRegistry.Initialize(theatres);
			Dictionary<Unit, HashSet<string>> areas = new Dictionary<Unit, HashSet<string>>();
			foreach (Unit theatre in theatres) {
				areas.Add(theatre, TerritoryRegistry.ParseProvinceList(TerritoryRegistry.GetProvinceText(theatre)));
			}
			List<Unit> list = new List<Unit>(units);
			UnitQueries.RemoveSubordinates(list);
			ActionLog log = new ActionLog("Attach to theatre");
			foreach (Unit unit in list) {
				Unit target = null;
				foreach (Unit theatre in theatres) {
					if (areas[theatre].Contains(unit.CurrentProvince.ToString(System.Globalization.CultureInfo.InvariantCulture))) {
						target = theatre;
						break;
					}
				}
				TaggedReference result = target == null || unit.IsUnit ? null : target.Attach(unit);
				if (result != null && result.Outcome == InternalState.Initial) {
					log.Changes.Add(new ReportEntry(unit, target, "{1} was attached to {2}"));
				} else if (target == null) {
					log.Failures.Add(new ReportEntry(unit, "{1} is in no theatre's area"));
				} else {
					log.Failures.Add(new ReportEntry(unit, target, "{1} was not attached to {2} - " + (result != null ? result.Label : "elements are transferred, not attached")));
				}
			}
			FinishAttachOrDetach(log, true);
		}

		#endregion

		#region Rebase and deploy

		/// <summary>Orders the air groups and fleets to rebase to the province (Unit.Rebase checks the base).</summary>
		private void RebaseUnits(List<Unit> units, int provinceId) {
			CancelPickMode();
			if (units.Count == 0) {
				return;
			}
			AppLog.Logger.Debug("Action:RebaseUnits (" + units.Count + "," + provinceId + ")");
			string place = AssetLoader.MapBuilder.provincesById[provinceId].Label;
			ActionLog log = new ActionLog("Rebase");
			foreach (Unit unit in new List<Unit>(units)) {
				TaggedReference result = unit.IsUnit ? null : unit.Rebase(provinceId, AssetLoader.MapBuilder);
				if (result != null && result.Outcome == InternalState.Initial) {
					log.Changes.Add(new ReportEntry(unit, "{1} rebases to " + place));
				} else {
					log.Failures.Add(new ReportEntry(unit, "{1} was not rebased to " + place + " - " + (result != null ? result.Label : "only air groups and fleets are rebased")));
				}
			}
			FinishRebase(log);
		}

		/// <summary>Orders the CAG groups to rebase to the carrier (Unit.RebaseToCarrier).</summary>
		private void RebaseUnitsToCarrier(List<Unit> units, Unit carrier) {
			CancelPickMode();
			if (units.Count == 0) {
				return;
			}
			AppLog.Logger.Debug("Action:RebaseUnitsToCarrier (" + units.Count + "," + carrier.Name + ")");
			ActionLog log = new ActionLog("Rebase to carrier");
			foreach (Unit unit in new List<Unit>(units)) {
				TaggedReference result = unit.IsUnit ? null : unit.RebaseToCarrier(carrier, AssetLoader.MapBuilder);
				if (result != null && result.Outcome == InternalState.Initial) {
					log.Changes.Add(new ReportEntry(unit, carrier, "{1} rebases to the carrier {2}"));
				} else {
					log.Failures.Add(new ReportEntry(unit, carrier, "{1} was not rebased to {2} - " + (result != null ? result.Label : "only air groups are rebased")));
				}
			}
			FinishRebase(log);
		}

		private void FinishRebase(ActionLog log) {
			if (log.Changes.Count > 0) {
				pendingChange = RefreshMode.Replace;
				handleRefresh(RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.InfoPanel | RefreshFlags.Layout);
			}
			addLogEntries(log);
			AddActionResultToHistory(log);
		}

		/// <summary>
		/// Deploys the undeployed units to the province (Country.ReturnUnit checks it); the units
		/// deployed leave the undeployed selection. Returns them.
		/// </summary>
		private List<Unit> TransferElementsToTheatre(List<Unit> units, int provinceId) {
			CancelPickMode();
			ActionLog log = new ActionLog("Deploy");
			if (units.Count == 0) {
				return log.GetChangedUnits();
			}
			AppLog.Logger.Debug("Action:DeployUnits (" + units.Count + "," + provinceId + ")");
			string place = AssetLoader.MapBuilder.provincesById[provinceId].Label;
			foreach (Unit unit in new List<Unit>(units)) {
				TaggedReference result = country.ReturnUnit(unit, provinceId, AssetLoader.MapBuilder);
				if (result.Outcome == InternalState.Initial) {
					RemoveFromSelection(unit);
					log.Changes.Add(new ReportEntry(unit, "{1} was deployed to " + place));
				} else {
					log.Failures.Add(new ReportEntry(unit, "{1} was not deployed to " + place + " - " + result.Label));
				}
			}
			if (log.Changes.Count > 0) {
				pendingChange = RefreshMode.Replace;
				handleRefresh(RefreshFlags.Tree | RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.InfoPanel | RefreshFlags.Layout | RefreshFlags.Buttons | RefreshFlags.Status);
			}
			addLogEntries(log);
			AddActionResultToHistory(log);
			return log.GetChangedUnits();
		}

		#endregion

		#region Results

		/// <summary>
		/// A unit that is gone, or leaves the country or the view, leaves the selection and the
		/// undeployed selection.
		/// </summary>
		private void DeselectKilledElement(Unit unit) {
			if (unit == null) {
				return;
			}
			unselect1Unit(unit);
			RemoveFromSelection(unit);
		}

		/// <summary>
		/// A formation an element left or joined stays where it is: only its card, which lists
		/// its elements, is drawn anew.
		/// </summary>
		private void CheckRemoveParent(Unit unit) {
			if (unit != null && !unit.IsDeleted) {
				unit.Invalidate(false);
				redrawUnit(unit);
			}
		}

		/// <summary>
		/// Keeps the result of the last edit on the map: the units it changed get a green mark,
		/// those it failed on a magenta one (the "Units marked as" items select them). An edit
		/// that changed something marks the file unsaved; its focus unit is selected and shown.
		/// </summary>
		private void AddActionResultToHistory(ActionLog log) {
			clearHighlights();
			foreach (ReportEntry entry in log.Changes) {
				if (entry.FirstUnit != null && !entry.FirstUnit.IsDeleted && !checkedFormations.Contains(entry.FirstUnit)) {
					highlightUnit(entry.FirstUnit, true);
				}
			}
			foreach (ReportEntry entry in log.Failures) {
				if (entry.FirstUnit != null && !entry.FirstUnit.IsDeleted && !checkedFormations.Contains(entry.FirstUnit)) {
					highlightUnit(entry.FirstUnit, false);
				}
			}
			if (log.Changes.Count > 0) {
				markUnsaved();
			}
			updateTabTitles();
			if (log.FocusUnit != null && !log.FocusUnit.IsDeleted) {
				selectUnit(log.FocusUnit.AsList(), false, false, false, true);
				adjustView(log.FocusUnit, OrderKind.Center, true);
			}
		}

		#endregion
	}
}
