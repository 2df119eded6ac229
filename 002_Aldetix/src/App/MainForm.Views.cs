using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Aldetix.Hoi3.Art;
using App.Units;
using FilterEditor;

namespace App {

	public partial class MainForm : Form {

		#region Views

		/// <summary>
		/// The layout ratio (the main map's chart laid out this many times as wide as the map)
		/// runs between these; the ratio slider's ends stand for them and its middle for 1.
		/// </summary>
		private const float MinLayoutRatio = 0.2f;
		private const float MaxLayoutRatio = 5f;

		/// <summary>
		/// Only the pinned units (Unit.Selected) are shown ("Pin selected units", key N).
		/// </summary>
		private bool unitsPinned;
		/// <summary>
		/// The control the hover preview was last shown on.
		/// </summary>
		private Control toolTipOwner;

		/// <summary>
		/// Shows the category in its next variant: the one after the variant it last showed, in the
		/// order of FilterMode, among those the settings let into the sequence ("Layout sub mode
		/// sequence"). OOB has one variant. Right-click on a layout button, Shift+M.
		/// </summary>
		private void SetFilterCategory(FilterCategory category) {
			List<FilterMode> sequence = new List<FilterMode>();
			FilterMode current;
			if (category == FilterCategory.Detail) {
				current = detailMode;
				addToSequence(sequence, AppSettings.Settings.GroupByFormation, FilterMode.Summary);
				addToSequence(sequence, AppSettings.Settings.GroupByTheatre, FilterMode.Breakdown);
				addToSequence(sequence, AppSettings.Settings.GroupByFilter, FilterMode.Comparison);
				addToSequence(sequence, AppSettings.Settings.GroupByCountry, FilterMode.Timeline);
			} else if (category == FilterCategory.Overlay) {
				current = secondarySort;
				addToSequence(sequence, AppSettings.Settings.Geo0Active, FilterMode.Grid);
				addToSequence(sequence, AppSettings.Settings.Geo0BActive, FilterMode.Radial);
				addToSequence(sequence, AppSettings.Settings.Geo4Active, FilterMode.Chain);
			} else {
				current = primarySort;
				sequence.Add(FilterMode.Hierarchy);
			}
			// A variant left out of the sequence (or none at all) is followed by the first one;
			// with an empty sequence the category keeps its variant.
			FilterMode next = FilterMode.Cycle;
			if (sequence.Count > 0) {
				next = sequence[(sequence.IndexOf(current) + 1) % sequence.Count];
			}
			SetFilterCategory(category, next);
		}

		private static void addToSequence<T>(List<T> sequence, YesNoOption active, T item) {
			if (active == YesNoOption.Yes) {
				sequence.Add(item);
			}
		}

		/// <summary>
		/// Shows the category in the variant; FilterMode.Cycle keeps the variant the category last
		/// showed. The right panel, the tab maps of each level, belongs to OOB (only its view fills
		/// them): the other categories hide it, and OOB shows it again as BtnSideR left it.
		/// </summary>
		private void SetFilterCategory(FilterCategory category, FilterMode mode) {
			if (mode != FilterMode.Cycle) {
				if (category == FilterCategory.Standard) {
					primarySort = mode;
				} else if (category == FilterCategory.Detail) {
					detailMode = mode;
				} else {
					secondarySort = mode;
				}
			}
			currentView = category;
			detailSplit.Panel2Collapsed = category != FilterCategory.Standard || !newButton.Checked;
			if (country != null) {
				pendingChange = RefreshMode.Replace;
				handleRefresh(RefreshFlags.ModeRefresh | RefreshFlags.View | RefreshFlags.Maps | RefreshFlags.Selection | RefreshFlags.CenterDetailMap);
			} else {
				updateViewButtons();
			}
		}

		/// <summary>
		/// The layout buttons show the category shown.
		/// </summary>
		private void updateViewButtons() {
			stopButton.Checked = currentView == FilterCategory.Standard;
			sortButton.Checked = currentView == FilterCategory.Detail;
			cutButton.Checked = currentView == FilterCategory.Overlay;
		}

		/// <summary>
		/// Takes the slider's value as the layout ratio of the category shown (OOB and Bulk have one
		/// each; Geo none): 0 gives MinLayoutRatio, 0.5 a chart as wide as the map, 1
		/// MaxLayoutRatio.
		/// </summary>
		private void SetOutlinerFilter(float value) {
			float ratio = (float)(MinLayoutRatio * Math.Pow(MaxLayoutRatio / MinLayoutRatio, value));
			if (currentView == FilterCategory.Standard) {
				InternalSettings.Settings.LayoutRatioOob = ratio;
			} else if (currentView == FilterCategory.Detail) {
				InternalSettings.Settings.LayoutRatioBulk = ratio;
			}
		}

		/// <summary>
		/// The layout ratio of the category shown, kept between MinLayoutRatio and MaxLayoutRatio
		/// (an unset ratio is 0); Geo places the units at their provinces and has 1.
		/// </summary>
		private float getLayoutRatio() {
			float ratio;
			if (currentView == FilterCategory.Standard) {
				ratio = InternalSettings.Settings.LayoutRatioOob;
			} else if (currentView == FilterCategory.Detail) {
				ratio = InternalSettings.Settings.LayoutRatioBulk;
			} else {
				return 1f;
			}
			return Math.Max(MinLayoutRatio, Math.Min(MaxLayoutRatio, ratio));
		}

		/// <summary>
		/// The main map is laid out again at the layout ratio of the category shown, which the
		/// slider then shows.
		/// </summary>
		private void refreshLayout() {
			float ratio = getLayoutRatio();
			outlinerFilter.SetValue((float)(Math.Log(ratio / MinLayoutRatio) / Math.Log(MaxLayoutRatio / MinLayoutRatio)));
			detailMap.SetLayoutRatio(ratio);
			detailMap.RefreshLayout();
		}

		private void refreshMap(MapView map) {
			if (map != null) {
				map.RefreshLayout();
			}
		}

		/// <summary>
		/// The maps beside the main one: undeployed units, selection and the tab maps of each level.
		/// </summary>
		private MapView[] getSideMaps() {
			return new MapView[] { detailView, lastMap, secondaryMap, tertiaryMap, quaternaryMap, mapLeft, mapRight, mapPreview, mapOverview, mapInset };
		}

		private void refreshMiniMaps() {
			foreach (MapView map in getSideMaps()) {
				refreshMap(map);
			}
		}

		/// <summary>
		/// Every map is painted again, so the cards show what changed in them (selection, tags).
		/// </summary>
		private void refreshOverview() {
			detailMap.Redraw();
			foreach (MapView map in getSideMaps()) {
				if (map != null) {
					map.Redraw();
				}
			}
		}

		/// <summary>
		/// The selection map is laid out with the selected units its container was just given.
		/// </summary>
		private void layoutSelection() {
			lastMap.RefreshLayout();
		}

		/// <summary>
		/// The card to show the unit by: on the main map, else on a tab map of its level, else among
		/// the undeployed units; null when no map shows it.
		/// </summary>
		private FormationMarker getMarker(Unit unit) {
			if (unit.Slots[ViewState.MainLevel] != null) {
				return unit.Slots[ViewState.MainLevel];
			}
			for (int level = ViewState.FirstTabLevel; level < unit.Slots.Length; level++) {
				if (unit.Slots[level] != null) {
					return unit.Slots[level];
				}
			}
			return unit.Slots[ViewState.UndeployedLevel];
		}

		/// <summary>
		/// The spacing of the cards of each detail level (cellSizes) times the spacing factors of
		/// the settings.
		/// </summary>
		private static void scaleCellSizes() {
			for (int i = 0; i < cellSizes.Length; i++) {
				scaledCellSizes[i] = new Size((int)Math.Round(cellSizes[i].Width * AppSettings.Settings.HorizontalSpacingFactor), (int)Math.Round(cellSizes[i].Height * AppSettings.Settings.VerticalSpacingFactor));
			}
		}

		// ----

		/// <summary>
		/// The detail level items of the context menu: the map the menu was opened on shows its
		/// cards at the item's level (its Tag; "Full details", on the selection map only, has
		/// none). The main map has a level of its own, so has the selection map; the undeployed
		/// and tab maps share one.
		/// </summary>
		private void SetDetailLevel(object sender, EventArgs e) {
			ToolStripItem item = (ToolStripItem)sender;
			TerrainKind style = item.Tag != null ? (TerrainKind)int.Parse((string)item.Tag) : TerrainKind.WaterAlt;
			MapView map = contextMenu.Tag as MapView;
			if (map == detailMap) {
				SetMapMode(style);
				return;
			}
			if (map == lastMap) {
				dragMode = style;
			} else {
				lastStance = style;
			}
			refreshDetailLevel();
		}

		/// <summary>
		/// The main map shows its cards at the detail level.
		/// </summary>
		private void SetMapMode(TerrainKind style) {
			defaultStance = style;
			refreshDetailLevel();
		}

		private void refreshDetailLevel() {
			if (country != null) {
				pendingChange = RefreshMode.Replace;
				handleRefresh(RefreshFlags.ModeRefresh | RefreshFlags.View | RefreshFlags.Selection);
			}
		}

		/// <summary>
		/// The zoom wheel over the main map: down a detail level smaller, up one larger.
		/// </summary>
		private void ZoomOnWheel(object sender, MouseEventArgs e) {
			CycleLevel(e.Delta < 0);
		}

		/// <summary>
		/// Shift+, and Shift+.: the main map's cards one detail level down (backwards) or up, among
		/// the levels the settings let into the sequence ("Zoom level sequence"); past the last one
		/// the level stays.
		/// </summary>
		private void CycleLevel(bool backwards) {
			List<TerrainKind> levels = new List<TerrainKind>();
			addToSequence(levels, AppSettings.Settings.IncludeNameOnlyZoomLevel, TerrainKind.PlainsAlt);
			addToSequence(levels, AppSettings.Settings.IncludeMicroZoomLevel, TerrainKind.Forest);
			addToSequence(levels, AppSettings.Settings.IncludeMiniZoomLevel, TerrainKind.ForestAlt);
			addToSequence(levels, AppSettings.Settings.IncludeSmallZoomLevel, TerrainKind.Mountain);
			addToSequence(levels, AppSettings.Settings.IncludeNormalZoomLevel, TerrainKind.MountainAlt);
			addToSequence(levels, AppSettings.Settings.IncludeLargeZoomLevel, TerrainKind.Water);
			if (backwards) {
				levels.Reverse();
			}
			foreach (TerrainKind level in levels) {
				if (backwards ? level < defaultStance : level > defaultStance) {
					SetMapMode(level);
					return;
				}
			}
		}

		/// <summary>
		/// "Display fleets at home port" (Geo): fleets are placed at their home port, or where they
		/// are.
		/// </summary>
		private void ToggleFleetsAtHome(object sender, EventArgs e) {
			Unit.SetShowRebaseTargets(country.GetSortedUnits(), !Unit.ShowRebaseTargets);
			collapseItem.Checked = Unit.ShowRebaseTargets;
			pendingChange = RefreshMode.Replace;
			handleRefresh(RefreshFlags.ModeRefresh | RefreshFlags.View | RefreshFlags.Selection);
		}

		/// <summary>
		/// "Pin selected units and hide others" / "Unpin units and display all".
		/// </summary>
		private void PinSelectedUnits(object sender, EventArgs e) {
			TogglePinnedView();
		}

		// ----

		/// <summary>
		/// BtnSideL.
		/// </summary>
		private void OnRedoRequested(object sender, EventArgs e) {
			toggleLeftPanel();
		}

		/// <summary>
		/// BtnSideR.
		/// </summary>
		private void OnReloadRequested(object sender, EventArgs e) {
			toggleRightPanel();
		}

		/// <summary>
		/// Another tab of either panel: a preview shown over a map of the tab left behind is
		/// hidden.
		/// </summary>
		private void OnTabChanged(object sender, EventArgs e) {
			hideOutlinerToolTip();
			hoverTarget = null;
		}

		/// <summary>
		/// A tab map takes the focus when the mouse enters it, so that the wheel scrolls it.
		/// </summary>
		private void FocusSender(object sender, EventArgs e) {
			((Control)sender).Focus();
		}

		// ----

		/// <summary>
		/// Shows the hover preview at x, y of the control (drawn by DrawHoverTooltip from
		/// previewImage, sized by SizeHoverTooltip; the text is not shown) until it is hidden.
		/// </summary>
		private void showOutlinerToolTip(string text, Control control, int x, int y) {
			toolTipOwner = control;
			secondaryTooltip.Show(text, control, x, y);
		}

		private void hideOutlinerToolTip() {
			if (toolTipOwner != null) {
				secondaryTooltip.Hide(toolTipOwner);
				toolTipOwner = null;
			}
		}

		#endregion
	}
}
