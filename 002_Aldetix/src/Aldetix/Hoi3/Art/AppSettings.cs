using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Aldetix.Hoi3.Art
{
    /// <summary>
    /// Application settings.
    /// </summary>
    [Serializable]
    public class AppSettings
    {
        /// <summary>
        /// Both spacing setters clamp to this range, so serialized values outside 0.2 to 5 are
        /// brought back into it on load.
        /// </summary>
        private const double MinSpacingFactor = 0.2;
        private const double MaxSpacingFactor = 5d;

        /// <summary>
        /// Path of the settings file.
        /// </summary>
        public static string SettingsPath;

        private int maximumRegiments;
        private ArmyGroupHQPosition armyGroupHQPosition;
        private MouseWheelMode mouseWheelMode;
        private RuleEnforcement deployRequiresConnectionToCapital;
        private RuleEnforcement limitTransfersToSameProvince;
        private RuleEnforcement ignoreAttackDelay;
        private RuleEnforcement enableDivisionFactory;
        private RuleEnforcement enableExpeditionaryActions;
        private RuleEnforcement hqSubordinateLimits;
        private YesNoOption lookUpHoi3Path;
        private YesNoOption expandLogOnMouseOver;
        private YesNoOption confirmBatchActions;
        private YesNoOption confirmDisband;
        private YesNoOption unitTooltips;
        private YesNoOption outlinerUnitTooltips;
        private YesNoOption autoPromoteLeaders;
        private YesNoOption checkForUpdate;
        private YesNoOption backupFiles;
        private YesNoOption adjustView;
        private YesNoOption stopOnUndefinedLeaders;
        private YesNoOption includeNameOnlyZoomLevel;
        private YesNoOption includeMicroZoomLevel;
        private YesNoOption includeMiniZoomLevel;
        private YesNoOption includeSmallZoomLevel;
        private YesNoOption includeNormalZoomLevel;
        private YesNoOption includeLargeZoomLevel;
        private YesNoOption geo0Active;
        private YesNoOption geo0BActive;
        private YesNoOption geo4Active;
        private YesNoOption groupByFormation;
        private YesNoOption groupByTheatre;
        private YesNoOption groupByFilter;
        private YesNoOption groupByCountry;
        private YesNoOption displayTechLevels;
        private YesNoOption displayTechsLevelZero;
        private YesNoOption keepSelectedLeaderVisible;
        private YesNoOption showLeaderListActionButtons;
        private YesNoOption showFleetsAtHomePort;
        /// <summary>
        /// Default name templates; the %...$ tokens are kept verbatim and expanded elsewhere.
        /// </summary>
        private string hqDefaultName = "%a$. %f$";
        private string hqRegDefaultName = "%sw1$ %sw2$ HQ Regiment";
        private string brigadeDefaultName = "%a$. Brigade";
        private string airDefaultName = "%a$. Air group";
        private string fleetDefaultName = "%a$. Fleet";
        /// <summary>
        /// Message durations are in milliseconds; the setters accept any int, including zero or
        /// negative values.
        /// </summary>
        private int actionFeedbackDuration = 2000;
        private int layoutModeMessageDuration = 4000;
        private int infoMessageDuration = 3000;
        private ActionBtnPosition actionButtonPosition = ActionBtnPosition.Right;
        private double horizontalSpacingFactor = 1d;
        private double verticalSpacingFactor = 1d;
        /// <summary>
        /// Defaults to 40; supply and fuel icons compare province values against this with &gt;=.
        /// </summary>
        private float provinceSupplyLevelThreshold = 40f;
        private LeaderPortraitSizes leaderPortraits = LeaderPortraitSizes.Small;
        private YesNoOption startMaximized = YesNoOption.No;
        private YesNoOption showMaxLeaderSkill = YesNoOption.No;
        private YesNoOption extendedTheatreCommands = YesNoOption.No;
        private YesNoOption autoMatchRankToFleetOrAirGroupOnAssignment = YesNoOption.No;
        private YesNoOption autoMatchAirAndNavalLeaderRanks = YesNoOption.No;

        #region ***Singleton instance***

        /// <summary>
        /// Created eagerly with defaults; Load replaces the instance, so callers must not cache the
        /// old reference across a load.
        /// </summary>
        private static AppSettings settings = new AppSettings();

        /// <summary>
        /// Gets the singleton instance of the application settings.
        /// </summary>
        public static AppSettings Settings
        {
            get { return settings; }
        }

        #endregion

        #region ***Constructor***

        /// <summary>
        /// Creates the object with default settings.
        /// </summary>
        private AppSettings()
        {
        }

        #endregion

        /// <summary>
        /// Writes the settings to the settings file.
        /// </summary>
        internal static void Save()
        {
            // FileMode.Create truncates an existing file, so a serializer failure here can leave a
            // partial settings file.
            using (Stream stream = new FileStream(SettingsPath, FileMode.Create, FileAccess.Write, FileShare.Write))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AppSettings));
                serializer.Serialize(stream, settings);
            }
        }

        /// <summary>
        /// Reads the settings from the settings file.
        /// </summary>
        internal static void Load()
        {
            // Throws if the file is missing; this method does not catch it and does not fall back
            // to defaults.
            using (Stream stream = new FileStream(SettingsPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AppSettings));
                // XmlSerializer can build this type despite the private constructor, then runs
                // each public setter, so the zero-to-4 and clamp rules apply to loaded values too.
                settings = (AppSettings)serializer.Deserialize(reader);
            }
        }

        [Category("Startup")]
        [DisplayName("Start maximized")]
        [Description("Yes: ART will start with its window maximized. No: ART will start with its window at the default size.")]
        public YesNoOption StartMaximized
        {
            get { return startMaximized; }
            set { startMaximized = value; }
        }

        [DisplayName("Look up the HoI3 path")]
        [Category("Startup")]
        [Description("Yes: ART will try to get the HoI3 root folder location from the registry on the next start.")]
        public YesNoOption LookUpHoi3Path
        {
            get { return lookUpHoi3Path; }
            set { lookUpHoi3Path = value; }
        }

        [DisplayName("Maximum regiments")]
        [Category("Rule enforcement")]
        [Description("n=0: Units are limited to a maximum of 4 regiments, 5 with the Superior Firepower tech. n>0: Units are limited to a maximum of n regiments, n+1 with the Superior Firepower tech.")]
        public int MaximumRegiments
        {
            get { return maximumRegiments; }
            // Zero is stored as 4, so the getter never returns 0; negative values are stored
            // unchanged.
            set { maximumRegiments = value == 0 ? 4 : value; }
        }

        [Category("Rule enforcement")]
        [Description("Strict: Army groups, armies and corps are limited to 5 direct subordinate units (excluding air and naval units). Relaxed: The number of direct subordinates of army groups, armies and corps is unlimited.")]
        [DisplayName("HQ subordinate limit")]
        public RuleEnforcement HQSubordinateLimits
        {
            get { return hqSubordinateLimits; }
            set { hqSubordinateLimits = value; }
        }

        [Category("Rule enforcement")]
        [Description("Strict: Unit deployment is limited to provinces to which a path from the capital through controlled territory can be traced. Relaxed: Units can be deployed anywhere.")]
        [DisplayName("Unit deployment")]
        public RuleEnforcement DeployRequiresConnectionToCapital
        {
            get { return deployRequiresConnectionToCapital; }
            set { deployRequiresConnectionToCapital = value; }
        }

        [Category("Rule enforcement")]
        [Description("Strict: Element transfers are limited to units which are in the same province. Relaxed: Elements can be transferred between units regardless of their location.")]
        [DisplayName("Element transfers - same province requirement")]
        public RuleEnforcement LimitTransfersToSameProvince
        {
            get { return limitTransfersToSameProvince; }
            set { limitTransfersToSameProvince = value; }
        }

        [DisplayName("Element tranfers - no attack delay requirement")]
        [Description("Strict: Elements cannot be transferred from/to units which currently are afflicted by an attack delay. Relaxed: Any attack delays are ignored.")]
        [Category("Rule enforcement")]
        public RuleEnforcement IgnoreAttackDelay
        {
            get { return ignoreAttackDelay; }
            set { ignoreAttackDelay = value; }
        }

        [Category("Rule enforcement")]
        [Description("Strict: The division factory is not available. Relaxed: The division factory is enabled.")]
        [DisplayName("Element transfers - division factory")]
        public RuleEnforcement EnableDivisionFactory
        {
            get { return enableDivisionFactory; }
            set { enableDivisionFactory = value; }
        }

        [DisplayName("Expeditionary unit actions")]
        [Category("Rule enforcement")]
        [Description("Strict: Expeditionary unit actions aren not available. Relaxed: Expeditionary units can be sent and returned.")]
        public RuleEnforcement EnableExpeditionaryActions
        {
            get { return enableExpeditionaryActions; }
            set { enableExpeditionaryActions = value; }
        }

        [Description("Left: Army group HQs will be displayed to the left of their subordinate units in OOB mode. Top: Army group HQs will be displayed above their subordinate units in OOB mode.")]
        [DisplayName("Army HQs positioning")]
        [Category("OOB Layout Mode")]
        public ArmyGroupHQPosition ArmyGroupHQPosition
        {
            get { return armyGroupHQPosition; }
            set { armyGroupHQPosition = value; }
        }

        [Category("OOB Layout Mode")]
        [Description("This factor influences the horizontal spacing of the unit cards when the main view is in OOB mode.")]
        [DisplayName("Horizontal spacing factor (0.2->5.0)")]
        public double HorizontalSpacingFactor
        {
            get { return horizontalSpacingFactor; }
            set
            {
                // Out-of-range values are clamped, not rejected: 0.1 becomes 0.2 and 7 becomes
                // 5.0.
                if (value < MinSpacingFactor)
                {
                    value = MinSpacingFactor;
                }
                if (value > MaxSpacingFactor)
                {
                    value = MaxSpacingFactor;
                }
                horizontalSpacingFactor = value;
            }
        }

        [Description("This factor influences the vertical spacing of the unit cards when the main view is in OOB mode.")]
        [Category("OOB Layout Mode")]
        [DisplayName("Vertical spacing factor  (0.2->5.0)")]
        public double VerticalSpacingFactor
        {
            get { return verticalSpacingFactor; }
            set
            {
                // Same clamp as the horizontal factor; both read the same min and max constants.
                if (value < MinSpacingFactor)
                {
                    value = MinSpacingFactor;
                }
                if (value > MaxSpacingFactor)
                {
                    value = MaxSpacingFactor;
                }
                verticalSpacingFactor = value;
            }
        }

        [Description("Yes: Fleets will appear at their home port. No: Fleets will be displayed at their current location.")]
        [DisplayName("Show fleets at home port")]
        [Category("Geo Layout Mode")]
        public YesNoOption ShowFleetsAtHomePort
        {
            get { return showFleetsAtHomePort; }
            set { showFleetsAtHomePort = value; }
        }

        [Description("Yes: The geo layout submode 'Geo0' is part of the geo layout 'next sub mode' sequence.")]
        [DisplayName("Geo0 enabled")]
        [Category("Layout sub mode sequence")]
        public YesNoOption Geo0Active
        {
            get { return geo0Active; }
            set { geo0Active = value; }
        }

        [Description("Yes: The geo layout submode 'Geo0B' is part of the geo layout 'next sub mode' sequence.")]
        [Category("Layout sub mode sequence")]
        [DisplayName("Geo0B enabled")]
        public YesNoOption Geo0BActive
        {
            get { return geo0BActive; }
            set { geo0BActive = value; }
        }

        [Category("Layout sub mode sequence")]
        [Description("Yes: The geo layout submode 'Geo4' is part of the geo layout 'next sub mode' sequence.")]
        [DisplayName("Geo4 enabled")]
        public YesNoOption Geo4Active
        {
            get { return geo4Active; }
            set { geo4Active = value; }
        }

        [Description("Yes: The bulk layout submode 'GroupByFormation' is part of the bulk layout 'next sub mode' sequence.")]
        [DisplayName("Bulk:GroupByFormation enabled")]
        [Category("Layout sub mode sequence")]
        public YesNoOption GroupByFormation
        {
            get { return groupByFormation; }
            set { groupByFormation = value; }
        }

        [DisplayName("Bulk:GroupByTheatre enabled")]
        [Description("Yes: The bulk layout submode 'GroupByTheatre' is part of the bulk layout 'next sub mode' sequence.")]
        [Category("Layout sub mode sequence")]
        public YesNoOption GroupByTheatre
        {
            get { return groupByTheatre; }
            set { groupByTheatre = value; }
        }

        [DisplayName("Bulk:GroupByFilter enabled")]
        [Category("Layout sub mode sequence")]
        [Description("Yes: The bulk layout submode 'GroupByFilter' is part of the bulk layout 'next sub mode' sequence.")]
        public YesNoOption GroupByFilter
        {
            get { return groupByFilter; }
            set { groupByFilter = value; }
        }

        [DisplayName("Bulk:GroupByCountry enabled")]
        [Category("Layout sub mode sequence")]
        [Description("Yes: The bulk layout submode 'GroupByCountry' is part of the bulk layout 'next sub mode' sequence.")]
        public YesNoOption GroupByCountry
        {
            get { return groupByCountry; }
            set { groupByCountry = value; }
        }

        [Category("Zoom level sequence")]
        [Description("Yes: The 'Name only' zoom level can be set when changing zoom levels by using the mouse wheel or hot keys. No: The 'Name only' zoom level can only be set via the context menu.")]
        [DisplayName("Include 'Name only' zoom level")]
        public YesNoOption IncludeNameOnlyZoomLevel
        {
            get { return includeNameOnlyZoomLevel; }
            set { includeNameOnlyZoomLevel = value; }
        }

        [Description("Yes: Zoom level 0 can be set when changing zoom levels by using the mouse wheel or hot keys. No: Zoom level X can only be set via the context menu.")]
        [DisplayName("Include zoom level 0")]
        [Category("Zoom level sequence")]
        public YesNoOption IncludeMicroZoomLevel
        {
            get { return includeMicroZoomLevel; }
            set { includeMicroZoomLevel = value; }
        }

        [Description("Yes: Zoom level 1 can be set when changing zoom levels by using the mouse wheel or hot keys. No: Zoom level X can only be set via the context menu.")]
        [Category("Zoom level sequence")]
        [DisplayName("Include zoom level 1")]
        public YesNoOption IncludeMiniZoomLevel
        {
            get { return includeMiniZoomLevel; }
            set { includeMiniZoomLevel = value; }
        }

        [Category("Zoom level sequence")]
        [Description("Yes: Zoom level 2 can be set when changing zoom levels by using the mouse wheel or hot keys. No: Zoom level X can only be set via the context menu.")]
        [DisplayName("Include zoom level 2")]
        public YesNoOption IncludeSmallZoomLevel
        {
            get { return includeSmallZoomLevel; }
            set { includeSmallZoomLevel = value; }
        }

        [Description("Yes: Zoom level 3 can be set when changing zoom levels by using the mouse wheel or hot keys. No: Zoom level X can only be set via the context menu.")]
        [Category("Zoom level sequence")]
        [DisplayName("Include zoom level 3")]
        public YesNoOption IncludeNormalZoomLevel
        {
            get { return includeNormalZoomLevel; }
            set { includeNormalZoomLevel = value; }
        }

        [Description("Yes: Zoom level 4 can be set when changing zoom levels by using the mouse wheel or hot keys. No: Zoom level X can only be set via the context menu.")]
        [DisplayName("Include zoom level 4")]
        [Category("Zoom level sequence")]
        public YesNoOption IncludeLargeZoomLevel
        {
            get { return includeLargeZoomLevel; }
            set { includeLargeZoomLevel = value; }
        }

        [Description("Yes: Buttons for the possible actions are displayed below the leader list.")]
        [Category("User interface")]
        [DisplayName("Show leader list action buttons")]
        public YesNoOption ShowLeaderListActionButtons
        {
            get { return showLeaderListActionButtons; }
            set { showLeaderListActionButtons = value; }
        }

        [Description("Yes: The action log will expand to the right when you move the mouse over it.")]
        [DisplayName("Expand action log on mouse-over")]
        [Category("User interface")]
        public YesNoOption ExpandLogOnMouseOver
        {
            get { return expandLogOnMouseOver; }
            set { expandLogOnMouseOver = value; }
        }

        [DisplayName("Primary mouse wheel mode")]
        [Category("User interface")]
        [Description("Zoom: The mouse wheel changes the zoom level of the main view. If 'Shift' is held, it will scroll the main view vertically instead. Scroll: The actions are reversed.")]
        public MouseWheelMode MouseWheelMode
        {
            get { return mouseWheelMode; }
            set { mouseWheelMode = value; }
        }

        [Description("Yes: The maximum skill achievable for a leader will be shown in the leader list.")]
        [Category("User interface")]
        [DisplayName("Show maximum leader skill level")]
        public YesNoOption ShowMaxLeaderSkill
        {
            get { return showMaxLeaderSkill; }
            set { showMaxLeaderSkill = value; }
        }

        [Category("User interface")]
        [Description("If and what size of portraits will be shown in the leader list.")]
        [DisplayName("Leader portraits")]
        public LeaderPortraitSizes LeaderPortraits
        {
            get { return leaderPortraits; }
            set { leaderPortraits = value; }
        }

        [Category("User interface")]
        [Description("Yes: Theatre HQs can be created and disbanded and the areas of theatres can be modified. No: Theatre HQs can be created and disbanded.")]
        [DisplayName("Enable extended theatre commands")]
        public YesNoOption ExtendedTheatreCommands
        {
            get { return extendedTheatreCommands; }
            set { extendedTheatreCommands = value; }
        }

        [Category("User interface")]
        [DisplayName("Position of action buttons")]
        [Description("Combined: The action buttons are integrated into the command bar. Left, Top, Right, Bottom: They are displayed in a separate toolbar positioned at the selected edge of the main view.")]
        public ActionBtnPosition ActionButtonPosition
        {
            get { return actionButtonPosition; }
            set { actionButtonPosition = value; }
        }

        [Description("Yes: You will be asked to confirm all batch actions before they are executed. No: Batch actions are executed immediately.")]
        [DisplayName("Confirm batch actions")]
        [Category("User interface")]
        public YesNoOption ConfirmBatchActions
        {
            get { return confirmBatchActions; }
            set { confirmBatchActions = value; }
        }

        [Category("User interface")]
        [DisplayName("Confirm disband actions")]
        [Description("Yes: You will be asked to confirm all disband actions before they are executed. No: Disband actions are executed immediately.")]
        public YesNoOption ConfirmDisband
        {
            get { return confirmDisband; }
            set { confirmDisband = value; }
        }

        [Category("User interface")]
        [DisplayName("Display tech levels")]
        [Description("Yes: In addition to basic information, tech levels are also displayed on element tooltips. No: Only basic information is displayed on element tooltips.")]
        public YesNoOption DisplayTechLevels
        {
            get { return displayTechLevels; }
            set { displayTechLevels = value; }
        }

        [Description("Only applicable if tech levels are displayed on unit cards: Yes: Show techs at level zero. No: Only show techs at levels greater than zero.")]
        [DisplayName("Display techs at level zero")]
        [Category("User interface")]
        public YesNoOption DisplayTechsLevelZero
        {
            get { return displayTechsLevelZero; }
            set { displayTechsLevelZero = value; }
        }

        /// <summary>
        /// Hidden from the property grid, yet still public, so it is saved and loaded with the
        /// other settings.
        /// </summary>
        [DisplayName("Show unit tooltips")]
        [Browsable(false)]
        [Description("Yes: ART starts with unit tooltips enabled. No: ART starts with unit tooltips disabled.")]
        [Category("User interface")]
        public YesNoOption UnitTooltips
        {
            get { return unitTooltips; }
            set { unitTooltips = value; }
        }

        [Category("User interface")]
        [DisplayName("Show unit tooltips for OOB outliner")]
        [Description("Yes: If unit tooltips are enabled, they will also be displayed when moving the mouse over the OOB outliner. No: No unit tooltips are displayed for the OOB outliner.")]
        public YesNoOption OutlinerUnitTooltips
        {
            get { return outlinerUnitTooltips; }
            set { outlinerUnitTooltips = value; }
        }

        [Description("Yes: The row showing the leader of the selected unit above the leader list will be permanently visible. No: It is hidden when no unit is selected.")]
        [DisplayName("Keep selected leader row always visible")]
        [Category("User interface")]
        public YesNoOption KeepSelectedLeaderVisible
        {
            get { return keepSelectedLeaderVisible; }
            set { keepSelectedLeaderVisible = value; }
        }

        [Category("User interface")]
        [DisplayName("Province supply level threshold")]
        [Description("If the supply/fuel reserves in a province at least equal the amount set here, the corresponding icons in GEO mode will be displayed with a green background.")]
        public float ProvinceSupplyLevelThreshold
        {
            get { return provinceSupplyLevelThreshold; }
            // No range check; a threshold of zero or below makes every fuel or supply value reach
            // the top band.
            set { provinceSupplyLevelThreshold = value; }
        }

        [Category("Convenience features")]
        [Description("Yes: The view will be adjusted with the goal to keep the units affected by the action in view. No: The view will not be moved.")]
        [DisplayName("Adjust view after action")]
        public YesNoOption AdjustView
        {
            get { return adjustView; }
            set { adjustView = value; }
        }

        [Category("Convenience features")]
        [Description("Yes: Army commanders will be promoted/demoted to the necessary rank on reassignment. No: The rank of army commanders will not change unless you do it manually.")]
        [DisplayName("Auto promote army commanders")]
        public YesNoOption AutoPromoteLeaders
        {
            get { return autoPromoteLeaders; }
            set { autoPromoteLeaders = value; }
        }

        [Description("Yes: When you assign airforce and navy commanders, they will automatically aquire the rank that matches the number of wings or ships under their command best.")]
        [DisplayName("Auto match airforce and navy ranks on assignment")]
        [Category("Convenience features")]
        public YesNoOption AutoMatchRankToFleetOrAirGroupOnAssignment
        {
            get { return autoMatchRankToFleetOrAirGroupOnAssignment; }
            set { autoMatchRankToFleetOrAirGroupOnAssignment = value; }
        }

        [DisplayName("Auto match airforce and navy ranks on transfers")]
        [Description("Yes: When you transfer planes or ships, the corresponding airforce and navy commanders will automatically aquire the rank that matches the new number of wings or ships under their command best.")]
        [Category("Convenience features")]
        public YesNoOption AutoMatchAirAndNavalLeaderRanks
        {
            get { return autoMatchAirAndNavalLeaderRanks; }
            set { autoMatchAirAndNavalLeaderRanks = value; }
        }

        [DisplayName("Check for updates")]
        [Description("Yes: ART will check for newer versions on startup. No: ART won't check for newer versions.")]
        [Category("Other")]
        public YesNoOption CheckForUpdate
        {
            get { return checkForUpdate; }
            set { checkForUpdate = value; }
        }

        [DisplayName("Back up save games")]
        [Category("Other")]
        [Description("Yes: ART will create a backup copy before overwriting a save game. The name of the backup will be of the form <original name>_ART_<date>_<time>.hoi3. (This is the recommended setting for this option.) No: ART will not create any back up copies.")]
        public YesNoOption BackupFiles
        {
            get { return backupFiles; }
            set { backupFiles = value; }
        }

        [Description("Yes: ART will stop if it finds a leader which has not been defined while loading. No: ART write a warning to the log and replace the leader with a generic one.")]
        [Category("Other")]
        [DisplayName("Stop on undefined leaders")]
        public YesNoOption StopOnUndefinedLeaders
        {
            get { return stopOnUndefinedLeaders; }
            set { stopOnUndefinedLeaders = value; }
        }

        [Description("This string will be used as the default name for new brigades created by transfering elements.")]
        [DisplayName("Brigade default name")]
        [Category("Default names")]
        public string BrigadeDefaultName
        {
            get { return brigadeDefaultName; }
            set { brigadeDefaultName = value; }
        }

        [Description("This string will be used as the default name for new air groups created by transfering elements.")]
        [Category("Default names")]
        [DisplayName("Air group default name")]
        public string AirDefaultName
        {
            get { return airDefaultName; }
            set { airDefaultName = value; }
        }

        [Description("This string will be used as the default name for new fleets created by transfering elements.")]
        [Category("Default names")]
        [DisplayName("Fleet default name")]
        public string FleetDefaultName
        {
            get { return fleetDefaultName; }
            set { fleetDefaultName = value; }
        }

        [DisplayName("HQ default name")]
        [Category("Default names")]
        [Description("This string will be used as the default name for new HQs if no matching filter is found.")]
        public string HQDefaultName
        {
            get { return hqDefaultName; }
            set { hqDefaultName = value; }
        }

        [Description("This string will be used as the default name for the HQ regiment of new HQs if no matching filter is found.")]
        [Category("Default names")]
        [DisplayName("HQ regiment default name")]
        public string HQRegDefaultName
        {
            get { return hqRegDefaultName; }
            set { hqRegDefaultName = value; }
        }

        [Description("This is the duration (in milliseconds) that each action feedback message is displayed.")]
        [Category("Other")]
        [DisplayName("Action feedback duration")]
        public int ActionFeedbackDuration
        {
            get { return actionFeedbackDuration; }
            set { actionFeedbackDuration = value; }
        }

        [Description("This is the duration (in milliseconds) that the layout mode messages are displayed.")]
        [DisplayName("Layout mode info duration")]
        [Category("Other")]
        public int LayoutModeMessageDuration
        {
            get { return layoutModeMessageDuration; }
            set { layoutModeMessageDuration = value; }
        }

        [DisplayName("General info duration")]
        [Category("Other")]
        [Description("This is the duration (in milliseconds) that general info messages are displayed.")]
        public int InfoMessageDuration
        {
            get { return infoMessageDuration; }
            set { infoMessageDuration = value; }
        }
    }
}
