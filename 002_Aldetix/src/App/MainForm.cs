/*
 * MainForm is the application's main window. It holds the loaded save and country, the unit
 * selection lists, the map views, and every toolbar and menu control. The static constructor runs
 * once and works out layout sizes from Unit.CardSizes and the primary screen width. When the map
 * context menu opens, UpdateContextMenu records the clicked view and the unit under the cursor in
 * activeMap, hitResult and absorbTarget, so the click handlers that follow depend on that opening
 * step having run first. Selection handlers build a unit list and pass it to selectUnit, reading
 * Ctrl as "add to selection"; display and layout handlers change shared state and then call
 * handleRefresh with flags.
 */
namespace App
{
	using Aldetix.Common;
	using Aldetix.Hoi3.Art;
	using Aldetix.Hoi3.Art.Core;
	using Antlr.Runtime;
	using App.Units;
	using DevIL;
	using NLog;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;
	using FilterEditor;
	using App.Events;
	
	public partial class MainForm : Form
	{
		private const int PaneWidth = 300;
		private const string ManualUrl = "http://www.oob-tool.example/manual/contents.php";
		private const string HomeUrl = "http://www.oob-tool.example/index.php";
		private const string BugReportUrl = "http://www.oob-tool.example/bug_reports.php";
		private const string VersionUrl = "http://www.oob-tool.example/currentversion.txt";
		private const string DownloadsUrl = "http://www.oob-tool.example/downloads.php";
		private const string ArtSuffix = "_ART";
		private const float ScaleStep = 0.05f;
		/// <summary>
		/// The pick mode currently armed on the maps. SetPickMode sets it, for example when
		/// rebasing to a carrier.
		/// </summary>
		private MapViewFilter viewMode;
		/// <summary>
		/// Tells the next refresh whether the selection panel is appended to or replaced. Callers
		/// set it just before handleRefresh so that the refresh reads the new value.
		/// </summary>
		private RefreshMode pendingChange;
		/// <summary>
		/// The active layout category. UpdateContextMenu reads it to choose which empty-space items
		/// appear: some only under Overlay, some under any category but Standard.
		/// </summary>
		private FilterCategory currentView;
		private FilterCategory groupKind;
		private readonly string[] modeNames = new string[] { "None", "OOB", "GEO (0)", "GEO (0B)", "GEO (4)", "Bulk (grouped by formation)", "Bulk (grouped by Theatre)", "Bulk (grouped by filter)", "Bulk (grouped by country)" };
		private FilterMode primarySort = FilterMode.Hierarchy;
		private FilterMode secondarySort = FilterMode.Grid;
		private FilterMode detailMode = FilterMode.Summary;
		private List<TerrainKind> selectedStances = new List<TerrainKind>();
		private List<FilterMode> sortModes = new List<FilterMode>();
		/// <summary>
		/// Computed once in the static constructor from card size 7 plus a fixed margin. Together
		/// with rightColumnWidth it is subtracted from the screen width to give availableWidth.
		/// </summary>
		private static readonly int leftColumnWidth;
		private static readonly int rightColumnWidth;
		/// <summary>
		/// Four colours, shared with the rest of the assembly because the field is internal static.
		/// </summary>
		internal static readonly Color[] paletteColors;
		private static readonly Font RegularFont;
		private static readonly Font BoldFont;
		private static readonly Size defaultSize;
		private List<FilterMode> pendingSortModes = new List<FilterMode>();
		/// <summary>
		/// Eight entries, all 10 wide, whose index lines up with Unit.CardSizes. Entry 0 is empty,
		/// and entries 5 to 7 are the same.
		/// </summary>
		private static Size[] cellSizes;
		/// <summary>
		/// Same length as cellSizes. scaleCellSizes fills it, and widthRatios is computed from the
		/// filled values.
		/// </summary>
		private static Size[] scaledCellSizes;
		/// <summary>
		/// Screen width left after the two side columns, fixed when the class loads. initialWidth
		/// starts with the same value.
		/// </summary>
		private static int availableWidth;
		private static int initialWidth;
		/// <summary>
		/// Eight ratios. Entry i is (card i width + scaled cell i width) divided by the same sum
		/// for index 5, so entries 0 and 5 are set to 1 directly.
		/// </summary>
		private static float[] widthRatios;
		private SettingsForm settingsForm;
		private FilterForm filterForm;
		private ExpressionExplorerForm expressionExplorer;
		private DrawSurface drawSurface;
		private IMapHost mapHost;
		/// <summary>
		/// The current selection. RefineSelection passes a copy of it, not the list itself, to
		/// selectUnit.
		/// </summary>
		private List<Unit> selectedUnits = new List<Unit>();
		private List<Unit> pendingUnits = new List<Unit>();
		/// <summary>
		/// Formations whose check is set. They feed several select handlers, and showPanelItem is
		/// enabled only while this list is non-empty.
		/// </summary>
		private List<Unit> checkedFormations = new List<Unit>();
		/// <summary>
		/// Its GetResults list is what SelectSearchResults selects.
		/// </summary>
		private EntitySearch selectionHistory = new EntitySearch();
		private static BindingSource dataBindings = new BindingSource();
		private ToolStrip mainToolbar;
		internal static CommandSet commandSetPrimary;
		internal static CommandSet commandSetSecondary;
		internal static CommandSet StatusLog;
		internal static List<LogEntry> logEntries = new List<LogEntry>();
		private TabPage tabGeneral;
		private TabPage tabOrders;
		private TabPage tabMoves;
		private TabPage tabTargets;
		private TabPage tabTerritory;
		private TabPage defaultTab;
		private TabPage tabRoutes;
		private TabPage tabNotes;
		private FilterEditor.MapView primaryMap;
		private FilterEditor.MapView secondaryMap;
		private FilterEditor.MapView tertiaryMap;
		private FilterEditor.MapView quaternaryMap;
		private FilterEditor.MapView mapLeft;
		private FilterEditor.MapView mapRight;
		private FilterEditor.MapView mapPreview;
		private FilterEditor.MapView mapOverview;
		private FilterEditor.MapView mapInset;
		/// <summary>
		/// Set each time the context menu opens. It is null when the menu was opened from a control
		/// that is not a MapView, and handlers such as SelectUnitsInView read it afterwards.
		/// </summary>
		private FilterEditor.MapView activeMap;
		private DragCursorSet actionState;
		private Control focusedControl;
		private object hoverTarget;
		private Bitmap previewImage;
		private TerrainKind defaultStance = TerrainKind.MountainAlt;
		private TerrainKind lastStance = TerrainKind.MountainAlt;
		private TerrainKind dragMode = TerrainKind.WaterAlt;
		private TerrainKind hoverMode;
		private bool isBusy;
		/// <summary>
		/// The unit under the cursor when the context menu opened, or null over empty space.
		/// Several handlers below dereference it without a check, so they rely on a menu opened
		/// over a unit.
		/// </summary>
		private Unit absorbTarget;
		/// <summary>
		/// The marker hit by the last context-menu opening. absorbTarget is taken from its
		/// Formation.
		/// </summary>
		private FormationMarker hitResult;
		private string savePath;
		private ConfigNode saveRoot;
		private Country country;
		private ConfigNode countryNode;
		private string latestVersion;
		private bool showTerritories;
		private bool showUnits;
		private bool showSupply;
		private bool autoStaff;
		private bool hasUnsavedChanges;
		private Unit hoveredFormation;
		private int lastHoverIndex = -1;
		private IContainer components;
		private SplitContainer mainSplit;
		private Panel sidePanel;
		private SplitContainer detailSplit;
		private FilterEditor.MapView detailMap;
		private OpenFileDialog openDialog;
		private ToolStrip secondaryToolbar;
		private ToolStripButton openButton;
		private ToolStripButton saveButton;
		private ToolStripButton newButton;
		private ToolStripSeparator toolbarSeparatorA;
		private ToolStripButton zoomInButton;
		private ToolStripSeparator toolbarSeparatorB;
		private ToolStripButton zoomOutButton;
		private ToolStripButton fitButton;
		private ToolStripButton printButton;
		private ToolTip mainTooltip;
		private SaveFileDialog saveDialog;
		private ToolStripSplitButton undoSplitButton;
		private ToolStripMenuItem undoMenuItem;
		private ToolTip secondaryTooltip;
		private ToolStripSeparator menuSeparatorA;
		private ToolStripButton redoButton;
		private SplitContainer infoSplit;
		private ToolStripSplitButton filterSplitButton;
		private ToolStripMenuItem filterAllMenu;
		private ToolStripMenuItem filterNoneMenu;
		private ContextMenuStrip contextMenu;
		private ToolStripMenuItem contextSelectItem;
		private ToolStripMenuItem contextMoveItem;
		private ToolStripMenuItem contextAttackItem;
		private ToolStripMenuItem contextFollowItem;
		private ToolStripMenuItem contextGuardItem;
		private ToolStripMenuItem contextPatrolItem;
		private ToolStripMenuItem contextHoldItem;
		private ToolStripMenuItem contextAssaultItem;
		private ToolStripMenuItem contextRetreatItem;
		private ToolStripMenuItem contextReserveItem;
		private ToolStripMenuItem contextDeployItem;
		private ToolStripMenuItem contextRegroupItem;
		private ToolStripMenuItem contextSupplyItem;
		private ToolStripMenuItem contextFlankItem;
		private ToolStripSeparator contextSeparatorA;
		private ToolStripMenuItem contextHideItem;
		private ToolStripMenuItem contextShowItem;
		private ToolStripMenuItem contextLockItem;
		private ToolStripMenuItem contextUnlockItem;
		private ToolStripButton stopButton;
		private ToolStripButton pauseButton;
		private ToolStripMenuItem contextBreakItem;
		private ToolStripMenuItem contextJoinItem;
		private ToolStripMenuItem contextSplitItem;
		private ToolStripMenuItem contextMergeItem;
		private ToolStripMenuItem contextCopyItem;
		private ToolStripMenuItem contextPasteItem;
		private ToolStripMenuItem contextCutItem;
		private ToolStripButton cutButton;
		private ToolStripMenuItem contextDeleteItem;
		private ToolStripButton copyButton;
		private ToolStripButton pasteButton;
		private ToolStripSeparator menuSeparatorB;
		private ToolStripButton undoButton;
		private ToolStripMenuItem viewMenuItem;
		private ToolStripButton exportButton;
		private ToolStripButton importButton;
		private ToolStripButton printPreviewButton;
		private ToolStripButton helpButton;
		private ToolStripSeparator menuSeparatorC;
		private ToolStripButton aboutButton;
		private ToolStripButton settingsButton;
		private ToolStripSeparator menuSeparatorD;
		private LogListBox lbLog;
		private ToolStripMenuItem theatreMenuItem;
		private ToolStripSeparator menuSeparatorE;
		private ToolStripSeparator menuSeparatorF;
		private ToolStripMenuItem theatreOnlyItem;
		private ToolStripMenuItem armyGroupItem;
		private ToolStripMenuItem commandRangeItem;
		private ToolStripMenuItem reserveItem;
		private ToolStripMenuItem supplyItem;
		private ToolStripMenuItem routeItem;
		private ToolStripMenuItem extraItem;
		private ToolStripButton zoomResetButton;
		private ToolStripButton alignButton;
		private ToolStripButton distributeButton;
		private ToolStripButton gridButton;
		private ToolStripMenuItem gridMenuItem;
		private ToolStripSplitButton alignSplitButton;
		private ToolStripMenuItem alignLeftItem;
		private ToolStripMenuItem dividerItem;
		private ToolStripMenuItem dividerEditItem;
		private ToolStripMenuItem stackItem;
		private ToolStripMenuItem stackEditItem;
		private ToolStripMenuItem corpsItem;
		private ToolStripMenuItem armyItem;
		private ToolStripMenuItem divisionItem;
		private ToolStripSeparator menuSeparatorG;
		private ToolStripMenuItem brigadeItem;
		private ToolStripMenuItem brigadeEditItem;
		private ToolStripMenuItem extendedTheatreItem;
		private ToolStripMenuItem theatreItem;
		private ToolStripMenuItem extendedOptionItem;
		private ToolStripMenuItem extendedPlainItem;
		private ToolStripMenuItem expandItem;
		private ToolStripSeparator menuSeparatorH;
		private ToolStripSeparator menuSeparatorN;
		private ToolStripButton collapseButton;
		private ToolStripMenuItem collapseItem;
		private ToolStripSeparator menuSeparatorJ;
		private ToolStripMenuItem groupItem;
		private ToolStripButton ungroupButton;
		private ToolStripButton lockButton;
		private ToolStripMenuItem unlockItem;
		private ToolStripMenuItem hideItem;
		private ToolStripMenuItem showItem;
		private ToolStripMenuItem passiveItem;
		private ToolStripButton sortButton;
		private ToolStripSplitButton sortSplitButton;
		private ToolStripMenuItem sortNameItem;
		private ToolStripMenuItem sortIdItem;
		private TabControl tabControl;
		private TabPage selectedTab;
		/// <summary>
		/// The one view whose context menu hides gridMenuItem and menuSeparatorE and shows
		/// passiveItem.
		/// </summary>
		private FilterEditor.MapView lastMap;
		private TabPage listTab;
		private TreeView formationTree;
		private TabPage mapTab;
		private LeaderListBox lbLeaders;
		private TabPage detailTab;
		private FilterEditor.MapView detailView;
		private Panel optionsPanel;
		private RadioButton gridRadio;
		private RadioButton flatRadio;
		private Button applyButton;
		private TabControl secondaryTabs;
		private TabPage infoTab;
		private TabPage legendTab;
		private TabPage historyTab;
		private TabPage logTab;
		private TabPage debugTab;
		private OutlinerFilter outlinerFilter;
		private ToolStripButton refreshButton;
		private ToolStripMenuItem viewAllItem;
		private ToolStripMenuItem displayTilesItem;
		private ToolStripMenuItem displayListItem;
		private ToolStripMenuItem displayDetailItem;
		private ToolStripSeparator menuSeparatorK;
		private ToolStripSeparator menuSeparatorL;
		private ToolStripMenuItem sortOrderItem;
		private ToolStripMenuItem panelToggleItem;
		private ToolStripMenuItem showPanelItem;
		private ToolStripMenuItem hidePanelItem;
		private ToolStripMenuItem zoomItem;
		private ToolStripMenuItem zoomAltItem;
		private ToolStripMenuItem displayCompactItem;
		private ToolStripButton compactButton;
		private ContextMenuStrip treeContextMenu;
		private ToolStripMenuItem filterAllItem;
		private ToolStripSeparator menuSeparatorI;
		private ToolStripMenuItem filterMajorItem;
		private ToolStripMenuItem filterMinorItem;
		private ToolStripMenuItem filterSupplyItem;
		private ToolStripMenuItem filterAirItem;
		private ToolStripSeparator menuSeparatorM;
		private ToolStripMenuItem filterNavalItem;
		private ToolStripMenuItem filterLandItem;
		private ToolStripMenuItem filterCustomItem;
		private ToolStripButton filterButton;
		private ToolStripMenuItem findItem;
		private ToolStripMenuItem findNextItem;
		private ToolStripMenuItem removeItem;
		private ToolStripMenuItem removeAllItem;
		private ToolStripMenuItem mergeItem;
		private ToolStripButton mergeButton;
		private int pendingCount;
		private ViewState detailsPanel;
		private static StatusForm.StatusMessageHandler imageCache;
		public MainForm()
		{
			// The designer-generated controls are created first. The tab pages, settings paths and
			// window setup then follow in this fixed order.
			InitializeComponent();
			BuildTabPages();
			InitializeSettingsPaths();
			SetUpWindow();
		}
		
		/// <summary>
		/// Runs once, before the first use of MainForm. The order inside matters: the two column
		/// widths come before availableWidth, and scaledCellSizes must be filled before widthRatios
		/// reads it.
		/// </summary>
		static MainForm()
		{
			leftColumnWidth = Unit.CardSizes[7].Width + 0x24;
			rightColumnWidth = Unit.CardSizes[5].Width + 0x2e;
			paletteColors = new Color[] { 
				Color.White, Color.Pink, Color.PaleGreen, Color.Honeydew
			};
			RegularFont = new Font("Arial", 8f);
			BoldFont = new Font(RegularFont, FontStyle.Bold);
			// A fixed size of 1200 by 800.
			defaultSize = new Size(0x4b0, 800);
			cellSizes = new Size[] { 
				new Size(0, 0), new Size(10, 12), new Size(10, 15), new Size(10, 20), new Size(10, 0x19), new Size(10, 40), new Size(10, 40), new Size(10, 40)

			};
			// Allocated empty here. The next call fills it, and it has to run before widthRatios
			// is built or every scaled width would be read as zero.
			scaledCellSizes = new Size[cellSizes.Length];
			scaleCellSizes();
			// The primary screen is sampled only once, when the class loads. A later change of
			// resolution does not update availableWidth.
			Rectangle bounds = Screen.PrimaryScreen.Bounds;
			// For example, a 1920-wide screen with the two columns summing to 400 leaves
			// availableWidth at 1520.
			availableWidth = bounds.Width - (leftColumnWidth + rightColumnWidth);
			initialWidth = availableWidth;
			// For example, if card 1 plus scaled cell 1 is 60 wide and card 5 plus scaled cell 5
			// is 120, then entry 1 is 0.5.
			widthRatios = new float[] { 
				1f, ((float) (Unit.CardSizes[1].Width + scaledCellSizes[1].Width)) / ((float) (Unit.CardSizes[5].Width + scaledCellSizes[5].Width)), ((float) (Unit.CardSizes[2].Width + scaledCellSizes[2].Width)) / ((float) (Unit.CardSizes[5].Width + scaledCellSizes[5].Width)), ((float) (Unit.CardSizes[3].Width + scaledCellSizes[3].Width)) / ((float) (Unit.CardSizes[5].Width + scaledCellSizes[5].Width)), ((float) (Unit.CardSizes[4].Width + scaledCellSizes[4].Width)) / ((float) (Unit.CardSizes[5].Width + scaledCellSizes[5].Width)), 1f, ((float) (Unit.CardSizes[6].Width + scaledCellSizes[6].Width)) / ((float) (Unit.CardSizes[5].Width + scaledCellSizes[5].Width)), ((float) (Unit.CardSizes[7].Width + scaledCellSizes[7].Width)) / ((float) (Unit.CardSizes[5].Width + scaledCellSizes[5].Width))
			 };
		}
		
		/// <summary>
		/// Runs as the context menu opens, before it is shown. It captures the view, the hit marker
		/// and the target unit, then sets the visibility, enablement and check state of every item
		/// for either a unit or empty space.
		/// </summary>
		private void UpdateContextMenu(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// If the source is not a MapView, the whole method does nothing, and the items keep
			// the state they had the previous time the menu opened.
			this.activeMap = this.contextMenu.SourceControl as FilterEditor.MapView;
			if (this.activeMap != null)
			{
				Point pt = this.activeMap.PointToClient(Control.MousePosition);
				// FindItemAt works in content coordinates, so the viewport offset is added to the
				// client point and a scrolled view still hits the item under the cursor. A null
				// result passes the cast and leaves absorbTarget null.
				this.hitResult = (FormationMarker) this.activeMap.GetRoot().FindItemAt(pt.X + this.activeMap.GetViewport().Left, pt.Y + this.activeMap.GetViewport().Top);
				this.absorbTarget = ((this.hitResult != null) ? this.hitResult.Formation : null);
				// The root container's style decides which of the seven style items is checked. At
				// most one matches, and a style outside those seven leaves all of them unchecked.
				TerrainKind style = ((UnitContainer) this.activeMap.GetRoot()).style;
				// The view is kept on the menu's Tag so that it travels with the menu to its item
				// handlers.
				this.contextMenu.Tag = this.activeMap;
				this.showItem.Checked = style == TerrainKind.PlainsAlt;
				this.contextUnlockItem.Checked = style == TerrainKind.Forest;
				this.contextLockItem.Checked = style == TerrainKind.ForestAlt;
				this.contextShowItem.Checked = style == TerrainKind.Mountain;
				this.contextHideItem.Checked = style == TerrainKind.MountainAlt;
				this.contextBreakItem.Checked = style == TerrainKind.Water;
				this.passiveItem.Checked = style == TerrainKind.WaterAlt;
				// Unit.DisplayMode is static, so these four checks reflect one mode shared by all
				// views.
				this.displayTilesItem.Checked = Unit.DisplayMode == Unit.DisplayMode2.Strength;
				this.displayListItem.Checked = Unit.DisplayMode == Unit.DisplayMode2.StrengthOrganisation;
				this.displayDetailItem.Checked = Unit.DisplayMode == Unit.DisplayMode2.SuppliesFuel;
				this.displayCompactItem.Checked = Unit.DisplayMode == Unit.DisplayMode2.Attack;
				// onLastMap is true when the menu opened on lastMap. That view hides gridMenuItem and
				// is the only one that shows passiveItem.
				bool onLastMap = this.activeMap == this.lastMap;
				this.gridMenuItem.Visible = !onLastMap;
				this.showPanelItem.Enabled = this.checkedFormations.Count > 0;
				this.findNextItem.Visible = false;
				// Over a unit, the unit commands are shown and the view-style items are hidden.
				// Over empty space, the else branch does the reverse.
				if (this.absorbTarget != null)
				{
					// "Subordinate units" and "First subordinate" are offered only for HQs.
					this.contextSplitItem.Visible = this.absorbTarget.IsHq();
					// Cargo items appear only when the unit carries something. removeItem and
					// mergeItem instead need the unit itself to have a Carrier.
					this.removeAllItem.Visible = UnitQueries.HasCargo(this.absorbTarget);
					this.removeItem.Visible = this.absorbTarget.Carrier != null;
					this.dividerItem.Visible = (this.absorbTarget.Superior != null) || (this.absorbTarget.OwningTheatre != null);
					this.dividerEditItem.Visible = this.absorbTarget.Superior != null;
					this.stackItem.Visible = this.absorbTarget.OwningTheatre != null;
					this.unlockItem.Visible = this.absorbTarget.IsHq();
					this.mergeItem.Visible = this.absorbTarget.Carrier != null;
					this.hideItem.Visible = !this.absorbTarget.AssignedLeader.IsPlaceholder;
					this.contextMergeItem.Visible = true;
					this.panelToggleItem.Visible = true;
					this.menuSeparatorC.Visible = true;
					bool canChangeHq = this.absorbTarget.AssignedLeader.CanChangeField(Leader.LeaderAspect.HqLevel).Outcome == InternalState.Initial;
					bool canChangeLevel = this.absorbTarget.AssignedLeader.CanChangeField(Leader.LeaderAspect.HqLevel).Outcome == InternalState.Initial;
					this.contextMoveItem.Visible = true;
					this.contextMoveItem.Enabled = this.absorbTarget.IsHq() && canChangeHq;
					// Needs an HQ, both change checks passing, and a leader that is not a
					// placeholder.
					this.contextSelectItem.Enabled = ((this.absorbTarget.IsHq() && canChangeLevel) && canChangeHq) && !this.absorbTarget.AssignedLeader.IsPlaceholder;
					this.contextSelectItem.Visible = true;
					this.contextAttackItem.Enabled = canChangeHq && !this.absorbTarget.AssignedLeader.IsPlaceholder;
					this.contextAttackItem.Visible = true;
					this.contextCopyItem.Visible = true;
					this.BuildElementMenu(this.contextCopyItem, this.ShowSelectedUnitClick, this.OpenUnitMenuClick);
					this.contextPasteItem.Visible = true;
					this.BuildElementMenu(this.contextPasteItem, this.OpenSelectedUnitClick, this.ShowUnitMenuClick);
					this.contextFollowItem.Enabled = !this.absorbTarget.IsExpeditionary;
					this.contextFollowItem.Visible = true;
					this.theatreMenuItem.Visible = ((this.absorbTarget.Formation == FormationType.theatre) || (this.absorbTarget.Formation == FormationType.armygroup)) || (this.absorbTarget.Formation == FormationType.army);
					this.stackEditItem.Visible = ((this.absorbTarget.Formation == FormationType.army) || (this.absorbTarget.Formation == FormationType.corps)) || (this.absorbTarget.Formation == FormationType.division);
					// Each command here requires the formation's numeric value to be below a
					// bound, and the bound drops by one per item: 5, 4, 3, 2. brigadeItem allows
					// no superior at all. corpsItem also allows a theatre superior, armyItem
					// allows a theatre or army group, and divisionItem allows a theatre, army
					// group or army.
					this.brigadeItem.Enabled = (((int) this.absorbTarget.Formation) < 5) && (this.absorbTarget.Superior == null);
					this.corpsItem.Enabled = (((int) this.absorbTarget.Formation) < 4) && ((this.absorbTarget.Superior == null) || (this.absorbTarget.Superior.Formation == FormationType.theatre));
					this.armyItem.Enabled = (((int) this.absorbTarget.Formation) < 3) && ((this.absorbTarget.Superior == null) || (this.absorbTarget.Superior.Formation == FormationType.theatre) || (this.absorbTarget.Superior.Formation == FormationType.armygroup));
					this.divisionItem.Enabled = (((int) this.absorbTarget.Formation) < 2) && ((this.absorbTarget.Superior == null) || (this.absorbTarget.Superior.Formation == FormationType.theatre) || (this.absorbTarget.Superior.Formation == FormationType.armygroup) || (this.absorbTarget.Superior.Formation == FormationType.army));
					this.theatreOnlyItem.Enabled = this.absorbTarget.Formation == FormationType.theatre;
					this.armyGroupItem.Enabled = (this.absorbTarget.Formation == FormationType.theatre) || (this.absorbTarget.Formation == FormationType.armygroup);
					this.commandRangeItem.Enabled = ((this.absorbTarget.Formation == FormationType.theatre) || (this.absorbTarget.Formation == FormationType.armygroup)) || (this.absorbTarget.Formation == FormationType.army);
					// Changing a theatre's area is one of the extended theatre commands.
					this.extendedTheatreItem.Visible = (AppSettings.Settings.ExtendedTheatreCommands == YesNoOption.Yes) && (this.absorbTarget.Formation == FormationType.theatre);
					// Theatres in the selection other than the clicked one. extendedPlainItem is
					// enabled only when at least one remains.
					List<Unit> lst = UnitQueries.FilterByType(this.selectedUnits, FormationType.theatre);
					lst.Remove(this.absorbTarget);
					this.extendedPlainItem.Enabled = lst.Count > 0;
					this.extendedOptionItem.Visible = AppSettings.Settings.ExtendedTheatreCommands == YesNoOption.Yes;
					// Two parallel groups of items are checked from the formation type. In each
					// group, at most one item is checked.
					this.extendedOptionItem.Checked = this.absorbTarget.Formation == FormationType.theatre;
					this.contextAssaultItem.Checked = this.absorbTarget.Formation == FormationType.armygroup;
					this.contextRetreatItem.Checked = this.absorbTarget.Formation == FormationType.army;
					this.contextReserveItem.Checked = this.absorbTarget.Formation == FormationType.corps;
					this.theatreItem.Visible = AppSettings.Settings.ExtendedTheatreCommands == YesNoOption.Yes;
					this.theatreItem.Checked = this.absorbTarget.Formation == FormationType.theatre;
					this.contextGuardItem.Checked = this.absorbTarget.Formation == FormationType.armygroup;
					this.contextPatrolItem.Checked = this.absorbTarget.Formation == FormationType.army;
					this.contextHoldItem.Checked = this.absorbTarget.Formation == FormationType.corps;
					// Leader ranks 4, 3, 2 and 1 map to these four items in that order. Any other
					// rank leaves all four unchecked.
					this.contextDeployItem.Checked = this.absorbTarget.AssignedLeader.Rank == 4;
					this.contextRegroupItem.Checked = this.absorbTarget.AssignedLeader.Rank == 3;
					this.contextSupplyItem.Checked = this.absorbTarget.AssignedLeader.Rank == 2;
					this.contextFlankItem.Checked = this.absorbTarget.AssignedLeader.Rank == 1;
					// The view-style items belong to the empty-space menu, so they are hidden
					// while a unit is the target.
					this.collapseItem.Visible = false;
					this.groupItem.Visible = false;
					this.menuSeparatorJ.Visible = false;
					this.passiveItem.Visible = false;
					this.contextBreakItem.Visible = false;
					this.contextHideItem.Visible = false;
					this.contextShowItem.Visible = false;
					this.contextLockItem.Visible = false;
					this.contextUnlockItem.Visible = false;
					this.showItem.Visible = false;
					this.menuSeparatorF.Visible = true;
				}
				else
				{
					// Over empty space, every unit command is hidden, and the style items with
					// their separators are shown instead.
					this.contextSplitItem.Visible = false;
					this.dividerItem.Visible = false;
					this.contextMergeItem.Visible = false;
					this.panelToggleItem.Visible = true;
					this.removeItem.Visible = false;
					this.removeAllItem.Visible = false;
					this.menuSeparatorE.Visible = !onLastMap;
					this.contextMoveItem.Visible = false;
					this.contextSelectItem.Visible = false;
					this.contextAttackItem.Visible = false;
					this.contextCopyItem.Visible = false;
					this.contextPasteItem.Visible = false;
					this.contextFollowItem.Visible = false;
					this.hideItem.Visible = false;
					this.mergeItem.Visible = false;
					this.stackEditItem.Visible = false;
					this.theatreMenuItem.Visible = false;
					this.extendedTheatreItem.Visible = false;
					this.brigadeEditItem.Visible = AppSettings.Settings.ExtendedTheatreCommands == YesNoOption.Yes;
					// Fleets at home port and its separator appear only in the Geo view. Pinning is
					// offered in every view except OOB.
					this.menuSeparatorJ.Visible = this.currentView == FilterCategory.Overlay;
					this.collapseItem.Visible = this.currentView == FilterCategory.Overlay;
					this.groupItem.Visible = this.currentView != FilterCategory.Standard;
					this.passiveItem.Visible = onLastMap;
					this.contextBreakItem.Visible = true;
					this.contextHideItem.Visible = true;
					this.contextShowItem.Visible = true;
					this.contextLockItem.Visible = true;
					this.contextUnlockItem.Visible = true;
					this.showItem.Visible = true;
					this.menuSeparatorF.Visible = false;
				}
			}
		}
		
		private void SelectSameProvince(object sender, System.EventArgs e)
		{
			// Candidates come from the whole sorted unit list of the country, then they are
			// narrowed to those standing in the target's province.
			List<Unit> lst = this.country.GetSortedUnits();
			lst = UnitQueries.InProvince(lst, this.absorbTarget.CurrentProvince);
			// Holding Ctrl while clicking is passed on as selectUnit's addToSelection. Every select handler
			// below reads the key state the same way, at the moment of the click.
			bool addToSelection = (Control.ModifierKeys & Keys.Control) == Keys.Control;
			// Every select handler passes the same flags except the fourth argument, which only
			// RefineSelection sets to true.
			this.selectUnit(lst, addToSelection, true, false, true);
		}
		
		private void SelectAllClick(object sender, System.EventArgs e)
		{
			this.SelectAllUnits();
		}
		
		private void SelectAllUnits()
		{
			bool addToSelection = (Control.ModifierKeys & Keys.Control) == Keys.Control;
			this.selectUnit(this.country.GetSortedUnits(), addToSelection, true, false, true);
			// Set after selectUnit and before handleRefresh, so the rebuilt panel either appends
			// to or replaces what is shown.
			this.pendingChange = addToSelection ? RefreshMode.Append : RefreshMode.Replace;
			// The view is built anew with an empty selection panel: Selection fills it again.
			this.handleRefresh(RefreshFlags.View | RefreshFlags.Selection);
		}
		
		private void SelectUnitsInView(object sender, System.EventArgs e)
		{
			List<Unit> lst = this.country.GetSortedUnits();
			// Restricted to units in activeMap, the view the context menu was opened on.
			lst = UnitQueries.InView(lst, this.activeMap);
			bool addToSelection = (Control.ModifierKeys & Keys.Control) == Keys.Control;
			this.selectUnit(lst, addToSelection, true, false, true);
		}
		
		private void ClearSelectionClick(object sender, System.EventArgs e)
		{
			this.unselectUnit(this.selectedUnits, true);
		}
		
		private void SelectSearchResults(object sender, System.EventArgs e)
		{
			bool addToSelection = (Control.ModifierKeys & Keys.Control) == Keys.Control;
			this.selectUnit(this.selectionHistory.GetResults(), addToSelection, true, false, true);
		}
		
		private void SelectCheckedFormations(object sender, System.EventArgs e)
		{
			bool addToSelection = (Control.ModifierKeys & Keys.Control) == Keys.Control;
			this.selectUnit(this.checkedFormations, addToSelection, true, false, true);
		}
		
		private void SelectFlaggedFormations(object sender, System.EventArgs e)
		{
			// Each checked formation goes into exactly one of this handler's list or
			// SelectUnflaggedFormations' list, depending on ShowNames.
			List<Unit> list = new List<Unit>();
			foreach (Unit unit in this.checkedFormations)
			{
				if (unit.ShowNames)
				{
					list.Add(unit);
				}
			}
			bool addToSelection = (Control.ModifierKeys & Keys.Control) == Keys.Control;
			this.selectUnit(list, addToSelection, true, false, true);
		}
		
		private void SelectUnflaggedFormations(object sender, System.EventArgs e)
		{
			List<Unit> list = new List<Unit>();
			foreach (Unit unit in this.checkedFormations)
			{
				if (!unit.ShowNames)
				{
					list.Add(unit);
				}
			}
			bool addToSelection = (Control.ModifierKeys & Keys.Control) == Keys.Control;
			this.selectUnit(list, addToSelection, true, false, true);
		}
		
		private void SelectWithSubordinates(object sender, System.EventArgs e)
		{
			// The target's subordinates are gathered from its Elements, and the target itself is
			// appended last, so the target is selected too.
			List<Unit> list = UnitQueries.WithSubordinates(this.absorbTarget.Elements);
			list.Add(this.absorbTarget);
			bool addToSelection = (Control.ModifierKeys & Keys.Control) == Keys.Control;
			this.selectUnit(list, addToSelection, true, false, true);
		}
		
		private void SelectCargo(object sender, System.EventArgs e)
		{
			bool addToSelection = (Control.ModifierKeys & Keys.Control) == Keys.Control;
			this.selectUnit(UnitQueries.GetCargo(this.absorbTarget), addToSelection, true, false, true);
		}
		
		private void SelectParentChain(object sender, System.EventArgs e)
		{
			bool addToSelection = (Control.ModifierKeys & Keys.Control) == Keys.Control;
			// Needs absorbTarget to have a Carrier, and that carrier a Superior. A null anywhere
			// in the chain throws NullReferenceException.
			this.selectUnit(this.absorbTarget.Carrier.Superior.AsList(), addToSelection, true, false, true);
		}
		
		private void SelectTerritories(object sender, System.EventArgs e)
		{
			Province province;
			List<string> list = new List<string>();
			// Collects the distinct owners of the provinces where the country's units stand. A
			// unit whose province id has no entry in provincesById adds nothing.
			foreach (Unit unit in this.country.GetSortedUnits())
			{
				if (AssetLoader.MapBuilder.provincesById.TryGetValue(unit.CurrentProvince, out province) && !list.Contains(province.Owner))
				{
					list.Add(province.Owner);
				}
			}
			using (SelectionDialog<string> dialog = new SelectionDialog<string>())
			{
				if (this.absorbTarget != null)
				{
					// The owner of the target's province is offered as the preselected item. If
					// the lookup fails, TryGetValue leaves province null and the empty string is
					// passed instead.
					AssetLoader.MapBuilder.provincesById.TryGetValue(this.absorbTarget.CurrentProvince, out province);
					dialog.Setup("Select territories", list, (province != null) ? province.Owner : "", true, true, true);
				}
				else
				{
					dialog.Setup("Select territories", list, "", true, true, true);
				}
				// The selection changes only on OK. Cancel leaves it as it was.
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					List<Unit> lst = this.country.GetSortedUnits();
					lst = UnitQueries.InTerritories(lst, dialog.SelectedItems(), AssetLoader.MapBuilder.provincesById);
					// Ctrl is read after the dialog has closed, so it reflects the key state at
					// that moment rather than at the menu click.
					bool addToSelection = (Control.ModifierKeys & Keys.Control) == Keys.Control;
					this.selectUnit(lst, addToSelection, true, false, true);
				}
			}
		}
		
		/// <summary>
		/// A copy of the list is passed because selectUnit may change selectedUnits while it walks the list.
		/// The call is skipped entirely when nothing is selected. Like Backspace, it refines even
		/// while refinement is switched off.
		/// </summary>
		private void RefineSelection(object sender, System.EventArgs e)
		{
			if (this.selectedUnits.Count > 0)
			{
				this.selectUnit(new List<Unit>(this.selectedUnits), false, true, true, true);
			}
		}
		
		/// <summary>
		/// Centres the view on the superior of the target's carrier.
		/// </summary>
		private void SelectParentPane(object sender, System.EventArgs e)
		{
			this.adjustView(this.absorbTarget.Carrier.Superior, OrderKind.Center, true);
		}
		
		private void RebaseToCarrierClick(object sender, System.EventArgs e)
		{
			// Only arms the pick mode. Nothing is rebased until SetPickMode's follow-up acts on a
			// map click.
			this.SetPickMode(MapViewFilter.RebaseToCarrier);
		}
		
		private void OnDisplayModeChanged(object sender, System.EventArgs e)
		{
			Unit.DisplayMode2 previous = Unit.DisplayMode;
			// Any sender other than the first three items, displayCompactItem included, falls
			// through to Attack.
			if (sender == this.displayTilesItem)
			{
				Unit.DisplayMode = Unit.DisplayMode2.Strength;
			}
			else if (sender == this.displayListItem)
			{
				Unit.DisplayMode = Unit.DisplayMode2.StrengthOrganisation;
			}
			else if (sender == this.displayDetailItem)
			{
				Unit.DisplayMode = Unit.DisplayMode2.SuppliesFuel;
			}
			else
			{
				Unit.DisplayMode = Unit.DisplayMode2.Attack;
			}
			// Clicking the item for the mode already in force changes nothing and triggers no
			// refresh.
			if (previous != Unit.DisplayMode)
			{
				// pendingChange must be set before A(RefreshFlags...) so that the refresh it
				// triggers sees the new mode. ModeRefresh builds the Geo view again too, so its
				// cards and province frames (bases, or supplies and fuel) show the new data.
				this.pendingChange = RefreshMode.Replace;
				this.handleRefresh(RefreshFlags.ModeRefresh | RefreshFlags.Selection | RefreshFlags.Status | RefreshFlags.InfoPanel | RefreshFlags.View);
			}
		}
		
		/// <summary>
		/// The dialog receives the elements of the selected units, together with the current
		/// country, and upgrades those the user leaves ticked.
		/// </summary>
		private void ShowOrderDialog(object sender, System.EventArgs e)
		{
			using (OrderDialog dialog = new OrderDialog())
			{
				ActionLog log = dialog.ShowFor(this, UnitQueries.GetElements(this.selectedUnits), this.country);
				// A null log skips the refresh, the log entries and the history. Otherwise the
				// view and info panel are redrawn before the log and history are updated.
				if (log != null)
				{
					this.handleRefresh(RefreshFlags.View | RefreshFlags.InfoPanel);
					this.addLogEntries(log);
					this.AddActionResultToHistory(log);
				}
			}
		}
		
		/// <summary>
		/// Each item of the layout menu maps to a category and a variant. The four Bulk items
		/// share category Detail, and the three Geo items share Overlay. An unknown sender does
		/// nothing.
		/// </summary>
		private void OnFilterMenuClicked(object sender, System.EventArgs e)
		{
			// The explicit cast throws InvalidCastException if this handler is wired to anything
			// other than a ToolStripMenuItem.
			ToolStripMenuItem item = (ToolStripMenuItem) sender;
			if (item == this.filterAllItem)
			{
				this.SetFilterCategory(FilterCategory.Standard, FilterMode.Hierarchy);
			}
			else if (item == this.filterMajorItem)
			{
				this.SetFilterCategory(FilterCategory.Detail, FilterMode.Summary);
			}
			else if (item == this.filterMinorItem)
			{
				this.SetFilterCategory(FilterCategory.Detail, FilterMode.Breakdown);
			}
			else if (item == this.filterSupplyItem)
			{
				this.SetFilterCategory(FilterCategory.Detail, FilterMode.Comparison);
			}
			else if (item == this.filterAirItem)
			{
				this.SetFilterCategory(FilterCategory.Detail, FilterMode.Timeline);
			}
			else if (item == this.filterNavalItem)
			{
				this.SetFilterCategory(FilterCategory.Overlay, FilterMode.Grid);
			}
			else if (item == this.filterLandItem)
			{
				this.SetFilterCategory(FilterCategory.Overlay, FilterMode.Radial);
			}
			else if (item == this.filterCustomItem)
			{
				this.SetFilterCategory(FilterCategory.Overlay, FilterMode.Chain);
			}
		}
		
		private void RefreshLayout(object sender, System.EventArgs e)
		{
			// Forwards to refreshLayout with no arguments, so the event's sender and arguments are
			// ignored.
			this.refreshLayout();
		}
	}
}
