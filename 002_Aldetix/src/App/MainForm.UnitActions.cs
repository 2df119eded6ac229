/*
 * Runs the main form's unit commands: renaming, creating and disbanding HQs, changing HQ levels,
 * moving regiments between formations, exploding, absorbing theatres, and sending or returning
 * expeditionary units. Batch commands follow one pattern. CancelPickMode runs first, an empty list
 * ends the command, and a confirmation box appears only for more than one unit unless the settings
 * turn it off. The work then runs, each result goes into an ActionLog as a change or a failure,
 * and handleRefresh runs with the needed flags. The log goes to addLogEntries and
 * AddActionResultToHistory. Setting pendingChange before handleRefresh tells the refresh whether
 * to replace or clear the current view.
 */
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Core;
using App.Events;
using App.Units;
using C;
using FilterEditor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace App
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Opens a rename dialog for one unit and returns at once; the new name is applied later by
		/// the RenameContext when the dialog raises NameAccepted.
		/// </summary>
		private void RenameUnit(Unit unit, MapView view)
		{
			// The context holds the unit, the form and the dialog, so the accepted-name handler
			// can reach all three after this method has returned.
			RenameContext context = new RenameContext();
			context.Unit = unit;
			context.Form = this;
			AppLog.Logger.Debug("Action:RenameElement (" + context.Unit.Name + ")");
			context.Dialog = new RenameDialog();
			// The handler must be attached before Show, or a name accepted in the dialog would
			// never reach the unit.
			context.Dialog.NameAccepted += context.OnNameAccepted;
			// Centres the dialog over detailMap in screen coordinates; for example, an 800x600 map
			// and a 300x100 dialog give the client point (250, 250), which is then converted to
			// screen space.
			Point point = this.detailMap.PointToScreen(new Point((this.detailMap.Width - context.Dialog.Width) / 2, (this.detailMap.Height - context.Dialog.Height) / 2));
			// The suggestion list comes from the filters that match the unit's country tag and
			// formation type.
			context.Dialog.Show(this, "Rename " + context.Unit.Name, context.Unit.Name, Aldetix.Hoi3.Art.Filters2.FilterManager.getNameAndTemplateFromAll(context.Unit.Country.CountryTag, context.Unit.Formation), point, true, true);
		}

		/// <summary>
		/// Renames each unit to the next free name from its matching filter. renameProtected
		/// decides whether units whose names are protected may be renamed without asking.
		/// </summary>
		private void AutoRenameUnits(List<Unit> units, bool selectRenamed, bool renameProtected)
		{
			this.CancelPickMode();
			if (units.Count == 0)
			{
				return;
			}
			// Once set, the protection dialog is not shown again for the rest of the batch;
			// whether later protected names are renamed then depends only on renameProtected.
			bool showWarning = false;
			// A single unit is renamed without asking; a batch asks first unless
			// ConfirmBatchActions is No.
			if (units.Count == 1 || AppSettings.Settings.ConfirmBatchActions == YesNoOption.No || MessageBox.Show(this, "Do you want to rename the " + units.Count + " selected units?", "Autorename units", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				AppLog.Logger.Debug(string.Concat(new object[]
				{
					"Action:AutoRenameUnits (",
					units.Count,
					",",
					selectRenamed,
					",",
					renameProtected,
					")"
				}));
				ActionLog actionResult = new ActionLog("Auto Rename");
				// Classifies all of the country's sorted units once, before getMatchingFilter is
				// called for each unit in the loop.
				Aldetix.Hoi3.Art.Filters2.FilterManager.classifyUnits(this.country.GetSortedUnits());
				foreach (Unit unit in units)
				{
					bool renamed = false;
					bool confirmed = false;
					// The protection dialog appears only for a protected name while protected
					// names are not yet allowed and no earlier answer has closed the dialog for
					// this batch.
					bool isProtected = Aldetix.Hoi3.Art.Filters2.Renamer.isNameProtected(unit.Name);
					if (isProtected && !renameProtected && !showWarning)
					{
						using (NameProtectionDialog dialog = new NameProtectionDialog())
						{
							if (dialog.ShowDialog(this, unit.Name) == DialogResult.Cancel)
							{
								// Cancel ends the whole loop: this unit and all the units after it
								// get no change entry and no failure entry.
								break;
							}
							// Center renames only this unit. Left allows every protected name from
							// here on. Right skips this unit and silently skips later protected
							// names, which are logged as failures.
							if (dialog.Action == ScreenRegion.Center)
							{
								confirmed = true;
							}
							else if (dialog.Action == ScreenRegion.Left)
							{
								renameProtected = true;
								showWarning = true;
							}
							else if (dialog.Action == ScreenRegion.Right)
							{
								showWarning = true;
							}
						}
					}
					// A protected name that was skipped falls through to the failure entry below.
					if (!isProtected || renameProtected || confirmed)
					{
						string nextFreeNameFromFilter = Aldetix.Hoi3.Art.Filters2.Renamer.getNextFreeNameFromFilter(this.country.GetSortedUnits(), Aldetix.Hoi3.Art.Filters2.FilterManager.getMatchingFilter(unit), unit);
						// An empty suggestion, or one equal to the current name, counts as not
						// renamed.
						if (nextFreeNameFromFilter.Length > 0 && !nextFreeNameFromFilter.Equals(unit.Name))
						{
							// The old name is kept before SetUnitName, because afterwards
							// unit.Name already holds the new one.
							string oldName = unit.Name;
							this.SetUnitName(unit, nextFreeNameFromFilter);
							actionResult.Changes.Add(new ReportEntry(unit, (Unit)null, oldName + " was renamed to {1}"));
							renamed = true;
						}
					}
					if (!renamed)
					{
						actionResult.Failures.Add(new ReportEntry(unit, (Unit)null, "{1} was not renamed"));
					}
				}
				// The view is refreshed only when something changed, but the log and the history
				// are always written once the batch was confirmed.
				if (actionResult.Changes.Count > 0)
				{
					if (selectRenamed)
					{
						this.SelectUnitList(actionResult.GetChangedUnits(), false);
					}
					this.handleRefresh(RefreshFlags.Tree | RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.InfoPanel | RefreshFlags.PrimaryMap | RefreshFlags.Selection);
				}
				this.addLogEntries(actionResult);
				this.AddActionResultToHistory(actionResult);
			}
		}

		/// <summary>
		/// Sets the name and updates the tree node's text to the symbol, a space and the name, so
		/// the tree matches without a full tree refresh.
		/// </summary>
		private void SetUnitName(Unit unit, string name)
		{
			unit.SetName(name);
			// The node returned by SearchTree is used directly, so the unit must already have a
			// node in formationTree.
			this.SearchTree(unit, this.formationTree.Nodes).Text = unit.GetSymbol() + " " + unit.Name;
			// The leader list is told only when an active leader is assigned, since that list
			// shows the unit name next to the leader.
			if (unit.AssignedLeader.IsActive)
			{
				this.lbLeaders.OnLeaderChanged(unit.AssignedLeader);
			}
		}

		/// <summary>
		/// Changes the unit's HQ level and logs what happened. It returns the status so that
		/// ChangeHqAndLeaderRank can act on it; an Outcome of Initial counts as success here.
		/// </summary>
		private TaggedReference ChangeHqLevel(Unit unit, FormationType type)
		{
			AppLog.Logger.Debug("Action:ChangeHQLevel (" + (unit != null) + "," + type.ToString() + ")");
			// Superior, leader and element list are saved before the change, because ChangeHqLevel
			// may detach the unit, drop elements or remove the leader; comparing against these
			// copies finds what changed.
			Unit oldSuperior = unit.Superior;
			Leader oldLeader = unit.AssignedLeader;
			List<Unit> oldElements = new List<Unit>(unit.Elements);
			TaggedReference transactionStatus = unit.ChangeHqLevel(type);
			if (transactionStatus.Outcome == InternalState.Initial)
			{
				this.addLogEntry("{1} is now HQ at the " + AssetLoader.FormationPlainNames[(int)unit.Formation] + " level", unit, null, LogLevel.Warning);
				// If the superior changed, the unit itself was detached and only that is reported;
				// otherwise each old element that is no longer in Elements is reported as
				// detached.
				if (unit.Superior != oldSuperior)
				{
					this.addLogEntry("{1} was detached from {2}", unit, oldSuperior, LogLevel.Warning);
				}
				else
				{
					foreach (Unit element in oldElements)
					{
						if (!unit.Elements.Contains(element))
						{
							this.addLogEntry("{1} was detached from {2}", element, unit, LogLevel.Warning);
						}
					}
				}
				// A placeholder leader is never reported as removed.
				if (!oldLeader.IsPlaceholder && unit.AssignedLeader != oldLeader)
				{
					this.addLogEntry("Removed " + oldLeader.Name + " from {1}", unit, null, LogLevel.Warning);
					this.lbLeaders.OnLeaderChanged(oldLeader);
				}
				// Replace makes the refresh rebuild the view and layout instead of clearing it;
				// adjustView then brings the unit into sight only if it is hidden.
				this.pendingChange = RefreshMode.Replace;
				this.handleRefresh(RefreshFlags.Tree | RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.InfoPanel | RefreshFlags.Layout | RefreshFlags.Unsaved | RefreshFlags.TabTitles);
				this.adjustView(unit, OrderKind.IfHidden, true);
			}
			else
			{
				this.addLogEntry("The HQ level of {1} could not be changed - " + transactionStatus.Label, unit, null, LogLevel.Info);
			}
			return transactionStatus;
		}

		internal void CreateHq(Unit parent, FormationType type, Unit location)
		{
			// Caps the number of new HQs at 1000 under no parent or a theatre; otherwise it is 5
			// minus the parent's land elements. With 3 land elements the cap is 2, and with 5 or
			// more it is zero or below.
			int maxAmount = (parent == null || parent.Formation == FormationType.theatre) ? 1000 : (5 - parent.CountElements(RecruitMode.Land));
			this.CreateNewHqs(parent, type, location, maxAmount, true);
		}

		/// <summary>
		/// Shows the create-HQ dialog and creates the requested number of HQs in the chosen
		/// province. It returns the HQ made in the last pass, which is null if that pass failed or
		/// if the dialog was not confirmed, even when earlier passes succeeded.
		/// </summary>
		internal Unit CreateNewHqs(Unit parent, FormationType type, Unit location, int maxAmount, bool selectCreated)
		{
			AppLog.Logger.Debug(string.Concat(new object[]
			{
				"Action:CreateNewHQs (",
				parent != null,
				",",
				type.ToString(),
				",",
				location != null,
				",",
				maxAmount,
				")"
			}));
			Unit result = null;
			if (Unit.CanCreateHq(this.country, parent, type))
			{
				using (CreateHqDialog createHqDialog = new CreateHqDialog())
				{
					// The province offered first comes from the location unit, or from the
					// country's own land.
					int id = MainForm.FindHqKey(location, this.country);
					ActionLog actionResult = new ActionLog("Create New HQ");
					if (createHqDialog.ShowDialog(this, "Create new HQ", "", "", id, maxAmount) == DialogResult.OK)
					{
						// Each pass creates, fills, names and refreshes one HQ, so a failure in
						// one pass does not undo the earlier ones.
						for (int i = 0; i < createHqDialog.Amount; i++)
						{
							// The province id goes to CreateHq as an invariant-culture string, so
							// the format does not depend on the user's locale.
							result = Unit.CreateHq(this.country, parent, type, createHqDialog.ProvinceId.ToString(CultureInfo.InvariantCulture));
							if (result != null)
							{
								// The HQ's first regiment is filled with manpower and equipment
								// before Recalculate, so the recalculated values include the full
								// regiment.
								result.Units[0].FillManpower();
								result.Units[0].FillEquipment();
								result.Recalculate();
								// The HQ is named among the country's units and its regiment among
								// the sub-units, each from the name typed in the dialog or, if
								// that is blank, from filters and the configured default.
								this.AssignName(result, this.country.GetSortedUnits(), createHqDialog.DefaultName, AppSettings.Settings.HQDefaultName);
								this.AssignName(result.Units[0], this.country.GetSubUnits(), createHqDialog.RegimentDefaultName, AppSettings.Settings.HQRegDefaultName);
								// With autoStaff on, each new HQ is made static.
								if (this.autoStaff)
								{
									result.SetStatic(true);
								}
								actionResult.Changes.Add(new ReportEntry(result, "New HQ {1} created - " + Unit.LastManpowerUsed() + " manpower used"));
								if (selectCreated)
								{
									actionResult.FocusUnit = result;
								}
								this.pendingChange = RefreshMode.Replace;
								this.handleRefresh(RefreshFlags.Tree | RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.InfoPanel | RefreshFlags.Status | RefreshFlags.Layout);
							}
							else
							{
								actionResult.Failures.Add(new ReportEntry("New " + AssetLoader.FormationLongNames[(int)type] + " HQ(s) could not be created"));
							}
						}
						this.addLogEntries(actionResult);
						this.AddActionResultToHistory(actionResult);
					}
				}
				// When CanCreateHq fails, no dialog opens and the failure goes straight to the log
				// below.
				return result;
			}
			this.addLogEntry("New " + AssetLoader.FormationLongNames[(int)type] + " HQ(s) could not be created", null, null, LogLevel.Info);
			return result;
		}

		/// <summary>
		/// Picks the province id used as the dialog's default. It is the unit's current province
		/// when the unit is not on a carrier and that province is land.
		/// </summary>
		private static int FindHqKey(Unit unit, Country country)
		{
			int provinceId;
			// The province lookup runs only after the null and carrier checks, so the map is
			// indexed only for a unit standing on its own.
			if (unit != null && unit.Carrier == null && !AssetLoader.MapBuilder.provincesById[unit.CurrentProvince].IsSea)
			{
				provinceId = unit.CurrentProvince;
			}
			else
			{
				// Otherwise it takes the first non-sea province controlled by the country, in the
				// dictionary's enumeration order.
				Dictionary<int, Province>.Enumerator enumerator = AssetLoader.MapBuilder.provincesById.GetEnumerator();
				// With no such province the key stays 0.
				provinceId = 0;
				while (enumerator.MoveNext())
				{
					Province province = enumerator.Current.Value;
					if (!province.IsSea && province.Controller.Equals(country.CountryTag))
					{
						provinceId = enumerator.Current.Key;
						break;
					}
				}
			}
			return provinceId;
		}

		/// <summary>
		/// Gives a unit a free name. A blank baseName tries the matching filter first and falls
		/// back to defaultName; a non-blank baseName is used as the base directly.
		/// </summary>
		private void AssignName(Unit unit, List<Unit> existingUnits, string baseName, string defaultName)
		{
			// For example, a blank dialog name with a filter that yields nothing leads to
			// getNextFreeName with the settings default.
			if (baseName.Length == 0)
			{
				unit.SetName(Aldetix.Hoi3.Art.Filters2.Renamer.getNextFreeNameFromFilter(existingUnits, Aldetix.Hoi3.Art.Filters2.FilterManager.getMatchingFilter(unit), unit));
				if (unit.Name.Length == 0)
				{
					unit.SetName(Aldetix.Hoi3.Art.Filters2.Renamer.getNextFreeName(existingUnits, unit, defaultName));
					return;
				}
			}
			else
			{
				// This branch checks for clashes against the country's sorted units, not against
				// existingUnits.
				unit.SetName(Aldetix.Hoi3.Art.Filters2.Renamer.getNextFreeName(this.country.GetSortedUnits(), unit, baseName));
			}
		}

		/// <summary>
		/// Disbands the given units after an optional confirmation and records the manpower each
		/// one released.
		/// </summary>
		internal void DisbandUnits(List<Unit> units)
		{
			this.CancelPickMode();
			if (units.Count == 0)
			{
				return;
			}
			bool confirmed;
			// A single unit asks only when ConfirmDisband is on; a batch asks only when both
			// ConfirmDisband and ConfirmBatchActions are on.
			if (units.Count == 1)
			{
				confirmed = (AppSettings.Settings.ConfirmDisband == YesNoOption.No || MessageBox.Show(this, "Do you want to disband " + units[0].Name + "?", "Disband Unit", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
			}
			else
			{
				confirmed = (AppSettings.Settings.ConfirmDisband == YesNoOption.No || AppSettings.Settings.ConfirmBatchActions == YesNoOption.No || MessageBox.Show(this, "Do you want to disband the " + units.Count + " selected units?", "Disband Units", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
			}
			if (confirmed)
			{
				AppLog.Logger.Debug(string.Concat(new object[]
				{
					"Action:DisbandAction (",
					units.Count,
					")"
				}));
				ActionLog actionResult = new ActionLog("Disband");
				// The loop works on its own copy of the list, so the caller's list stays out of
				// the loop while units are disbanded.
				units = new List<Unit>(units);
				// Runs from last to first; each unit is tried on its own, and a failure does not
				// stop the rest.
				for (int i = units.Count - 1; i >= 0; i--)
				{
					TaggedReference transactionStatus = this.DisbandUnit(units[i]);
					if (transactionStatus.Outcome == InternalState.Initial)
					{
						// Tag holds the released manpower as a float and is printed with two
						// decimals, so 1.5 becomes "1.50".
						actionResult.Changes.Add(new ReportEntry(units[i], units[i].Name + " was disbanded; " + ((float)transactionStatus.Tag).ToString("0.00", CultureInfo.InvariantCulture) + " manpower released"));
					}
					else
					{
						actionResult.Failures.Add(new ReportEntry(units[i], "{1} was not disbanded - " + transactionStatus.Label));
					}
				}
				// Clear is used because disbanded units leave the view; the refresh runs once
				// after the whole batch.
				this.pendingChange = RefreshMode.Clear;
				this.handleRefresh(RefreshFlags.Tree | RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.InfoPanel | RefreshFlags.Layout | RefreshFlags.Status);
				this.addLogEntries(actionResult);
				this.AddActionResultToHistory(actionResult);
			}
		}

		/// <summary>
		/// Disbands one unit if CanDisband allows it, and puts the result of Disband into the
		/// status Tag; DisbandUnits reads that Tag as manpower.
		/// </summary>
		private TaggedReference DisbandUnit(Unit unit)
		{
			TaggedReference transactionStatus = unit.CanDisband();
			if (transactionStatus.Outcome == InternalState.Initial)
			{
				// A theatre is removed from the territory registry, which is first filled with all
				// the country's theatres, and its operational area colour is dropped if nothing
				// else uses it.
				if (unit.Formation == FormationType.theatre)
				{
					TerritoryRegistry.Initialize(UnitQueries.FilterByType(this.country.GetUnitPool(), FormationType.theatre));
					TerritoryRegistry.UnregisterTheatre(unit);
					OperationalAreas.RemoveIfEmpty(unit.BackColor);
				}
				// The leader is read before Disband, because the leader list must be told about
				// the leader that belonged to the unit.
				Leader leader = unit.AssignedLeader;
				transactionStatus.Tag = unit.Disband();
				this.lbLeaders.OnLeaderChanged(leader);
				this.DeselectKilledElement(unit);
			}
			return transactionStatus;
		}

		/// <summary>
		/// Works like AutoRenameUnits, but renames the regiments of each unit against the country's
		/// sub-units and reports each one under its superior.
		/// </summary>
		private void AutoRenameElements(List<Unit> units, bool selectRenamed, bool renameProtected)
		{
			this.CancelPickMode();
			if (units.Count == 0)
			{
				return;
			}
			bool showWarning = false;
			if (units.Count == 1 || AppSettings.Settings.ConfirmBatchActions == YesNoOption.No || MessageBox.Show(this, "Do you want to rename the elements of the " + units.Count + " selected units?", "Autorename elements", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				AppLog.Logger.Debug(string.Concat(new object[]
				{
					"Action:AutoRenameElements (",
					units.Count,
					",",
					selectRenamed,
					",",
					renameProtected,
					")"
				}));
				ActionLog actionResult = new ActionLog("Auto Rename Elements");
				foreach (Unit unit in units)
				{
					// A regiment (IsUnit) yields itself; a formation yields its regiments.
					List<Unit> elements = unit.IsUnit ? unit.AsList() : unit.Units;
					foreach (Unit element in elements)
					{
						bool renamed = false;
						bool confirmed = false;
						bool isProtected = Aldetix.Hoi3.Art.Filters2.Renamer.isNameProtected(element.Name);
						if (isProtected && !renameProtected && !showWarning)
						{
							using (NameProtectionDialog dialog = new NameProtectionDialog())
							{
								if (dialog.ShowDialog(this, element.Name) == DialogResult.Cancel)
								{
									// Cancel breaks only the element loop of the current unit; the
									// next unit's elements are still processed and may show the
									// dialog again.
									break;
								}
								if (dialog.Action == ScreenRegion.Center)
								{
									confirmed = true;
								}
								else if (dialog.Action == ScreenRegion.Left)
								{
									renameProtected = true;
									showWarning = true;
								}
								else if (dialog.Action == ScreenRegion.Right)
								{
									showWarning = true;
								}
							}
						}
						if (!isProtected || renameProtected || confirmed)
						{
							string nextFreeNameFromFilter = Aldetix.Hoi3.Art.Filters2.Renamer.getNextFreeNameFromFilter(this.country.GetSubUnits(), Aldetix.Hoi3.Art.Filters2.FilterManager.getMatchingFilter(element), element);
							if (nextFreeNameFromFilter.Length > 0 && !nextFreeNameFromFilter.Equals(element.Name))
							{
								string oldName = element.Name;
								element.SetName(nextFreeNameFromFilter);
								// The entry names the superior, so a selection of changed units
								// picks the formations, not the regiments.
								actionResult.Changes.Add(new ReportEntry(element.Superior, (Unit)null, oldName + " of {1} was renamed to " + nextFreeNameFromFilter));
								renamed = true;
							}
						}
						if (!renamed)
						{
							actionResult.Failures.Add(new ReportEntry(element.Superior, (Unit)null, element.Name + " of {1} was not renamed"));
						}
					}
				}
				if (actionResult.Changes.Count > 0)
				{
					if (selectRenamed)
					{
						this.SelectUnitList(actionResult.GetChangedUnits(), false);
					}
					this.handleRefresh(RefreshFlags.Tree | RefreshFlags.Maps | RefreshFlags.InfoPanel | RefreshFlags.PrimaryMap | RefreshFlags.Selection);
				}
				this.addLogEntries(actionResult);
				this.AddActionResultToHistory(actionResult);
			}
		}

		/// <summary>
		/// Moves every regiment of each unit into a new formation of its own, through
		/// TransferElement with a null target. Each unit gets a fresh TransferContext.
		/// </summary>
		private void ExplodeUnits(List<Unit> units)
		{
			this.CancelPickMode();
			if (units.Count == 0)
			{
				return;
			}
			// The log is created before the confirmation, but nothing is logged if the user
			// declines.
			ActionLog actionResult = new ActionLog("Explode");
			if (units.Count == 1 || AppSettings.Settings.ConfirmBatchActions == YesNoOption.No || MessageBox.Show(this, "Do you want to explode the " + units.Count + " selected units?", "Explode Units", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				AppLog.Logger.Debug(string.Concat(new object[]
				{
					"Action:Explode (",
					units.Count,
					")"
				}));
				for (int i = units.Count - 1; i >= 0; i--)
				{
					Unit unit = units[i];
					this.DeselectKilledElement(unit);
					TransferContext transferStatus = new TransferContext();
					// Each call passes null as target, so every regiment goes to a newly created
					// formation; the context's target ends as the last one made.
					for (int j = unit.Units.Count - 1; j >= 0; j--)
					{
						// printMessages is false, so the individual transfers are not logged; only
						// the summary per unit is.
						this.TransferElement(unit.Units[j], null, transferStatus, false);
					}
					// A unit whose regiments could not all be moved is reported as a failure under
					// its source, if a source was set.
					if (transferStatus.successful)
					{
						actionResult.Changes.Add(new ReportEntry(transferStatus.target, "Exploded " + transferStatus.source.Name));
					}
					else if (transferStatus.source != null)
					{
						actionResult.Failures.Add(new ReportEntry(transferStatus.source, "Could not explode {1} completely"));
					}
				}
				this.pendingChange = RefreshMode.Clear;
				this.handleRefresh(RefreshFlags.Tree | RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.Layout | RefreshFlags.Status);
				// After a successful explode, the Standard view switches to the default secondary
				// tab and the Detail view centres on the first changed unit.
				if (this.currentView == FilterCategory.Standard && actionResult.Changes.Count > 0)
				{
					this.secondaryTabs.SelectedTab = this.defaultTab;
				}
				else if (this.currentView == FilterCategory.Detail && actionResult.Changes.Count > 0)
				{
					this.adjustView(actionResult.Changes[0].FirstUnit, OrderKind.Center, false);
				}
				this.addLogEntries(actionResult);
				this.AddActionResultToHistory(actionResult);
			}
		}

		/// <summary>
		/// Changes a unit's HQ level together with its leader's rank. It does nothing unless the
		/// leader may change both its HQ level and its rank.
		/// </summary>
		private void ChangeHqAndLeaderRank(Unit unit, FormationType type)
		{
			if (unit == null)
			{
				return;
			}
			AppLog.Logger.Debug(string.Concat(new object[]
			{
				"Action:ChangeHQAndLeaderRank(",
				unit != null,
				",",
				type.ToString(),
				")"
			}));
			Leader leader = unit.AssignedLeader;
			// The rank check runs only if the HQ-level check passed, so the status shown in the
			// failure log is the first check that failed.
			TaggedReference transactionStatus = leader.CanChangeField(Leader.LeaderAspect.HqLevel);
			if (transactionStatus.Outcome == InternalState.Initial)
			{
				transactionStatus = leader.CanChangeField(Leader.LeaderAspect.Rank);
			}
			if (transactionStatus.Outcome == InternalState.Initial)
			{
				// The HQ level is changed first; the leader's rank is set only if that change
				// succeeds.
				if (this.ChangeHqLevel(unit, type).Outcome == InternalState.Initial)
				{
					if (leader.IsActive && unit.AssignedLeader != leader)
					{
						// The new level took the leader off the unit: the leader gets the rank the
						// level needs and is given the unit again.
						this.SetLeaderRank(leader, unit.GetRequiredRank());
						this.AssignLeaders(unit.AsList(), leader.AsList(), false);
					}
					else
					{
						// If the leader was kept, only the view is adjusted, as ChangeHqLevel
						// already logged and refreshed.
						this.adjustView(unit, OrderKind.IfHidden, true);
					}
				}
			}
			else
			{
				this.addLogEntry("Unable to change rank of " + leader.Name + " and HQ level of {1} - " + transactionStatus.Label, unit, null, LogLevel.Info);
			}
		}

		/// <summary>
		/// Moves regiments to the target formation, or to a new one when target is null, and then
		/// works out refresh flags, leader-list updates and a history entry from the shared
		/// TransferContext.
		/// </summary>
		private void TransferElements(List<Unit> elements, Unit target)
		{
			if (elements.Count == 0)
			{
				return;
			}
			AppLog.Logger.Debug(string.Concat(new object[]
			{
				"Action:TransferElements (",
				elements.Count,
				",",
				target != null,
				")"
			}));
			TransferContext transferStatus = new TransferContext();
			// Source and its leader are taken from the first element before any move, so the
			// leader is known even if the source is disbanded; TransferElement overwrites source
			// with each element's superior.
			transferStatus.source = elements[0].Superior;
			transferStatus.sourceParentLeader = elements[0].Superior.AssignedLeader;
			// Goes from last to first.
			for (int i = elements.Count - 1; i >= 0; i--)
			{
				this.TransferElement(elements[i], target, transferStatus, true);
			}
			if (transferStatus.target != null)
			{
				// Keeps the target's units in the usual order (Unit.Compare) after new ones are added.
				transferStatus.target.Units.Sort(Unit.Compare);
			}
			if (AppSettings.Settings.AutoMatchAirAndNavalLeaderRanks == YesNoOption.Yes)
			{
				// Rank syncing is tried on the source leader, and on the target leader only when
				// there is a target; the two results decide which leader-list entries get
				// refreshed below.
				transferStatus.sourceAutoRankChangeSuccessful = transferStatus.sourceParentLeader.SyncRankToUnit();
				transferStatus.targetAutoRankChangeSuccessful = transferStatus.target != null && transferStatus.target.AssignedLeader.SyncRankToUnit();
			}
			// The refresh mode is Clear only when the source was disbanded and no new target was
			// made; every other case uses Replace.
			long flags = RefreshFlags.Tree | RefreshFlags.Selection | RefreshFlags.Maps;
			if (transferStatus.sourceDone && transferStatus.targetCreated)
			{
				this.pendingChange = RefreshMode.Replace;
			}
			else if (transferStatus.sourceDone)
			{
				this.pendingChange = RefreshMode.Clear;
				flags |= RefreshFlags.Areas;
			}
			else if (transferStatus.targetCreated)
			{
				this.pendingChange = RefreshMode.Replace;
			}
			else
			{
				this.pendingChange = RefreshMode.Replace;
			}
			// A disbanded or upgraded source changes the layout and the leader's entry; otherwise
			// CheckRemoveParent runs on the surviving source.
			if (transferStatus.sourceDone)
			{
				this.DeselectKilledElement(transferStatus.source);
				flags |= (RefreshFlags.Layout | RefreshFlags.Status | RefreshFlags.View | RefreshFlags.View | RefreshFlags.InfoPanel);
				this.lbLeaders.OnLeaderChanged(transferStatus.sourceParentLeader);
			}
			else if (transferStatus.sourceUpgraded)
			{
				flags |= (RefreshFlags.Layout | RefreshFlags.Status | RefreshFlags.View | RefreshFlags.View | RefreshFlags.InfoPanel);
				this.lbLeaders.OnLeaderChanged(transferStatus.sourceParentLeader);
			}
			else
			{
				// CheckRemoveParent runs on a surviving source and on an existing target, but not
				// on a newly created target.
				this.CheckRemoveParent(transferStatus.source);
			}
			if (transferStatus.targetCreated)
			{
				if (this.autoStaff)
				{
					transferStatus.target.SetStatic(transferStatus.source.IsStatic());
				}
				flags |= (RefreshFlags.Layout | RefreshFlags.View | RefreshFlags.View | RefreshFlags.InfoPanel | RefreshFlags.Status);
			}
			else if (transferStatus.target != null)
			{
				this.CheckRemoveParent(transferStatus.target);
			}
			// The source leader may be told here a second time, in addition to the calls in the
			// branches above.
			if (transferStatus.sourceDone || transferStatus.sourceUpgraded || transferStatus.sourceAutoRankChangeSuccessful)
			{
				this.lbLeaders.OnLeaderChanged(transferStatus.sourceParentLeader);
			}
			if (transferStatus.targetAutoRankChangeSuccessful)
			{
				this.lbLeaders.OnLeaderChanged(transferStatus.target.AssignedLeader);
			}
			this.handleRefresh(flags);
			// The history entry goes under Changes or Failures as a whole, depending on whether
			// any transfer failed; the disbanded source is left out.
			ActionLog actionResult = new ActionLog("");
			List<ReportEntry> entries = transferStatus.successful ? actionResult.Changes : actionResult.Failures;
			// Per-element messages were already logged by TransferElement, so addLogEntries is not
			// called here.
			if (!transferStatus.sourceDone)
			{
				entries.Add(new ReportEntry(transferStatus.source, (string)null));
			}
			entries.Add(new ReportEntry(transferStatus.target, (string)null));
			this.AddActionResultToHistory(actionResult);
		}

		/// <summary>
		/// Moves one regiment and updates the shared TransferContext. The flags use |=, so each one
		/// stays set across the elements of a batch once any transfer sets it.
		/// </summary>
		private void TransferElement(Unit element, Unit target, TransferContext transferStatus, bool printMessages)
		{
			// The source is read before the move, since afterwards element.Superior is the target.
			transferStatus.source = element.Superior;
			// The two settings choose whether transfers are limited to the same province and
			// whether the attack delay is ignored.
			TaggedReference transactionStatus = element.TransferElement(target, AppSettings.Settings.LimitTransfersToSameProvince == RuleEnforcement.Strict, AppSettings.Settings.IgnoreAttackDelay == RuleEnforcement.Relaxed);
			if (transactionStatus.Outcome == InternalState.Initial)
			{
				transferStatus.target = element.Superior;
				// A null target means the transfer made a new formation, which is now the
				// element's superior.
				transferStatus.targetCreated |= (target == null);
				// The source counts as disbanded when its Data is null after the move.
				transferStatus.sourceDone |= (transferStatus.source != null && transferStatus.source.Data == null);
				// Set when the source survives with a single element, so it shows at the level below.
				transferStatus.sourceUpgraded |= (transferStatus.source != null && !transferStatus.sourceDone && transferStatus.source.IsSingleDivision());
				// Reassigning target affects only this call, so a caller that passes null every
				// time gets a new formation for each element.
				if (target == null)
				{
					target = transferStatus.target;
					// The defaults are indexed by the new formation's Domain, so the array order
					// must match the Domain values: brigade, then air, then fleet.
					string[] defaultNames = new string[]
					{
						AppSettings.Settings.BrigadeDefaultName,
						AppSettings.Settings.AirDefaultName,
						AppSettings.Settings.FleetDefaultName
					};
					this.AssignName(target, this.country.GetSortedUnits(), "", defaultNames[(int)target.Domain]);
				}
				// The message text depends on whether the source was disbanded by the move.
				if (printMessages)
				{
					if (transferStatus.source.Data == null)
					{
						this.addLogEntry("Transferred " + element.Name + " from " + transferStatus.source.Name + " (disbanded) to {1}", transferStatus.target, null, LogLevel.Warning);
						return;
					}
					this.addLogEntry("Transferred " + element.Name + " from {1} to {2}", transferStatus.source, transferStatus.target, LogLevel.Warning);
					return;
				}
			}
			else
			{
				// One failed element marks the whole batch as unsuccessful.
				transferStatus.successful = false;
				// No failure message is logged when the element is already in the target.
				if (printMessages && element.Superior != target)
				{
					if (target == null)
					{
						this.addLogEntry("Could not transfer " + element.Name + " from {1} to new brigade", transferStatus.source, null, LogLevel.Info);
						return;
					}
					this.addLogEntry("Could not transfer " + element.Name + " from {1} to {2}", transferStatus.source, target, LogLevel.Info);
				}
			}
		}

		/// <summary>
		/// Asks for a province and deploys the pending units there as a theatre.
		/// </summary>
		private void DeployUnits()
		{
			using (DeployDialog deployDialog = new DeployDialog())
			{
				// The two flags come from whether the pending units contain the Air or the Naval
				// recruit mode, and they select which provinces SelectIndex offers.
				bool onWater = UnitQueries.HasRecruitMode(this.pendingUnits, RecruitMode.Air);
				bool onLand = UnitQueries.HasRecruitMode(this.pendingUnits, RecruitMode.Naval);
				SortedDictionary<string, Province> targets = AssetLoader.MapBuilder.SelectIndex(onWater, onLand);
				deployDialog.Initialize("Deploy to", new List<string>(targets.Keys), null);
				if (deployDialog.ShowDialog(this) == DialogResult.OK)
				{
					// The chosen label is mapped back to its province through allByLabel.
					int provinceId = AssetLoader.MapBuilder.allByLabel[deployDialog.GetSelectedItem()].ProvinceId;
					this.TransferElementsToTheatre(this.pendingUnits, provinceId);
				}
			}
		}

		/// <summary>
		/// Merges the selected theatres into absorbTarget after the dialog is confirmed. Depending
		/// on the dialog, it attaches their units and disbands them or just deselects them.
		/// </summary>
		private void AbsorbTheatres()
		{
			this.CancelPickMode();
			using (AbsorbTheatresDialog absorbDialog = new AbsorbTheatresDialog())
			{
				if (absorbDialog.ShowDialog(this, this.absorbTarget) == DialogResult.OK)
				{
					AppLog.Logger.Debug("Action:AbsorbTheatres (" + this.absorbTarget.Name + ")");
					// absorbTarget is added if it was not selected, so the registry and the merge
					// always include it.
					List<Unit> theatres = UnitQueries.FilterByType(this.selectedUnits, FormationType.theatre);
					if (!theatres.Contains(this.absorbTarget))
					{
						theatres.Add(this.absorbTarget);
					}
					// The registry must be filled with these theatres before MergeUnits, and
					// ResetAll clears it after the loop.
					TerritoryRegistry.Initialize(theatres);
					TerritoryRegistry.MergeUnits(this.absorbTarget, theatres);
					ActionLog actionResult = new ActionLog("Absorb Theatres");
					// Goes from last to first.
					for (int i = theatres.Count - 1; i >= 0; i--)
					{
						// absorbTarget keeps its area and is neither disbanded nor deselected.
						if (theatres[i] == this.absorbTarget)
						{
							continue;
						}
						if (absorbDialog.AttachUnits)
						{
							Unit theatre = theatres[i];
							// Elements are attached from last to first.
							for (int j = theatre.Elements.Count - 1; j >= 0; j--)
							{
								Unit element = theatre.Elements[j];
								this.absorbTarget.Attach(element);
							}
							this.addLogEntry("All units of {1} were attached to {2}", theatre, this.absorbTarget, LogLevel.Warning);
						}
						// With DisbandAbsorbed off, the absorbed theatre stays but loses its area
						// and is only deselected.
						if (absorbDialog.DisbandAbsorbed)
						{
							this.addLogEntry("Operational area of " + theatres[i].Name + "(disbanded) assigned to {1}", this.absorbTarget, null, LogLevel.Warning);
							this.DisbandUnit(theatres[i]);
						}
						else
						{
							this.DeselectKilledElement(theatres[i]);
							this.addLogEntry("Operational area of {1} assigned to {2}", theatres[i], this.absorbTarget, LogLevel.Warning);
						}
						actionResult.Changes.Add(new ReportEntry(theatres[i], (string)null));
					}
					TerritoryRegistry.ResetAll();
					this.pendingChange = RefreshMode.Clear;
					this.handleRefresh(RefreshFlags.Tree | RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.InfoPanel | RefreshFlags.Layout | RefreshFlags.Areas | RefreshFlags.Status);
					// absorbTarget is added last, after the absorbed theatres.
					actionResult.Changes.Add(new ReportEntry(this.absorbTarget, (string)null));
					this.AddActionResultToHistory(actionResult);
				}
			}
		}

		/// <summary>
		/// Hands the given units back to their owners through DetachUnits. Units it does not return
		/// are reported as failures.
		/// </summary>
		private void ReturnExpeditionaryUnits(List<Unit> units)
		{
			if (units.Count <= 0)
			{
				return;
			}
			ActionLog actionResult = new ActionLog("Return Expeditionary Units");
			List<Unit> list = new List<Unit>(units);
			// Owners are recorded before detaching, so the report shows the owner each unit had
			// before the move.
			Dictionary<Unit, string> owners = new Dictionary<Unit, string>();
			foreach (Unit current in list)
			{
				owners.Add(current, current.GetOwner());
			}
			// Selection is refreshed for each returned unit, and the full refresh also runs once
			// per returned unit; nothing is refreshed fully if none returned.
			List<Unit> returned = this.country.DetachUnits(units, this.saveRoot);
			foreach (Unit current2 in returned)
			{
				this.DeselectKilledElement(current2);
				this.handleRefresh(RefreshFlags.Selection);
				list.Remove(current2);
			}
			// What remains in the copy after removing the returned units are the failures.
			foreach (Unit current3 in list)
			{
				actionResult.Failures.Add(new ReportEntry(current3, current3.Name + " could not be returned"));
			}
			foreach (Unit current4 in returned)
			{
				string text = "Returned " + current4.Name + " to " + owners[current4];
				actionResult.Changes.Add(new ReportEntry(text));
				this.pendingChange = RefreshMode.Clear;
				this.handleRefresh(RefreshFlags.Tree | RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.InfoPanel | RefreshFlags.Layout | RefreshFlags.Areas | RefreshFlags.Status);
			}
			this.addLogEntries(actionResult);
			this.AddActionResultToHistory(actionResult);
		}

		/// <summary>
		/// Sends the units to a country picked from ScenarioDates' related countries, then reports
		/// the units sent and the ones that failed.
		/// </summary>
		private void SendExpeditionaryUnits(List<Unit> units)
		{
			if (units.Count > 0)
			{
				AppLog.Logger.Debug("Action:SendExpeditionaryUnits");
				List<Unit> list = new List<Unit>(units);
				using (SelectionDialog<string> countrySelectionDialog = new SelectionDialog<string>())
				{
					List<string> relatedCountries = ScenarioDates.GetRelatedCountries(this.country.CountryTag);
					// The dialog is set up before the empty check; on an empty list only a status
					// message is shown, and the using block disposes the dialog.
					countrySelectionDialog.Setup("Select country", relatedCountries, "", false, true, true);
					if (relatedCountries.Count == 0)
					{
						MainForm.commandSetPrimary.ShowMessage("No valid target countries for sending expeditionary units found", MainForm.paletteColors[1]);
						return;
					}
					if (countrySelectionDialog.ShowDialog(this) == DialogResult.OK)
					{
						// The units go to the save-file node of the chosen country, found under
						// saveRoot.
						List<Unit> sent = this.country.DetachAndCollect(list, CountryLoader.FindCountryNode(this.saveRoot, countrySelectionDialog.SelectedItem()));
						ActionLog actionResult = new ActionLog("Send Expeditionary Units");
						foreach (Unit current in sent)
						{
							actionResult.Changes.Add(new ReportEntry("Sent " + current.Name + " to " + countrySelectionDialog.SelectedItem()));
							this.DeselectKilledElement(current);
							this.handleRefresh(RefreshFlags.Selection);
							list.Remove(current);
						}
						// Units that DetachAndCollect did not return stay in the copy and are
						// reported as not sent.
						foreach (Unit current2 in list)
						{
							actionResult.Failures.Add(new ReportEntry(current2, "{1} could not be sent"));
						}
						// The full refresh runs only if at least one unit was sent.
						if (sent.Count > 0)
						{
							this.pendingChange = RefreshMode.Clear;
							this.handleRefresh(RefreshFlags.Tree | RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.InfoPanel | RefreshFlags.Layout | RefreshFlags.Areas | RefreshFlags.Status);
						}
						this.addLogEntries(actionResult);
						this.AddActionResultToHistory(actionResult);
					}
				}
			}
		}

		/// <summary>
		/// Adds the flagged units to the given ones, pins the result and switches to a selection
		/// pick mode.
		/// </summary>
		private void ExpandSelection(List<Unit> units)
		{
			// Works on a copy, so the caller's list is not changed; units already present are not
			// added twice.
			units = new List<Unit>(units);
			foreach (Unit unit in UnitQueries.GetFlaggedUnits(this.country.GetSortedUnits()))
			{
				if (!units.Contains(unit))
				{
					units.Add(unit);
				}
			}
			// Pinning must happen before the view switch, so that the new view shows the expanded
			// set.
			this.SetPinnedUnits(units, false);
			// Saves the current view as the group kind before switching to Bulk grouped by formation.
			this.groupKind = this.currentView;
			this.SetFilterCategory(FilterCategory.Detail, FilterMode.Summary);
			this.SetPickMode(MapViewFilter.SELECTED);
		}
	}
}
