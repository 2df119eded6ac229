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

	public partial class MainForm : Form {

		/// <summary>
		/// The chart area of the last box selection. The mouse release that ends a box is reported
		/// as a click too, at a corner of the box: that click picks nothing (endsBoxSelection).
		/// </summary>
		private Rectangle pickedRegion;

		#region Selecting on the maps

		/// <summary>
		/// A left click on a unit's card selects it, Ctrl adding it to the selection. On a selected
		/// card Ctrl takes just that unit out of the selection and a plain click keeps only it.
		/// </summary>
		private void OnMapMouseDown(object sender, MouseEventArgs e) {
			MapView map = (MapView)sender;
			if (e.Button != MouseButtons.Left || viewMode != MapViewFilter.SELECTED || map.GetRoot() == null || endsBoxSelection(map, e)) {
				return;
			}
			FormationMarker marker = map.GetRoot().FindItemAt(e.X + map.GetViewport().Left, e.Y + map.GetViewport().Top) as FormationMarker;
			if (marker != null) {
				bool addToSelection = (ModifierKeys & Keys.Control) == Keys.Control;
				if (marker.Formation.ShowDetails && addToSelection) {
					unselectUnit(marker.Formation.AsList(), true);
				} else {
					selectUnit(marker.Formation.AsList(), addToSelection, false, false, true);
				}
			}
		}

		/// <summary>Whether the click is the release that ended the last box selection.</summary>
		private bool endsBoxSelection(MapView map, MouseEventArgs e) {
			int x = e.X + map.GetViewport().Left;
			int y = e.Y + map.GetViewport().Top;
			bool corner = !pickedRegion.IsEmpty && (x == pickedRegion.Left || x == pickedRegion.Right) && (y == pickedRegion.Top || y == pickedRegion.Bottom);
			pickedRegion = Rectangle.Empty;
			return corner;
		}

		/// <summary>
		/// Box selection: the units whose cards the box touches become the selection, Ctrl adding
		/// them to it.
		/// </summary>
		private void OnSearchResultPicked(object sender, RegionKeyEventArgs e) {
			MapView map = (MapView)sender;
			pickedRegion = e.Bounds();
			if (map.GetRoot() != null) {
				List<Unit> units = new List<Unit>();
				foreach (IUnitRecord item in map.GetRoot().GetItemsInRect(e.Bounds())) {
					FormationMarker marker = item as FormationMarker;
					if (marker != null) {
						units.Add(marker.Formation);
					}
				}
				selectUnit(units, (e.Keys() & Keys.Control) == Keys.Control, true, false, true);
			}
		}

		/// <summary>
		/// What a map picked itself is not the selection (the click and box handlers make that);
		/// the status strip is brought up to date.
		/// </summary>
		private void OnSelectionEvent(object sender, MapSelectionEventArgs e) {
			handleRefresh(RefreshFlags.Status);
		}

		#endregion

		#region Selection keys

		/// <summary>
		/// The unit the cycle through the selection (keys "," and ".") stands on: the first selected
		/// unit until the cycle moves. Null with nothing selected.
		/// </summary>
		private Unit GetFocusedUnit() {
			if (selectedUnits.Count == 0) {
				return null;
			}
			return selectedUnits[(pendingCount >= 0 && pendingCount < selectedUnits.Count) ? pendingCount : 0];
		}

		/// <summary>The units become the selection (refined while refinement is on).</summary>
		private void SelectUnitList(List<Unit> units, bool refresh) {
			selectUnit(units, false, true, false, refresh);
		}

		private void SelectNextUnit(bool showUnit) {
			selectNeighbour(false, false, showUnit);
		}

		private void SelectPreviousUnit(bool showUnit) {
			selectNeighbour(true, false, showUnit);
		}

		private void SelectNextGroup(bool showUnit) {
			selectNeighbour(false, true, showUnit);
		}

		private void SelectPreviousGroup(bool showUnit) {
			selectNeighbour(true, true, showUnit);
		}

		/// <summary>
		/// Selects the unit next to the focused one in the country's sorted unit list (a group is a
		/// formation level there, see UnitQueries.FindNeighbour) and, with showUnit, centres the
		/// view on it.
		/// </summary>
		private void selectNeighbour(bool backwards, bool byGroup, bool showUnit) {
			Unit unit = UnitQueries.FindNeighbour(country.GetSortedUnits(), GetFocusedUnit(), backwards, byGroup);
			if (unit != null) {
				selectUnit(unit.AsList(), false, false, false, true);
				if (showUnit) {
					adjustView(unit, OrderKind.Center, true);
				}
			}
		}

		/// <summary>
		/// Centres the view on each unit in turn, switching to its tab when selectTab is set; on a
		/// map showing several of them the last one stays in view.
		/// </summary>
		private void LocateUnits(List<Unit> units, bool selectTab) {
			foreach (Unit unit in units) {
				adjustView(unit, OrderKind.Center, selectTab);
			}
		}

		/// <summary>
		/// Lists each theatre with the formations under it, and the units under no theatre.
		/// </summary>
		private void ShowTheatreOverview() {
			List<Unit> units = country.GetSortedUnits();
			string text = "";
			foreach (Unit theatre in UnitQueries.FilterByType(units, FormationType.theatre)) {
				text += theatre.Name + ": " + describeCounts(UnitQueries.WithSubordinates(theatre.Elements)) + "\n";
			}
			List<Unit> independent = units.FindAll(unit => unit.OwningTheatre == null);
			if (independent.Count > 0) {
				text += "Independent: " + describeCounts(independent) + "\n";
			}
			MessageBox.Show(this, text.Length > 0 ? text : "No units", "Theatre overview", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Shows in the status strip how many formations of each kind are selected and how many
		/// elements they hold.
		/// </summary>
		private void ShowStatistics() {
			if (selectedUnits.Count == 0) {
				StatusLog.SetInfo("No units selected");
				return;
			}
			StatusLog.SetInfo("Selected: " + describeCounts(selectedUnits) + " (" + UnitQueries.GetElements(selectedUnits).Count + " elements)");
		}

		/// <summary>
		/// "3 divisions, 1 corps": the count of each formation type, lowest level first.
		/// </summary>
		private static string describeCounts(List<Unit> units) {
			List<string> parts = new List<string>();
			foreach (KeyValuePair<FormationType, int> count in UnitQueries.CountByType(units)) {
				parts.Add(count.Value + " " + (count.Value == 1 ? AssetLoader.FormationPlainNames : AssetLoader.FormationPluralNames)[(int)count.Key]);
			}
			return parts.Count > 0 ? string.Join(", ", parts.ToArray()) : "none";
		}

		#endregion

		#region Tags

		/// <summary>
		/// Tags (flag true) or untags the units: a tag is the mark in the corner of a unit's card
		/// (Unit.Marked), kept until the program ends.
		/// </summary>
		private void SetUnitFlags(List<Unit> units, bool flag) {
			foreach (Unit unit in units) {
				unit.Marked = flag;
				redrawUnit(unit);
			}
			StatusLog.SetText(units.Count + " unit(s) " + (flag ? "tagged" : "untagged"));
		}

		/// <summary>Tags the units, or untags them when every one of them is tagged already.</summary>
		private void ToggleUnitFlags(List<Unit> units) {
			SetUnitFlags(units, !units.TrueForAll(unit => unit.Marked));
		}

		private void ClearUnitFlags() {
			SetUnitFlags(UnitQueries.GetFlaggedUnits(country.GetSortedUnits()), false);
		}

		private void OnClearTagsClicked(object sender, EventArgs e) {
			ClearUnitFlags();
		}

		private void SelectFlaggedUnits(bool addToSelection) {
			selectUnit(UnitQueries.GetFlaggedUnits(country.GetSortedUnits()), addToSelection, true, false, true);
		}

		#endregion

		#region Quick select and go to

		/// <summary>BtnQuickSelect: opens the quick select window, like Space.</summary>
		private void OnRepaintRequested(object sender, EventArgs e) {
			ShowDeployPanel();
		}

		private void GoToSuperiorHq(object sender, EventArgs e) {
			adjustView(absorbTarget.Superior, OrderKind.Center, true);
		}

		private void GoToTheatreHq(object sender, EventArgs e) {
			adjustView(absorbTarget.OwningTheatre, OrderKind.Center, true);
		}

		/// <summary>
		/// Centres the main map (detailMap) on the target's first subordinate formation, where that
		/// map shows it.
		/// </summary>
		private void GoToFirstSubordinate(object sender, EventArgs e) {
			if (absorbTarget.Elements.Count > 0 && detailMap.GetRoot() != null) {
				adjustView(absorbTarget.Elements[0].Slots[detailMap.GetRoot().level], OrderKind.Center, false);
			}
		}

		/// <summary>Shows the target's leader in the leader list.</summary>
		private void GoToLeader(object sender, EventArgs e) {
			tabControl.SelectedTab = mapTab;
			lbLeaders.OnLeaderSelected(absorbTarget.AssignedLeader);
		}

		#endregion
	}
}
