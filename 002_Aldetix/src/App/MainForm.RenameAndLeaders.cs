using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Filters2;
using App.Units;
using C;
using FilterEditor;

namespace App {

	public partial class MainForm : Form {

		#region Renaming

		/// <summary>One rename window and the unit it renames; several windows may be open at once.</summary>
		private class RenameContext {
			internal Unit Unit;
			internal MainForm Form;
			internal RenameDialog Dialog;

			internal void OnNameAccepted(object sender, EventArgs e) {
				Form.ApplyUnitName(Unit, Dialog.EnteredName);
			}
		}

		/// <summary>BtnRename: renames the first selected unit by hand.</summary>
		private void OnInspectFirst(object sender, EventArgs e) {
			if (selectedUnits.Count > 0) {
				RenameUnit(selectedUnits[0], detailMap);
			}
		}

		/// <summary>BtnAutoRename: renames the first selected unit by its filter.</summary>
		private void OnInspectSelection(object sender, EventArgs e) {
			if (selectedUnits.Count > 0) {
				AutoRenameUnits(selectedUnits[0].AsList(), true, false);
			}
		}

		/// <summary>
		/// Makes a context item act on the formation under the mouse (absorbTarget) and on its
		/// regiments. Without regiments a click on the item reaches unitHandler; otherwise the
		/// item opens a list of the formation (unitHandler) and of each regiment (elementHandler,
		/// with the regiment's index in absorbTarget.Units as Tag).
		/// </summary>
		private void BuildElementMenu(ToolStripMenuItem item, EventHandler unitHandler, EventHandler elementHandler) {
			item.DropDownItems.Clear();
			// The menu is set up each time it opens, so the handler comes off before it may be
			// put back.
			item.Click -= unitHandler;
			if (absorbTarget.Units.Count == 0) {
				item.Click += unitHandler;
				return;
			}
			item.DropDownItems.Add(absorbTarget.Name, null, unitHandler);
			item.DropDownItems.Add(new ToolStripSeparator());
			for (int i = 0; i < absorbTarget.Units.Count; i++) {
				item.DropDownItems.Add(absorbTarget.Units[i].Name, null, elementHandler).Tag = i;
			}
		}

		/// <summary>
		/// Gives unit the name accepted in its rename window. A name template (with % codes)
		/// becomes the first free name it yields; a plain name is kept as typed.
		/// </summary>
		private void ApplyUnitName(Unit unit, string text) {
			// The window does not block the main one: by now the unit may be gone, or another
			// country loaded.
			if (unit.IsDeleted || unit.Country != country) {
				return;
			}
			AppLog.Logger.Debug("Action:ApplyUnitName (" + unit.Name + "," + text + ")");
			List<Unit> others = unit.IsUnit ? country.GetSubUnits() : country.GetSortedUnits();
			// Quotes would end the name early in the save.
			string name = Renamer.getNextFreeName(others, unit, text.Replace("\"", "").Trim());
			ActionLog actionResult = new ActionLog("Rename");
			bool renamed = name.Length > 0 && !name.Equals(unit.Name);
			string oldName = unit.Name;
			if (unit.IsUnit) {
				// A regiment has no node in the tree: it is renamed as AutoRenameElements does and
				// reported through its formation.
				if (renamed) {
					unit.SetName(name);
					actionResult.Changes.Add(new ReportEntry(unit.Superior, (Unit)null, oldName + " of {1} was renamed to " + name));
				} else {
					actionResult.Failures.Add(new ReportEntry(unit.Superior, (Unit)null, oldName + " of {1} was not renamed"));
				}
			} else if (renamed) {
				SetUnitName(unit, name);
				actionResult.Changes.Add(new ReportEntry(unit, (Unit)null, oldName + " was renamed to {1}"));
			} else {
				actionResult.Failures.Add(new ReportEntry(unit, (Unit)null, "{1} was not renamed"));
			}
			if (renamed) {
				handleRefresh(RefreshFlags.Tree | RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.InfoPanel | RefreshFlags.Unsaved);
			}
			addLogEntries(actionResult);
			AddActionResultToHistory(actionResult);
		}

		#endregion

		#region Leaders

		/// <summary>Context item "Remove leader": the formation under the mouse loses its leader.</summary>
		private void RemoveLeaderClick(object sender, EventArgs e) {
			RemoveLeaders(absorbTarget.AsList(), false);
		}

		/// <summary>The items Rank 4 to Rank 1 of "Set leader rank", for the formation under the mouse.</summary>
		private void SetLeaderRankClick(object sender, EventArgs e) {
			int rank = 1;
			if (sender == contextDeployItem) {
				rank = 4;
			} else if (sender == contextRegroupItem) {
				rank = 3;
			} else if (sender == contextSupplyItem) {
				rank = 2;
			}
			SetLeaderRank(absorbTarget.AssignedLeader, rank);
		}

		/// <summary>
		/// Gives leader another rank, written into the save. A land leader whose new rank no longer
		/// fits the unit leaves it for a placeholder (Leader.ChangeRank).
		/// </summary>
		private void SetLeaderRank(Leader leader, int rank) {
			AppLog.Logger.Debug("Action:SetLeaderRank (" + leader.Name + "," + rank + ")");
			Unit unit = leader.AssignedUnit;
			TaggedReference transactionStatus = leader.ChangeRank(rank);
			if (transactionStatus.Outcome == InternalState.Initial) {
				addLogEntry(leader.Name + " now holds rank " + rank + (unit != null ? " ({1})" : ""), unit, null, LogLevel.Warning);
				if (unit != null && leader.AssignedUnit == null) {
					addLogEntry("Removed " + leader.Name + " from {1}", unit, null, LogLevel.Warning);
				}
				lbLeaders.OnLeaderChanged(leader);
				handleRefresh(RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.Unsaved);
			} else {
				addLogEntry("The rank of " + leader.Name + " was not changed - " + transactionStatus.Label, unit, null, LogLevel.Info);
			}
		}

		/// <summary>Each unit loses its leader to a placeholder; the leader stays free in the list.</summary>
		private void RemoveLeaders(List<Unit> units, bool selectChanged) {
			this.CancelPickMode();
			if (units.Count == 0) {
				return;
			}
			AppLog.Logger.Debug("Action:RemoveLeaders (" + units.Count + "," + selectChanged + ")");
			ActionLog actionResult = new ActionLog("Remove Leaders");
			foreach (Unit unit in units) {
				Leader leader = unit.AssignedLeader;
				if (leader.IsPlaceholder) {
					actionResult.Failures.Add(new ReportEntry(unit, "{1} has no leader to remove"));
					continue;
				}
				TaggedReference transactionStatus = unit.ResetLeader();
				if (transactionStatus.Outcome == InternalState.Initial) {
					actionResult.Changes.Add(new ReportEntry(unit, leader.Name + " was removed from {1}"));
					lbLeaders.OnLeaderChanged(leader);
				} else {
					actionResult.Failures.Add(new ReportEntry(unit, leader.Name + " was not removed from {1} - " + transactionStatus.Label));
				}
			}
			ReportLeaderChanges(actionResult, selectChanged);
		}

		/// <summary>
		/// Gives the leaders to the units, in order: the first leader to the first unit, and so on;
		/// leaders beyond the last unit stay where they are. A leader leaves the unit it had, and
		/// the unit's former leader becomes free. The settings decide whether a leader's rank is
		/// changed to fit the unit (Leader.TryAssignUnit).
		/// </summary>
		private void AssignLeaders(List<Unit> units, List<Leader> leaders, bool selectChanged) {
			this.CancelPickMode();
			if (units.Count == 0 || leaders.Count == 0) {
				return;
			}
			AppLog.Logger.Debug("Action:AssignLeaders (" + units.Count + "," + leaders.Count + "," + selectChanged + ")");
			ActionLog actionResult = new ActionLog("Assign Leaders");
			bool adjustLandRank = AppSettings.Settings.AutoPromoteLeaders == YesNoOption.Yes;
			bool adjustOtherRank = AppSettings.Settings.AutoMatchRankToFleetOrAirGroupOnAssignment == YesNoOption.Yes;
			for (int i = 0; i < leaders.Count; i++) {
				Leader leader = leaders[i];
				if (i >= units.Count) {
					actionResult.Failures.Add(new ReportEntry(leader.Name + " was not assigned - no unit left for this leader"));
					continue;
				}
				Unit unit = units[i];
				Leader formerLeader = unit.AssignedLeader;
				Unit formerUnit = leader.AssignedUnit;
				if (formerUnit == unit) {
					actionResult.Failures.Add(new ReportEntry(unit, leader.Name + " already commands {1}"));
				} else if (leader.TryAssignUnit(unit, adjustLandRank, adjustOtherRank)) {
					actionResult.Changes.Add(new ReportEntry(unit, leader.Name + " was assigned to {1}"));
					if (formerUnit != null) {
						actionResult.Changes.Add(new ReportEntry(formerUnit, leader.Name + " was removed from {1}"));
					}
					lbLeaders.OnLeaderChanged(leader);
					lbLeaders.OnLeaderChanged(formerLeader);
				} else {
					actionResult.Failures.Add(new ReportEntry(unit, leader.Name + " could not be assigned to {1} (domain, rank or assignment does not allow it)"));
				}
			}
			ReportLeaderChanges(actionResult, selectChanged);
		}

		/// <summary>Shows what RemoveLeaders or AssignLeaders changed and logs it.</summary>
		private void ReportLeaderChanges(ActionLog actionResult, bool selectChanged) {
			if (actionResult.Changes.Count > 0) {
				if (selectChanged) {
					this.SelectUnitList(actionResult.GetChangedUnits(), false);
				}
				handleRefresh(RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.Unsaved | RefreshFlags.Selection);
			}
			addLogEntries(actionResult);
			AddActionResultToHistory(actionResult);
		}

		#endregion
	}
}
