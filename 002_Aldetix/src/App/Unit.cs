/*
 * Wraps one formation or element node of a country's save data as a live tree object, and keeps
 * the object links (Superior, Elements, Units, Cargo, Carrier) and the ConfigNode tree in step on
 * every change. The public constructor reads every field from its node and builds the children
 * recursively, putting leaf elements into Units and sub-formations into Elements before averaging
 * element stats into the formation. Each Can… check returns a TaggedReference whose Outcome is
 * Initial when the action may go ahead, Loading when it is refused and Loaded when the unit is
 * already in the requested state. The matching action calls its check first and only then moves
 * objects and nodes together. Drawing is lazy: up to eight card bitmaps per unit are cached and
 * redrawn only after a mutator marks them dirty, while FilterRevision is zeroed up the superior
 * chain.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Aldetix.Common.DataTypes;
using Aldetix.Hoi3.Art;
using Aldetix.Hoi3.Art.Core;
using Aldetix.Hoi3.Art.Filters2;
using App.Units;
using C;
using FilterEditor;

namespace App
{
	/// <summary>
	/// Represents a formation or unit element in the order of battle of a country.
	/// </summary>
	public partial class Unit : IDisposable
	{
		internal const int MinSpeed = 5;
		internal const int CombatWidth = 20;
		internal const int NoTarget = -2;
		/// <summary>
		/// TerrainKind values double as card-format selectors throughout; RenderCard maps Plains to
		/// the detail card and WaterAlt to the full card.
		/// </summary>
		internal const TerrainKind FormationClass = TerrainKind.Plains;
		internal const TerrainKind FormationMode = TerrainKind.WaterAlt;
		internal const float SpeedFactor = 2f;

		#region Fields
		internal readonly Country Country;
		/// <summary>
		/// Backing save node. Setters write through to it, and Disband sets it to null, which
		/// IsDeleted reports.
		/// </summary>
		internal ConfigNode Data;
		internal ConfigNode Plan;
		/// <summary>
		/// Elements holds sub-formations and Units holds leaf elements (regiment, wing, ship).
		/// Cargo holds groups carried by this element, each pointing back through its Carrier
		/// field; CreateChildren and the reorganisation methods keep the lists and back links
		/// consistent.
		/// </summary>
		internal List<Unit> Elements;
		internal List<Unit> Units;
		internal List<Unit> Cargo;
		/// <summary>
		/// Number of elements in Cargo groups whose rebaseMode is None; UpdateCargoCount recomputes
		/// it and CanTransferElement compares it with the carrier's CarrierSize.
		/// </summary>
		internal int CargoCount;
		public Unit Superior;
		public Unit Carrier;
		/// <summary>
		/// Carrier this air group sat on when EmbarkOnCarrier first ran; CancelRebase loads the
		/// group back onto it when a pending rebase is withdrawn.
		/// </summary>
		public Unit Previous;
		/// <summary>
		/// Nearest theatre at or above this unit, pushed down the Elements subtree by SetTheatre;
		/// DrawBackground takes its BackColor and Compare groups formations by it.
		/// </summary>
		protected Unit Theatre;
		internal RecruitMode Domain;
		internal UnitIcon UnitType;
		/// <summary>
		/// For elements these hold values read from the save, with Readiness taken from the type's
		/// softness; for formations CalculateAggregates overwrites them with averages over Units.
		/// </summary>
		internal float Strength;
		internal float Organisation;
		internal float Readiness;
		internal float AttackDelay;
		private bool disposed;
		private float supplies;
		private float fuel;
		private ReplaceMode rebaseMode;
		private int range;
		private float speed;
		private int location;
		private int baseProvince;
		private int rebaseProvince;
		/// <summary>
		/// Bar widths in pixels, scaled to the small counter width; DrawBars fills each bar to this
		/// width.
		/// </summary>
		private int supplyBar;
		private int fuelBar;
		private int speedBar;
		private int rangeBar;
		/// <summary>
		/// Index of the element's type in AssetLoader.Units; formations have no type and get -1.
		/// </summary>
		internal int TypeIndex;
		internal int Experience;
		internal int ExperienceLevel;
		/// <summary>
		/// Pixel widths of the strength and organisation bars, scaled to the large counter width by
		/// LoadStrength and LoadOrganisation.
		/// </summary>
		internal int StrengthBar;
		internal int OrganisationBar;
		/// <summary>
		/// 0 to 3, picked from Readiness in CalculateAggregates and used as an index into
		/// StatusColors for the corner badge.
		/// </summary>
		internal int ReadinessLevel;
		/// <summary>
		/// 0 to 4, the combined arms bonus divided by 5 and capped at 4, used as an index into
		/// CombinedArmsColors.
		/// </summary>
		internal int CombinedArmsLevel;
		/// <summary>
		/// Index of the best model group whose tech requirements the element meets, set by
		/// CalculateRank and printed on the detail card.
		/// </summary>
		internal int RankIndex;
		private string name;
		private string expeditionaryOwner;
		private string rankTitle;
		internal bool IsExpeditionary;
		internal bool IsUnit;
		internal bool IsNew;
		private bool marked;
		private bool selected;
		private bool planActive;
		internal int CombinedArmsBonus;
		internal bool IsUpgrading;
		internal int TypeHash;
		/// <summary>
		/// ResetFilterRevision zeroes this on the unit and on every ancestor whenever the subtree
		/// changes shape.
		/// </summary>
		internal int FilterRevision;
		internal Bitmap ExpeditionaryFlag;
		private Leader leader;
		private FormationType formationType;
		/// <summary>
		/// Tech fields of an element keyed by technology key, filled for elements only by
		/// LoadTechLevels; techLevelCount counts entries with a non-zero level so the detail card
		/// can size its rows.
		/// </summary>
		private Dictionary<string, MapLabel> techLevels;
		private int techLevelCount;
		/// <summary>
		/// Scaled straight-line distance to the superior HQ, computed by UpdateDistance and
		/// compared with commandRanges to set InRange.
		/// </summary>
		internal double Distance;
		/// <summary>
		/// Per-domain maxima indexed by (int)Domain and rebuilt by CalculateMaxima;
		/// UpdatePerformanceBars divides by them, so CalculateMaxima has to run first.
		/// </summary>
		internal static float[] MaxSpeed;
		internal static float[] MaxRange;
		public bool ShowDetails;
		public bool ShowBadges;
		public bool ShowNames;
		internal GridMode Commander;
		internal Color BackColor;
		internal int DisplayFlags;
		/// <summary>
		/// Command range per superior formation type, indexed by the superior's (int)formationType;
		/// an entry of 0 puts any unit at a non-zero distance out of range.
		/// </summary>
		private int[] commandRanges = new int[] { 0, 0, 200, 400, 600, 1200, 0, 0, 0, 0 };
		internal bool InRange = true;
		/// <summary>
		/// One cached bitmap and one dirty flag per card slot 0 to 7; GetCard redraws a slot only
		/// while its flag is set, and Dispose releases the bitmaps.
		/// </summary>
		private Bitmap[] cards = new Bitmap[8];
		private bool[] cardDirty = new bool[] { true, true, true, true, true, true, true, true };
		/// <summary>
		/// Regions recorded per card slot while that card is drawn: portrait, element list or grid,
		/// traits and expeditionary flag.
		/// </summary>
		internal Rectangle[] PortraitBounds = new Rectangle[8];
		internal Rectangle[] ElementBounds = new Rectangle[8];
		internal Rectangle[] TraitBounds = new Rectangle[8];
		internal Rectangle[] FlagBounds = new Rectangle[8];
		/// <summary>
		/// Twelve per-unit slots, read and cleared by the static slot helpers, which use the same
		/// index across a list of units.
		/// </summary>
		internal FormationMarker[] Slots = new FormationMarker[12];
		#endregion

		#region Constructors and Destructors
		/// <summary>
		/// Leaves every list and node unset; the public constructor is the one that builds a usable
		/// unit.
		/// </summary>
		protected Unit()
		{
		}

		/// <summary>
		/// Builds the unit and its whole subtree from a save node, and the load order matters. The
		/// name is read first so a bad formation code can be reported with it, and
		/// LoadFormationType sets IsUnit before the element-only loaders test it. Domain is set
		/// before LoadBases and LoadLeader use it, and expeditionary state is read before
		/// LoadLeader picks a placeholder. Children are built before CalculateAggregates averages
		/// them, and tech levels are loaded before CalculateRank reads them.
		/// </summary>
		public Unit(ConfigNode data, Unit superior, Country country)
		{
			Data = data;
			Superior = superior;
			Country = country;
			LoadName();
			LoadFormationType();
			LoadUnitType();
			LoadLocation();
			LoadExperience();
			LoadStrength();
			LoadOrganisation();
			LoadSupplies();
			LoadFuel();
			Domain = GetDomain();
			LoadBases();
			LoadExpeditionary();
			LoadAttackDelay();
			LoadPlan();
			LoadLeader(country);
			Elements = new List<Unit>();
			Units = new List<Unit>();
			Cargo = new List<Unit>();
			// Each child constructor recurses the same way with this unit as its Superior, so the
			// whole subtree exists before the aggregates are computed.
			CreateChildren(CountryLoader.GetFormations(data), this, Elements, country);
			CalculateAggregates();
			LoadTechLevels();
			if (IsUnit)
			{
				CalculateRank();
			}
			// Children found their theatre by walking up formation types; this call then pushes
			// this unit's theatre over the whole Elements subtree.
			UpdateTheatre();
			UpdateBackColor();
			LoadPlanActive();
			Invalidate(false);
			country.MarkDirty();
		}
		#endregion

		#region Static Settings
		private static bool showRebaseTargets = true;

		internal static bool RequireCapitalConnection = true;

		internal static bool StrictLeaders = true;

		internal static readonly Size IconSize = new Size(22, 14);

		internal static readonly Size IconGap = new Size(1, 1);

		/// <summary>
		/// Card sizes indexed by card slot. Slot 0 adds its tech rows to the listed height, and
		/// slot 7 measures its own height while drawing.
		/// </summary>
		internal static readonly Size[] CardSizes = new Size[]
		{
			new Size(230, 38),
			new Size(150, 20),
			new Size(49, 55),
			new Size(72, 55),
			new Size(118, 47),
			new Size(158, 89),
			new Size(152, 171),
			new Size(242, 0),
		};

		/// <summary>
		/// Grid columns and rows per card slot for DrawUnitGrid. gridCapacity is how many icons fit
		/// when no counter is needed; on overflow one of those cells holds a "+N" counter instead.
		/// </summary>
		internal static readonly Size[] GridSizes = new Size[]
		{
			new Size(0, 0),
			new Size(0, 0),
			new Size(2, 3),
			new Size(3, 2),
			new Size(5, 1),
			new Size(4, 2),
			new Size(1, 5),
			new Size(1, 999),
		};

		private static readonly int[] gridCapacity = new int[] { 0, 0, 6, 6, 5, 7, 5, 99 };

		/// <summary>
		/// Only the leader card slot gives up a grid cell when the unit carries cargo or is itself
		/// carried.
		/// </summary>
		private static readonly bool[] reserveCargoSlot = new bool[] { false, false, false, false, false, true, false, false };

		internal static readonly Size PortraitSize = new Size(40, 50);
		/// <summary>
		/// Margin by which a single-element division's portrait is shrunk on the leader, large and
		/// full cards.
		/// </summary>
		private static readonly Size portraitInset = new Size(4, 5);

		internal static readonly Font SmallFont = new Font("Arial", 8);
		internal static readonly Font BoldFont = new Font("Arial", 8, FontStyle.Bold);
		internal static readonly Font TinyFont = new Font("Arial", 6);
		internal static readonly Font UnderlineFont = new Font("Arial", 8, FontStyle.Underline);
		internal static readonly Font MonoFont = new Font(FontFamily.GenericMonospace, 8);
		internal static readonly Font BoldFont2 = new Font("Arial", 8, FontStyle.Bold);

		internal static readonly Pen[] RedBluePens = new Pen[]
		{
			new Pen(Brushes.Red, 2),
			new Pen(Brushes.Blue, 2),
		};

		internal static readonly Pen GreenPen = new Pen(Brushes.YellowGreen, 2);
		internal static readonly Pen MagentaPen = new Pen(Brushes.Magenta, 2);
		/// <summary>
		/// Not readonly because SetHighlightColor replaces it.
		/// </summary>
		internal static Pen WhitePen = new Pen(Brushes.White, 2);
		internal static readonly Pen BlackPen = Pens.Black;

		internal static readonly Brush BlackBrush = Brushes.Black;
		internal static readonly Brush BlueBrush = Brushes.Blue;
		internal static readonly Brush RedBrush = Brushes.Red;
		internal static readonly Brush WhiteBrush = Brushes.White;

		/// <summary>
		/// Indexed by ReadinessLevel; DrawCorners fills the badge only for levels above 0, so entry
		/// 0 is not drawn there.
		/// </summary>
		internal static readonly Color[] StatusColors = new Color[]
		{
			Color.Orange,
			Color.Lime,
			Color.Green,
			Color.LightGray
		};

		/// <summary>
		/// Indexed by CombinedArmsLevel; DrawCorners likewise skips level 0.
		/// </summary>
		internal static readonly Color[] CombinedArmsColors = new Color[]
		{
			Color.LightGray,
			Color.Red,
			Color.Orange,
			Color.Yellow,
			Color.Green,
		};

		internal static bool ArmyGroupHqsLeft = true;
		internal static bool ShowTechLevels = true;
		internal static bool ShowDebug = false;
		internal static Color DefaultBack = Color.WhiteSmoke;
		internal static DisplayMode2 DisplayMode = DisplayMode2.Strength;
		#endregion

		#region Validation
		/// <summary>
		/// Decides whether this unit may take a new HQ of the given type. The type's integer value
		/// must lie strictly between 1 and 5 and below this unit's level. Unless this unit is a
		/// theatre or the rule is relaxed, it must also have fewer than five land sub-formations,
		/// so an army holding five land formations under non-relaxed rules gets false.
		/// </summary>
		internal bool CanHaveSubordinateHq(FormationType type)
		{
			bool isHqLevel = (int)type > 1 && (int)type < 5;
			bool isLower = formationType > type;
			bool hasRoom = formationType == FormationType.theatre || AppSettings.Settings.HQSubordinateLimits == RuleEnforcement.Relaxed || CountElements(RecruitMode.Land) < 5;

			if (isHqLevel && isLower)
			{
				return hasRoom;
			}

			return false;
		}

		/// <summary>
		/// Runs the disband checks in a fixed order and reports the first failure as the label.
		/// Outcome becomes Initial only when the unit is not expeditionary, carries no cargo and
		/// has no loaded carrier among its direct elements.
		/// </summary>
		internal TaggedReference CanDisband()
		{
			TaggedReference result = new TaggedReference();
			result.Outcome = InternalState.Loading;

			if (IsExpeditionary)
			{
				result.Label = "Expeditionary units cannot be disbanded";
			}
			else if (Cargo.Count > 0)
			{
				result.Label = "Loaded transports cannot be disbanded";
			}
			else if (HasLoadedCarrier())
			{
				result.Label = "Loaded carriers cannot be disbanded";
			}
			else
			{
				result.Outcome = InternalState.Initial;
			}

			return result;
		}

		/// <summary>
		/// Looks only at the direct Units list; carriers further down the tree are not considered.
		/// </summary>
		private bool HasLoadedCarrier()
		{
			foreach (Unit current in Units)
			{
				if (current.UnitType.IsCarrier && current.Cargo.Count > 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Both the current and the requested level must lie in the corps-to-theatre range of
		/// FormationType. Asking for the current level returns Loaded rather than Loading, so
		/// callers can tell a no-op from a refusal.
		/// </summary>
		internal TaggedReference CanChangeHqLevel(FormationType type)
		{
			FormationType highest = FormationType.theatre;
			FormationType lowest = FormationType.corps;
			TaggedReference result = new TaggedReference();
			result.Outcome = InternalState.Loading;

			if (Formation < lowest || Formation > highest)
			{
				result.Label = "Cannot change HQ level - not an HQ";
			}
			else if (type < lowest || type > highest)
			{
				result.Label = "Cannot change HQ level - invalid level";
			}
			else if (type == Formation)
			{
				result.Label = "Cannot change HQ level - Unit is already a " + AssetLoader.FormationLongNames[(int)type] + "level HQ";
				result.Outcome = InternalState.Loaded;
			}
			else
			{
				result.Outcome = InternalState.Initial;
			}
			return result;
		}

		/// <summary>
		/// Checks whether this element may move into target; a null target means a new formation
		/// that TransferElement will create. The checks run in order and the first failure sets the
		/// label, and Superior is read throughout, so the element must have one. The carrier-space
		/// test applies only between different carriers and compares CarrierSize with CargoCount.
		/// checkProvince is ignored for new elements, and ignoreAttackDelay skips the delay test on
		/// both sides.
		/// </summary>
		internal TaggedReference CanTransferElement(Unit target, bool checkProvince, bool ignoreAttackDelay)
		{
			TaggedReference result = new TaggedReference();
			result.Outcome = InternalState.Loading;

			if (!IsUnit || (target != null && target.IsUnit))
			{
				result.Label = "Can only transfer elements to units";
			}
			else if (IsHqRegiment())
			{
				result.Label = "HQ regiments cannot be transferred";
			}
			else if (target != null && Superior.Domain != target.Domain)
			{
				result.Label = "Element and target are from different domains";
			}
			else if (Superior == target)
			{
				result.Label = "Element is already part of target";
				result.Outcome = InternalState.Loaded;
			}
			else if (target != null && target.Units.Count >= Country.GetCapacity(Domain))
			{
				result.Label = "No room left in target";
			}
			else if (target != null && target.IsOnCarrier() && !UnitType.IsCag)
			{
				result.Label = "Only CAGs can be transferred to carriers";
			}
			else if (target != null && target.IsOnCarrier() && Superior.Carrier != target.Carrier && target.Carrier.UnitType.CarrierSize == target.Carrier.CargoCount)
			{
				result.Label = "No room left on target carrier";
			}
			else if (!UnitType.IsCag && Superior.Carrier != null)
			{
				result.Label = "Element is embarked";
			}
			else if (!UnitType.IsCag && target != null && target.Carrier != null)
			{
				result.Label = "Target unit is embarked";
			}
			else if (Superior.IsExpeditionary || (target != null && target.IsExpeditionary))
			{
				result.Label = "Elements cannot be transferred from/to expeditionary units";
			}
			else if (!IsNew && checkProvince && target != null && target.location != Superior.location)
			{
				result.Label = "Element and target are in different provinces";
			}
			else if (!ignoreAttackDelay && (AttackDelay != 0f || (target != null && target.AttackDelay != 0f)))
			{
				result.Label = "Element or target are affected by an attack delay";
			}
			else if (UnitType.IsTransport && Superior.Cargo.Count > 0)
			{
				result.Label = "Transport cannot be removed from fleets/airgroups that hold cargo";
			}
			else if (target != null && target.IsUpgrading)
			{
				result.Label = "Element cannot be transferred while any elements of the target are being upgraded";
			}
			else
			{
				result.Label = target == null ? "Transfer to new unit" : "Transfer to " + target.name;
				result.Outcome = InternalState.Initial;
			}

			return result;
		}

		internal bool IsHq()
		{
			return formationType == FormationType.corps || formationType == FormationType.army || formationType == FormationType.armygroup || formationType == FormationType.theatre;
		}

		/// <summary>
		/// Checks whether unit may be placed under this HQ; a null unit returns Loading with no
		/// label. Non-land units pass the level test whatever their type, while land units must be
		/// of a lower formation level than this HQ. The five-formation limit applies only under
		/// strict rules, below theatre level, and when the incoming unit is land.
		/// </summary>
		internal TaggedReference CanAttach(Unit unit)
		{
			TaggedReference result = new TaggedReference();
			result.Outcome = InternalState.Loading;

			if (unit != null)
			{
				// An HQ here is a land unit whose formation type has an integer value above 1.
				bool isLandHq = GetDomain() == RecruitMode.Land && (int)formationType > 1;
				bool isHigher = unit.GetDomain() != RecruitMode.Land || formationType > unit.formationType;
				bool isFull = AppSettings.Settings.HQSubordinateLimits == RuleEnforcement.Strict &&
					formationType != FormationType.theatre &&
					CountElements(RecruitMode.Land) >= 5 &&
					unit.GetDomain() == RecruitMode.Land;
				bool isSame = this == unit;
				bool isAttached = this == unit.Superior;
				if (isSame)
				{
					result.Label = "Unit and target are identical";
					result.Outcome = InternalState.Loaded;
				}
				else if (isAttached)
				{
					result.Label = "Unit is already attached to target";
				}
				else if (!isLandHq)
				{
					result.Label = "Units can only be attached to corps or higher HQs";
				}
				else if (!isHigher)
				{
					result.Label = "Target is not of sufficient level";
				}
				else if (isFull)
				{
					result.Label = "Target is full";
				}
				else
				{
					result.Outcome = InternalState.Initial;
					result.Label = "Unit can be attached";
				}
				return result;
			}
			return result;
		}

		internal bool IsBaseFormation()
		{
			return formationType == FormationType.division || formationType == FormationType.air || formationType == FormationType.navy;
		}

		/// <summary>
		/// True for air groups whose elements are all CAGs, including an air group with no elements
		/// at all.
		/// </summary>
		internal bool IsCagGroup()
		{
			if (formationType != FormationType.air)
			{
				return false;
			}
			foreach (Unit current in Units)
			{
				if (!current.UnitType.IsCag)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// True for an air group with a Carrier assigned, or for a unit whose superior is a carrier
		/// ship.
		/// </summary>
		internal bool IsOnCarrier()
		{
			return (formationType == FormationType.air && Carrier != null) || (Superior != null && Superior.formationType == FormationType.ship && Superior.UnitType.IsCarrier);
		}

		internal int CountElements(RecruitMode domain)
		{
			int count = 0;
			foreach (Unit current in Elements)
			{
				if (current.Domain == domain)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Counts steps up the Superior chain until ancestor is reached: 1 for the direct superior,
		/// 2 for the next one, and so on. Returns 0 when ancestor is not above this unit, including
		/// when ancestor is this unit itself.
		/// </summary>
		internal int GetDepth(Unit ancestor)
		{
			Unit current = Superior;
			int depth = 1;
			while (current != null)
			{
				if (current == ancestor)
				{
					return depth;
				}
				current = current.Superior;
				depth++;
			}
			return 0;
		}

		private bool IsHqRegiment()
		{
			return UnitType.Name.Equals(InternalSettings.Settings.TypeStrHQ);
		}

		/// <summary>
		/// Domain follows the formation type alone: air groups and wings are Air, fleets and ships
		/// are Naval, and every other type is Land.
		/// </summary>
		private RecruitMode GetDomain()
		{
			if (formationType == FormationType.air || formationType == FormationType.wing)
			{
				return RecruitMode.Air;
			}

			if (formationType == FormationType.navy || formationType == FormationType.ship)
			{
				return RecruitMode.Naval;
			}

			return RecruitMode.Land;
		}

		/// <summary>
		/// A division with exactly one element is drawn one formation level lower by the symbol and
		/// marker getters.
		/// </summary>
		public bool IsSingleDivision()
		{
			return formationType == FormationType.division && Units.Count == 1;
		}

		/// <summary>
		/// A plan may be set only when no superior has an active plan; PlanActive on the superior
		/// already walks further up the chain.
		/// </summary>
		internal bool CanSetPlan()
		{
			return Superior == null || !Superior.PlanActive;
		}

		/// <summary>
		/// Assumes three levels of superiors exist; Embark calls it only for a unit on a carrier.
		/// </summary>
		private Unit GetGreatGrandSuperior()
		{
			return Superior.Superior.Superior;
		}

		/// <summary>
		/// Resolves the "parent" node that DisembarkKeepingParent wrote. Its first value is the
		/// parent's id and its second the id type, matched against the country's units in sorted
		/// order; returns null when the node or a match is absent.
		/// </summary>
		private Unit FindParentUnit()
		{
			ConfigNode parent = GetParentNode();
			if (parent != null)
			{
				string id = parent.setElements[0].Value;
				string type = parent.setElements[1].Value;

				foreach (Unit current in Country.GetSortedUnits())
				{
					if (id == current.Id && type == current.IdType)
					{
						return current;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Land HQs take the required rank from a table by formation type; air and naval formations
		/// derive it from their element count through AirRank and NavalRank.
		/// </summary>
		internal int GetRequiredRank()
		{
			if (Domain == RecruitMode.Land)
			{
				return AssetLoader.FormationLevelCounts[(int)formationType];
			}

			if (Domain == RecruitMode.Air)
			{
				return AirRank(Units.Count);
			}

			return NavalRank(Units.Count);
		}

		/// <summary>
		/// Ranks by fleet size: up to 6 ships give 1, 7 to 12 give 2, 13 to 18 give 3, and 19 or
		/// more give 4.
		/// </summary>
		private static int NavalRank(int count)
		{
			if (count < 7)
			{
				return 1;
			}
			if (count < 13)
			{
				return 2;
			}
			if (count < 19)
			{
				return 3;
			}
			return 4;
		}

		/// <summary>
		/// Ranks by wing count: up to 4 wings give 1, 5 to 8 give 2, 9 to 12 give 3, and 13 or more
		/// give 4.
		/// </summary>
		private static int AirRank(int count)
		{
			if (count < 5)
			{
				return 1;
			}
			if (count < 9)
			{
				return 2;
			}
			if (count < 13)
			{
				return 3;
			}
			return 4;
		}

		/// <summary>
		/// Only a non-expeditionary, non-theatre unit that is neither carried nor carrying cargo
		/// may move.
		/// </summary>
		internal bool CanMove()
		{
			return !IsExpeditionary && formationType != FormationType.theatre && Carrier == null && Cargo.Count == 0;
		}

		/// <summary>
		/// Checks a deployment target for this unit's domain. Land needs a connected non-sea
		/// province, air needs an air base and naval needs a naval base, and every domain needs the
		/// province controlled by this country. Lack of control is reported first; the land reason
		/// then separates a sea province from a missing connection.
		/// </summary>
		internal TaggedReference CanDeployTo(int provinceId, ProvinceMap map)
		{
			TaggedReference result = new TaggedReference();
			result.Outcome = InternalState.Loading;

			Province province = map.provincesById[provinceId];

			bool isLand = Domain == RecruitMode.Land;
			// The connection check runs only while RequireCapitalConnection is on; otherwise every province
			// counts as connected.
			bool connected = !RequireCapitalConnection || map.FindRoute(Country.ActingCapital, provinceId, RecruitMode.Land, Country.CountryTag).Count > 0;
			bool controlled = province.Controller.Equals(Country.CountryTag);
			bool landOk = !isLand || (!province.IsSea && connected);
			bool isAir = Domain == RecruitMode.Air;
			bool airOk = !isAir || province.HasAirBase;
			bool isNaval = Domain == RecruitMode.Naval;
			bool navalOk = !isNaval || province.HasNavalBase;

			if (!landOk || !airOk || !navalOk || !controlled)
			{
				if (!controlled)
				{
					result.Label = "Target province is not controlled by " + Country.CountryTag;
				}
				else if (!landOk)
				{
					// connected is false only when the capital connection check ran and found no
					// route.
					result.Label = connected ? "Land units cannot be deployed to sea provinces" : "No connection to capital";
				}
				else if (!airOk)
				{
					result.Label = "No air base at target location";
				}
				else if (!navalOk)
				{
					result.Label = "No naval base at target location";
				}
			}
			else
			{
				result.Outcome = InternalState.Initial;
			}
			return result;
		}

		internal static float GetHqCost()
		{
			UnitIcon hq = AssetLoader.Units[AssetLoader.UnitIndexByKey[InternalSettings.Settings.TypeStrHQ]];
			// HQ cost as half a full HQ regiment: with MaxStrength 3 and ManpowerCost 6 the cost is 0.5 / 3 *
			// 6 = 1.
			return (float)(0.5 / hq.MaxStrength) * hq.ManpowerCost;
		}

		/// <summary>
		/// The type's integer value must be 2 to 5, the country must have manpower for half an HQ
		/// regiment, and a given superior must accept the type through CanHaveSubordinateHq.
		/// </summary>
		internal static bool CanCreateHq(Country country, Unit superior, FormationType type)
		{
			float cost = GetHqCost();
			bool validType = (int)type >= 2 && (int)type <= 5;
			bool affordable = cost <= country.GetManpower();
			return validType && affordable && (superior == null || superior.CanHaveSubordinateHq(type));
		}
		#endregion

		#region Properties
		internal static bool ShowRebaseTargets
		{
			get { return showRebaseTargets; }
		}

		/// <summary>
		/// Changes the static flag used by every unit, but redraws only the listed units' cards,
		/// and not their subtrees.
		/// </summary>
		internal static void SetShowRebaseTargets(List<Unit> units, bool show)
		{
			showRebaseTargets = show;
			foreach (Unit current in units)
			{
				current.Invalidate(false);
			}
		}

		internal ReplaceMode RebaseMode
		{
			get { return rebaseMode; }
		}

		/// <summary>
		/// Elements keep no supply stock of their own and report their superior's value, or 0 when
		/// detached; formations return the value loaded from their node. Fuel below works the same
		/// way.
		/// </summary>
		internal float Supplies
		{
			get
			{
				if (!IsUnit)
				{
					return supplies;
				}

				if (Superior == null)
				{
					return 0f;
				}

				return Superior.supplies;
			}
		}

		internal float Fuel
		{
			get
			{
				if (!IsUnit)
				{
					return fuel;
				}

				if (Superior == null)
				{
					return 0f;
				}

				return Superior.fuel;
			}
		}

		internal string ExpeditionaryOwner
		{
			get { return expeditionaryOwner; }
			// Rewrites only an existing node, wrapping the value in quotes, then reloads it so
			// IsExpeditionary and the flag follow the new owner.
			set
			{
				ConfigNode node = Data.GetChild("expeditionary_owner");
				if (node != null)
				{
					node.Value = "\"" + value + "\"";
					LoadExpeditionary();
				}
			}
		}

		internal string ExpeditionaryDate
		{
			// Returns the stored date without its surrounding quotes, or the fixed string
			// "1948.1.1.0" when the node is absent; DrawExpeditionaryFlag compares against the
			// same string.
			get
			{
				ConfigNode node = Data.GetChild("expeditionary_date");
				if (node != null)
				{
					return node.Value.Substring(1, node.Value.Length - 2);
				}
				return "1948.1.1.0";
			}
			set
			{
				ConfigNode node = Data.GetChild("expeditionary_date");
				if (node != null)
				{
					node.Value = "\"" + value + "\"";
				}
			}
		}

		internal bool Marked
		{
			get { return marked; }
			// Redraws only on a real change, so repeated sets cost nothing.
			set
			{
				if (marked != value)
				{
					marked = value;
					Invalidate(false);
				}
			}
		}

		internal bool Selected
		{
			get { return selected; }
			// Unlike Marked, a change of selection does not dirty the cards.
			set
			{
				if (selected != value)
				{
					selected = value;
				}
			}
		}

		public virtual string Name
		{
			get { return name; }
			set { SetName(value); }
		}

		internal int Location
		{
			get { return location; }
			// Writes the new location into the node and creates the node when it is absent. For
			// land units the base follows the location, while air and naval bases stay where they
			// are. No pending rebase is cancelled here.
			set
			{
				location = value;

				ConfigNode node = Data.GetChild("location");
				if (node == null)
				{
					node = new ConfigNode("location");
					Data.addEl(node);
				}
				node.Value = location.ToString(CultureInfo.InvariantCulture);
				if (Domain == RecruitMode.Land)
				{
					baseProvince = location;
				}
				Invalidate(false);
			}
		}

		internal int BaseProvince
		{
			get { return baseProvince; }
			// Only air and naval units store a separate "base" node. Every set cancels any pending
			// rebase, which also resets the rebase target to the new base.
			set
			{
				if (Domain != RecruitMode.Land)
				{
					ConfigNode node = Data.GetChild("base");
					if (node == null)
					{
						node = new ConfigNode("base");
						Data.addEl(node);
					}
					node.Value = value.ToString(CultureInfo.InvariantCulture);
				}
				baseProvince = value;
				CancelRebase();
			}
		}

		internal int CurrentProvince
		{
			// Land units report where they stand, and naval units report their rebase target while
			// rebase targets are shown. An air group on a carrier reports its rebase province when
			// flying to a province, and otherwise the province of the fleet holding its carrier.
			// Other air groups report rebaseProvince, which equals the base when no rebase is
			// pending.
			get
			{
				if (Domain == RecruitMode.Land)
				{
					return location;
				}
				if (Domain == RecruitMode.Naval)
				{
					if (showRebaseTargets)
					{
						return rebaseProvince;
					}
					return location;
				}
				if (IsOnCarrier())
				{
					if (rebaseMode == ReplaceMode.ToProvince)
					{
						return rebaseProvince;
					}
					return Carrier.Superior.CurrentProvince;
				}
				return rebaseProvince;
			}
		}

		internal int RebaseProvince
		{
			get { return rebaseProvince; }
		}

		public virtual FormationType Formation
		{
			get { return formationType; }
			set { SetFormation(value); }
		}

		internal Leader AssignedLeader
		{
			get { return leader; }
			// Reassigns only when the leader differs, because AssignLeader rewrites the save node.
			set
			{
				if (leader != value)
				{
					AssignLeader(value);
				}
			}
		}

		internal Unit OwningTheatre
		{
			get { return Theatre; }
		}

		internal string Id
		{
			get { return GetIdValue(); }
			set { SetIdValue(value); }
		}

		internal string IdType
		{
			get { return GetIdType(); }
		}

		public bool PlanActive
		{
			// An unset own flag defers to the superior chain, so an active plan on any ancestor
			// makes the whole subtree report an active plan.
			get
			{
				if (Superior != null && !planActive)
				{
					return Superior.PlanActive;
				}
				return planActive;
			}
			set { SetPlanActive(value); }
		}

		public int Stance
		{
			// Stance values are parsed from the plan's children. Without a plan every stance reads
			// 0, and setting any stance first creates and attaches a plan from the template.
			get
			{
				if (Plan == null)
				{
					return 0;
				}
				return int.Parse(Plan.GetChild("stance").Value, CultureInfo.InvariantCulture);
			}
			set
			{
				if (Plan == null)
				{
					Plan = SaveTemplates.CreatePlan();
					Data.addEl(Plan);
				}
				Plan.GetChild("stance").Value = value.ToString(CultureInfo.InvariantCulture);
			}
		}

		public int AirStance
		{
			get
			{
				if (Plan == null)
				{
					return 0;
				}
				return int.Parse(Plan.GetChild("air_stance").Value, CultureInfo.InvariantCulture);
			}
			set
			{
				if (Plan == null)
				{
					Plan = SaveTemplates.CreatePlan();
					Data.addEl(Plan);
				}
				Plan.GetChild("air_stance").Value = value.ToString(CultureInfo.InvariantCulture);
			}
		}

		public int NavalStance
		{
			get
			{
				if (Plan == null)
				{
					return 0;
				}
				return int.Parse(Plan.GetChild("naval_stance").Value, CultureInfo.InvariantCulture);
			}
			set
			{
				if (Plan == null)
				{
					Plan = SaveTemplates.CreatePlan();
					Data.addEl(Plan);
				}
				Plan.GetChild("naval_stance").Value = value.ToString(CultureInfo.InvariantCulture);
			}
		}

		public bool IsDeleted
		{
			get { return Data == null; }
		}
		#endregion

		#region Loading
		/// <summary>
		/// Land units are based where they stand; air and naval units read "base" and keep their
		/// location as base when it is absent. A pending rebase is read from "rebase" or
		/// "rebase_air", whose province becomes the target, or from "rebase_to_carrier". With no
		/// pending rebase, the rebase target equals the base.
		/// </summary>
		private void LoadBases()
		{
			baseProvince = location;
			if (Domain == RecruitMode.Land)
			{
				baseProvince = location;
			}
			else
			{
				ConfigNode baseNode = Data.GetChild("base");
				if (baseNode != null)
				{
					baseProvince = int.Parse(baseNode.Value, CultureInfo.InvariantCulture);
				}
			}
			ConfigNode rebase = Data.GetChild("rebase");
			if (rebase == null)
			{
				rebase = Data.GetChild("rebase_air");
			}
			if (rebase != null)
			{
				rebaseProvince = int.Parse(rebase.GetChild("province").Value, CultureInfo.InvariantCulture);
				// A rebase to a province sets ToProvince; a rebase to a carrier sets ToCarrier; otherwise
				// the field keeps its default.
				rebaseMode = ReplaceMode.ToProvince;
			}
			else
			{
				rebase = Data.GetChild("rebase_to_carrier");
				if (rebase != null)
				{
					rebaseMode = ReplaceMode.ToCarrier;
				}
			}
			if (rebase == null)
			{
				rebaseProvince = baseProvince;
			}
		}

		/// <summary>
		/// The plan counts as active only when its "active" child reads "yes".
		/// </summary>
		private void LoadPlanActive()
		{
			planActive = Plan != null && Plan.GetChild("active").Value.Equals("yes");
		}

		private void LoadAttackDelay()
		{
			ConfigNode node = Data.GetChild("attack_delay");
			if (node != null)
			{
				AttackDelay = float.Parse(node.Value, CultureInfo.InvariantCulture);
			}
		}

		private void LoadExpeditionary()
		{
			// The owner is stored in quotes, and "---" marks a unit that is not expeditionary. An
			// owner with no loaded flag gets a 20 by 20 red bitmap, so the card code has a flag to
			// draw.
			ConfigNode node = Data.GetChild("expeditionary_owner");
			if (node != null)
			{
				expeditionaryOwner = node.Value.Substring(1, node.Value.Length - 2);
				IsExpeditionary = !expeditionaryOwner.Equals("---");
				if (IsExpeditionary)
				{
					AssetLoader.CountryFlags.TryGetValue(expeditionaryOwner, out ExpeditionaryFlag);
					if (ExpeditionaryFlag == null)
					{
						ExpeditionaryFlag = new Bitmap(20, 20);
						using (Graphics graphics = Graphics.FromImage(ExpeditionaryFlag))
						{
							graphics.Clear(Color.Red);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only elements have a type. The key is the "type" child with its quotes removed, and an
		/// unknown key throws, so a save naming a type that is not loaded cannot be read.
		/// </summary>
		private void LoadUnitType()
		{
			if (IsUnit)
			{
				string key = Data.GetChild("type").Value.Replace("\"", "");
				if (!AssetLoader.UnitIndexByKey.TryGetValue(key, out TypeIndex))
				{
					throw new LeaderTreeException("GetUnitTypeFromNode: " + Data.GetChild("type").Value);
				}
				UnitType = AssetLoader.Units[TypeIndex];
				// Hash of the type's unique key, returned by GetTypeHash.
				TypeHash = UnitType.UniqueKey.GetHashCode();
				return;
			}
			TypeIndex = -1;
		}

		private void LoadName()
		{
			// The node's second entry holds the quoted name.
			name = Data.setElements[1].Value.Replace("\"", "");
		}

		private void LoadLocation()
		{
			ConfigNode node = Data.GetChild("location");
			if (node != null)
			{
				location = int.Parse(node.Value, CultureInfo.InvariantCulture);
			}
		}

		private void LoadExperience()
		{
			ConfigNode node = Data.GetChild("experience");
			if (node != null)
			{
				// The level is experience in steps of 5, capped at 10 once experience passes 50:
				// 37 gives 7, 50 gives 10 and 80 gives 10.
				Experience = (int)float.Parse(node.Value, CultureInfo.InvariantCulture);
				ExperienceLevel = Experience <= 50 ? Experience / 5 : 10;
			}
		}

		private void LoadStrength()
		{
			if (IsUnit)
			{
				ConfigNode node = Data.GetChild("strength");
				if (node != null)
				{
					// The bar is strength as a share of the type's maximum times the large counter
					// width, so MaxStrength 3 and strength 1.5 on a 30-pixel counter give 15.
					// Strength above the maximum gives a full bar.
					Strength = float.Parse(node.Value, CultureInfo.InvariantCulture);
					if (Strength <= UnitType.MaxStrength)
					{
						StrengthBar = (int)Math.Round(Strength / UnitType.MaxStrength * AssetLoader.CounterSizeLarge.Width);
						return;
					}
					StrengthBar = AssetLoader.CounterSizeLarge.Width;
				}
			}
		}

		private void LoadOrganisation()
		{
			if (IsUnit)
			{
				ConfigNode node = Data.GetChild("organisation");
				if (node != null)
				{
					// Organisation is read on a 0 to 100 scale and clamped to a full bar above
					// 100, as strength is.
					Organisation = float.Parse(node.Value, CultureInfo.InvariantCulture);
					if (Organisation <= 100f)
					{
						OrganisationBar = (int)Math.Round(Organisation / 100f * AssetLoader.CounterSizeLarge.Width);
						return;
					}
					OrganisationBar = AssetLoader.CounterSizeLarge.Width;
				}
			}
		}

		private void LoadSupplies()
		{
			// Supplies and fuel are stored on formations only and scaled as a fraction of a full
			// bar: 0.5 on a 20-pixel counter gives 10.
			if (!IsUnit)
			{
				ConfigNode node = Data.GetChild("supplies");
				if (node != null)
				{
					supplies = float.Parse(node.Value, CultureInfo.InvariantCulture);
					supplyBar = (int)Math.Round(supplies * AssetLoader.CounterSizeSmall.Width);
				}
			}
		}

		private void LoadFuel()
		{
			if (!IsUnit)
			{
				ConfigNode node = Data.GetChild("fuel");
				if (node != null)
				{
					fuel = float.Parse(node.Value, CultureInfo.InvariantCulture);
					fuelBar = (int)Math.Round(fuel * AssetLoader.CounterSizeSmall.Width);
				}
			}
		}

		private void LoadFormationType()
		{
			// The node code is the formation's long name. Regiments, wings and ships are elements,
			// and every other formation type holds elements.
			if (!AssetLoader.FormationTypeByLongName.TryGetValue(Data.Code, out formationType))
			{
				throw new LeaderTreeException("Unknown formation: " + Data.Code + " (" + name + ")");
			}
			IsUnit = formationType == FormationType.regiment || formationType == FormationType.wing || formationType == FormationType.ship;
		}

		/// <summary>
		/// Returns the first value of the "leader" child, or an empty id when there is no such
		/// child; LoadLeader turns an empty id into a placeholder.
		/// </summary>
		internal string GetLeaderId()
		{
			ConfigNode node = Data.GetChild("leader");
			if (node == null)
			{
				return "";
			}
			return node.setElements[0].Value;
		}

		internal void SetName(string value)
		{
			// Besides this unit's cards, the superior's large and full cards list element names,
			// so they must be redrawn too.
			name = value;
			Data.setElements[1].Value = "\"" + value + "\"";
			Invalidate(false);
			cardDirty[0] = true;

			if (Superior != null)
			{
				Superior.cardDirty[7] = true;
				Superior.cardDirty[6] = true;
			}
		}

		internal void SetFormation(FormationType type)
		{
			// Changing the type rewrites the node code so the save reflects the new level, and the
			// superior's full card, which lists element symbols, is marked dirty.
			formationType = type;
			Data.Code = AssetLoader.FormationLongNames[(int)type];
			ResetFilterRevision();
			Invalidate(false);

			if (Superior != null)
			{
				Superior.cardDirty[7] = true;
			}
		}

		/// <summary>
		/// The node's first entry holds the id block, whose first and second values are the id and
		/// its type.
		/// </summary>
		private string GetIdValue()
		{
			return Data.setElements[0].setElements[0].Value;
		}

		private string GetIdType()
		{
			return Data.setElements[0].setElements[1].Value;
		}

		private void SetIdValue(string value)
		{
			Data.setElements[0].setElements[0].Value = value;
		}

		internal void UpdateTheatre()
		{
			SetTheatre(FindTheatre());
		}

		/// <summary>
		/// Walks up the Superior chain until a theatre is found; a unit with no theatre above it
		/// gets null.
		/// </summary>
		private Unit FindTheatre()
		{
			Unit result = null;
			if (formationType == FormationType.theatre)
			{
				result = this;
			}
			else if (Superior != null)
			{
				result = Superior.FindTheatre();
			}
			return result;
		}

		/// <summary>
		/// Sets the same theatre on every sub-formation below; elements in Units are not updated.
		/// </summary>
		private void SetTheatre(Unit theatre)
		{
			Theatre = theatre;
			foreach (Unit current in Elements)
			{
				current.SetTheatre(theatre);
			}
		}

		internal ConfigNode GetParentNode()
		{
			return Data.GetChild("parent");
		}

		/// <summary>
		/// Each technology of the type may have a child whose value is "level caption" separated by
		/// a space, so "3 0.250" gives level 3 with caption "0.250". Technologies with no child are
		/// left out of the dictionary.
		/// </summary>
		private void LoadTechLevels()
		{
			if (IsUnit)
			{
				techLevels = new Dictionary<string, MapLabel>();
				techLevelCount = 0;
				foreach (KeyValuePair<string, MapLabel> current in UnitType.Technologies)
				{
					ConfigNode node = Data.GetChild(current.Key);
					if (node != null)
					{
						string[] parts = node.setElements[0].Value.Split(new char[] { ' ' });
						int level = int.Parse(parts[0], CultureInfo.InvariantCulture);
						MapLabel label = new MapLabel(current.Value.Name, level, parts[1]);
						techLevels.Add(current.Key, label);
						if (label.Level != 0)
						{
							techLevelCount++;
						}
					}
				}
			}
		}

		private void LoadPlan()
		{
			// Plans are loaded only for formation types whose integer values are 2 to 6.
			if ((int)formationType > 1 && (int)formationType < 7)
			{
				Plan = Data.GetChild("plan");
			}
		}

		/// <summary>
		/// Clears the flag on this unit first, because the recursive calls check this unit's
		/// PlanActive through CanSetPlan; only with it cleared may they clear the whole subtree.
		/// The new value is set afterwards, so an activation leaves no active plan below this one.
		/// Only HQs write the flag to the node.
		/// </summary>
		private void SetPlanActive(bool active)
		{
			if (CanSetPlan())
			{
				if (IsHq() && Plan == null)
				{
					Plan = SaveTemplates.CreatePlan();
					Data.addEl(Plan);
				}
				planActive = false;
				foreach (Unit current in Elements)
				{
					current.SetPlanActive(false);
				}
				planActive = active;
				if (IsHq())
				{
					Plan.GetChild("active").Value = active ? "yes" : "no";
				}
				Invalidate(false);
			}
		}

		/// <summary>
		/// Only a theatre draws a new colour; its subordinates copy that colour in DrawBackground.
		/// </summary>
		internal void UpdateBackColor()
		{
			if (Theatre == this)
			{
				BackColor = OperationalAreas.NextColor();
			}
		}

		/// <summary>
		/// Resolves a formation's leader. The node naming none gives a placeholder; otherwise the
		/// country's leader is tried, then a leader loaded by tag and id. When both fail, strict
		/// mode throws and relaxed mode logs a warning and uses a placeholder. An inactive real
		/// leader is kept but logged.
		/// </summary>
		private void LoadLeader(Country country)
		{
			if (!IsUnit)
			{
				string id = GetLeaderId();

				leader = id.Length == 0 ? Leader.CreatePlaceholder(Domain, IsExpeditionary) : country.FindLeader(id);

				if (leader == null)
				{
					leader = Leader.LoadLeader(country.CountryTag, id, IsExpeditionary);
				}

				if (leader == null)
				{
					if (StrictLeaders)
					{
						throw new LeaderTreeException("Leader with  ID = " + id + " assigned to " + name + " could not be found");
					}
					AppLog.Logger.Warn("Leader with ID = " + id + " assigned to " + name + " is missing - replaced with generic leader");
					leader = Leader.CreatePlaceholder(Domain, IsExpeditionary);
				}

				if (!leader.IsActive && !leader.IsPlaceholder)
				{
					AppLog.Logger.Warn("Inactive leader " + leader.Name + " is assigned to " + name);
				}

				leader.AssignedUnit = this;
			}
		}

		/// <summary>
		/// Placeholders have no node. So only a real leader's "leader" child is removed, and only a
		/// real new leader gets one, inserted right after the "name" child. The old leader's back
		/// link is cleared before the new one is set.
		/// </summary>
		private void AssignLeader(Leader newLeader)
		{
			if (leader != null && !leader.IsPlaceholder)
			{
				Data.setElements.Remove(Data.GetChild("leader"));
			}
			if (!newLeader.IsPlaceholder)
			{
				int index = Data.setElements.IndexOf(Data.GetChild("name"));
				ConfigNode node = SaveTemplates.CreateIdNode("leader", newLeader.GetIdentifier(), "37");
				Data.setElements.Insert(index + 1, node);
			}
			leader.AssignedUnit = null;
			leader = newLeader;
			leader.AssignedUnit = this;
			Invalidate(false);
		}

		/// <summary>
		/// Swaps in a placeholder only when the current leader allows its assignment to change; the
		/// check result is returned either way.
		/// </summary>
		internal TaggedReference ResetLeader()
		{
			TaggedReference result = leader.CanChangeField(Leader.LeaderAspect.Assignment);
			if (result.Outcome == InternalState.Initial)
			{
				AssignLeader(Leader.CreatePlaceholder(Domain, IsExpeditionary));
			}
			return result;
		}
		#endregion

		#region Statistics
		/// <summary>
		/// Speed is the type's maximum plus, for each tech with a speed factor, level times factor,
		/// so base 4 with one tech at level 2 and factor 0.5 gives 5. Range is summed the same way
		/// for air and naval units only and truncated to an integer.
		/// </summary>
		internal void CalculateSpeedAndRange()
		{
			float bonus = 0f;
			float factor;
			foreach (KeyValuePair<string, MapLabel> current in techLevels)
			{
				if (AssetLoader.TechSpeeds.TryGetValue(current.Key, out factor))
				{
					bonus += current.Value.Level * factor;
				}
			}
			speed = UnitType.MaxSpeed + bonus;
			if (Domain != RecruitMode.Land)
			{
				float rangeBonus = 0f;
				int rangeFactor;
				foreach (KeyValuePair<string, MapLabel> current in techLevels)
				{
					if (AssetLoader.TechRanges.TryGetValue(current.Key, out rangeFactor))
					{
						rangeBonus += current.Value.Level * rangeFactor;
					}
				}
				range = (int)(UnitType.Range + rangeBonus);
			}
		}

		/// <summary>
		/// Scales speed and range against the per-domain maxima from CalculateMaxima: speed 5
		/// against a maximum of 10 on a 20-pixel counter gives 10.
		/// </summary>
		internal void UpdatePerformanceBars()
		{
			speedBar = (int)(speed / MaxSpeed[(int)Domain] * AssetLoader.CounterSizeSmall.Width);
			rangeBar = (int)(range / MaxRange[(int)Domain] * AssetLoader.CounterSizeSmall.Width);
		}

		/// <summary>
		/// A formation shows its slowest and shortest-ranged element; with no elements both bars
		/// stay at int.MaxValue.
		/// </summary>
		internal void UpdateFormationPerformanceBars()
		{
			speedBar = int.MaxValue;
			rangeBar = int.MaxValue;

			foreach (Unit current in Units)
			{
				if (current.speedBar < speedBar)
				{
					speedBar = current.speedBar;
				}
				if (current.rangeBar < rangeBar)
				{
					rangeBar = current.rangeBar;
				}
			}
		}

		/// <summary>
		/// Elements only derive readiness from their type's softness. Formations average
		/// experience, strength, organisation and their bars over Units, with integer division for
		/// the integer fields, and average softness into Readiness. Softness 0.8 and 0.4 average to
		/// 60, which is level 2. The speed and range bars are reset to int.MaxValue here.
		/// </summary>
		private void CalculateAggregates()
		{
			if (IsUnit)
			{
				Readiness = UnitType.Softness * 100f;
				return;
			}

			int count = 0;
			Experience = 0;
			ExperienceLevel = 0;
			Strength = 0f;
			StrengthBar = 0;
			Readiness = 0f;
			Organisation = 0f;
			OrganisationBar = 0;
			speedBar = int.MaxValue;
			rangeBar = int.MaxValue;
			int styles = 0;

			foreach (Unit current in Units)
			{
				Experience += current.Experience;
				ExperienceLevel += current.ExperienceLevel;
				Strength += current.Strength;
				StrengthBar += current.StrengthBar;
				Organisation += current.Organisation;
				OrganisationBar += current.OrganisationBar;
				Readiness += current.UnitType.Softness;
				// Collects each element's unit group bit. The bonus below needs bit 1, then adds 5
				// for each of bits 2, 4 and 8 and the country's bonus for bit 16, so bits 1, 2 and
				// 8 give 10, level 2.
				styles |= (int)current.UnitType.UnitGroup;
				count++;
			}

			if (count > 0)
			{
				Experience /= count;
				ExperienceLevel /= count;
				Strength /= count;
				StrengthBar /= count;
				Organisation /= count;
				OrganisationBar /= count;
				Readiness /= count;
				Readiness *= 100f;
			}

			if (Readiness < 33f)
			{
				ReadinessLevel = 0;
			}
			else if (Readiness <= 50f)
			{
				ReadinessLevel = 1;
			}
			else if (Readiness <= 66f)
			{
				ReadinessLevel = 2;
			}
			else
			{
				ReadinessLevel = 3;
			}

			CombinedArmsBonus = 0;
			if ((styles & 1) == 1)
			{
				if ((styles & 2) == 2)
				{
					CombinedArmsBonus += 5;
				}
				if ((styles & 4) == 4)
				{
					CombinedArmsBonus += 5;
				}
				if ((styles & 8) == 8)
				{
					CombinedArmsBonus += 5;
				}
				if ((styles & 16) == 16)
				{
					CombinedArmsBonus += Country.ManpowerBonus;
				}
			}

			// Level is bonus / 5, capped at 4: 15 gives 3, 20 or more gives 4; this picks
			// CombinedArmsColors.
			if (CombinedArmsBonus < 20)
			{
				CombinedArmsLevel = CombinedArmsBonus / 5;
				return;
			}
			CombinedArmsLevel = 4;
		}

		/// <summary>
		/// Marks all eight cards dirty; recursion follows Elements only, not Units.
		/// </summary>
		internal void Invalidate(bool recursive)
		{
			for (int i = 0; i <= 7; i++)
			{
				cardDirty[i] = true;
			}
			if (recursive)
			{
				foreach (Unit current in Elements)
				{
					current.Invalidate(recursive);
				}
			}
		}
		#endregion

		#region Reorganisation
		internal TaggedReference Attach(Unit unit)
		{
			return Attach(unit, false);
		}

		/// <summary>
		/// force skips CanAttach. On success the unit leaves its previous superior, or the
		/// country's top-level list when it had none, and its node moves under this unit's node so
		/// the save tree matches. Theatre, command distance, full-card flags and the filter
		/// revisions of both chains are then updated, and the moved subtree is fully invalidated.
		/// </summary>
		internal TaggedReference Attach(Unit unit, bool force)
		{
			TaggedReference result;
			if (force)
			{
				result = new TaggedReference();
				result.Outcome = InternalState.Initial;
			}
			else
			{
				result = CanAttach(unit);
			}

			if (result.Outcome == InternalState.Initial)
			{
				Unit previous = unit.Superior;
				if (previous != null)
				{
					previous.Elements.Remove(unit);
				}
				else
				{
					unit.Country.RemoveUnit(unit);
				}
				Elements.Add(unit);
				unit.Superior = this;
				unit.Data.MoveTo(Data);
				unit.UpdateTheatre();
				unit.UpdateDistance();
				if (previous != null)
				{
					previous.cardDirty[7] = true;
					previous.ResetFilterRevision();
				}
				unit.Superior.cardDirty[7] = true;
				unit.ResetFilterRevision();
				unit.Invalidate(true);
			}
			return result;
		}

		/// <summary>
		/// Recurses to the root, so every ancestor's revision resets.
		/// </summary>
		private void ResetFilterRevision()
		{
			FilterRevision = 0;
			if (Superior != null)
			{
				Superior.ResetFilterRevision();
			}
		}

		/// <summary>
		/// Makes the unit top-level: it joins the country's list, its node moves to the country's
		/// config, and its theatre is recomputed, which gives null unless it is a theatre itself. A
		/// unit with no superior returns Loaded.
		/// </summary>
		internal TaggedReference Detach()
		{
			TaggedReference result = new TaggedReference();
			result.Outcome = InternalState.Loading;
			if (Superior != null)
			{
				Unit previous = Superior;
				Superior.Elements.Remove(this);
				Superior = null;
				Country.AddUnit(this);
				Data.MoveTo(Country.countryConfig);
				UpdateTheatre();
				UpdateDistance();
				Invalidate(true);
				previous.cardDirty[7] = true;
				previous.ResetFilterRevision();
				ResetFilterRevision();
				result.Outcome = InternalState.Initial;
			}
			else
			{
				result.Label = "No superior to detach from";
				result.Outcome = InternalState.Loaded;
			}
			return result;
		}

		/// <summary>
		/// The leader must allow an HQ level change before the level checks run. After the change
		/// the unit leaves a superior that is no longer strictly higher, and every sub-formation at
		/// the same or a higher level is detached. The leader is replaced when its rank no longer
		/// matches GetRequiredRank.
		/// </summary>
		internal TaggedReference ChangeHqLevel(FormationType level)
		{
			TaggedReference result = leader.CanChangeField(Leader.LeaderAspect.HqLevel);
			if (result.Outcome == InternalState.Initial)
			{
				result = CanChangeHqLevel(level);
			}
			if (result.Outcome == InternalState.Initial)
			{
				FormationType current = Formation;
				if (current == FormationType.theatre && level != FormationType.theatre)
				{
					// Leaving theatre level: the territory registry is rebuilt from the remaining
					// theatres before this one is removed from it. A theatre has no superior, so it
					// and its subtree are left without a theatre.
					TerritoryRegistry.Initialize(UnitQueries.FilterByType(Country.GetUnitPool(), FormationType.theatre));
					TerritoryRegistry.UnregisterTheatre(this);
					SetTheatre(null);
				}
				Formation = level;
				if (current != FormationType.theatre && level == FormationType.theatre)
				{
					TerritoryRegistry.RegisterTheatre(this);
					UpdateTheatre();
					UpdateBackColor();
				}
				if (Superior != null && formationType >= Superior.formationType)
				{
					Detach();
				}
				// Iterates over a copy because Detach removes the element from Elements.
				List<Unit> elements = new List<Unit>(Elements);
				foreach (Unit element in elements)
				{
					if (element.formationType >= formationType)
					{
						element.Detach();
					}
					else
					{
						element.Invalidate(true);
					}
				}
				if (leader.Rank != GetRequiredRank())
				{
					ResetLeader();
				}
			}
			return result;
		}

		/// <summary>
		/// Disbands elements in reverse order, because DisbandElement removes each from Units, and
		/// sums their manpower refunds; sub-formations are detached to top level rather than
		/// disbanded. The unit then drops its leader and leaves any carrier and its superior or the
		/// country list. Its node is removed, or the node's parent for a new unit, and Data becomes
		/// null, which IsDeleted reports.
		/// </summary>
		internal float Disband()
		{
			float refund = 0f;

			for (int i = Units.Count - 1; i >= 0; i--)
			{
				refund += Units[i].DisbandElement();
			}

			for (int j = Elements.Count - 1; j >= 0; j--)
			{
				Elements[j].Detach();
			}

			leader.AssignedUnit = null;
			leader = null;

			if (Carrier != null)
			{
				Carrier.UnloadCargo(this);
			}

			if (Superior != null)
			{
				Superior.Elements.Remove(this);
				Superior.ResetFilterRevision();
				Superior = null;
				Theatre = null;
			}
			else if (IsNew)
			{
				Country.Units.Remove(this);
			}
			else
			{
				Country.RemoveUnit(this);
			}

			if (IsNew)
			{
				Data.Parent.detach();
			}
			else
			{
				Data.detach();
				Country.MarkDirty();
			}

			Data = null;
			return refund;
		}

		/// <summary>
		/// Unloads the unit from any other carrier first, so it sits in at most one Cargo list; the
		/// carrier's superior is redrawn because its cards show cargo.
		/// </summary>
		private void LoadCargo(Unit unit)
		{
			if (unit.Carrier != null)
			{
				unit.Carrier.UnloadCargo(unit);
			}
			Cargo.Add(unit);
			unit.Carrier = this;
			UpdateCargoCount();
			Superior.Invalidate(false);
			unit.Invalidate(false);
		}

		private void UnloadCargo(Unit unit)
		{
			Cargo.Remove(unit);
			unit.Carrier = null;
			UpdateCargoCount();
			Superior.Invalidate(false);
			unit.Invalidate(false);
		}

		private void UpdateCargoCount()
		{
			CargoCount = 0;
			foreach (Unit current in Cargo)
			{
				// Only groups already settled on the carrier count; a group whose rebase is still
				// pending is left out, so CarrierSize checks in CanTransferElement see settled
				// cargo only.
				if (current.rebaseMode == ReplaceMode.None)
				{
					CargoCount += current.Units.Count;
				}
			}
			Superior.Invalidate(false);
		}

		/// <summary>
		/// Refunds manpower in proportion to remaining strength: strength 1.5 of 3 with a cost of 6
		/// returns 3. The refund is added to the country at once and also returned for the caller's
		/// total.
		/// </summary>
		private float DisbandElement()
		{
			if (Superior != null)
			{
				Superior.Units.Remove(this);
				Superior = null;
				Theatre = null;
			}
			float refund = 0f;
			for (int i = Elements.Count - 1; i >= 0; i--)
			{
				refund += Elements[i].Disband();
			}
			refund += Strength / UnitType.MaxStrength * UnitType.ManpowerCost;
			Country.SetManpower(Country.GetManpower() + refund);
			return refund;
		}

		/// <summary>
		/// Moves this element into target after CanTransferElement agrees, giving a new element an
		/// id first. With no target, a new division, air group or fleet node is built at the
		/// superior's location or rebase province and registered, and a CAG leaving a carried group
		/// goes onto the same carrier. An emptied old formation is disbanded unless it is
		/// upgrading, a division left with one element resets its leader, and both formations
		/// recompute aggregates and bars.
		/// </summary>
		internal TaggedReference TransferElement(Unit target, bool checkProvince, bool ignoreAttackDelay)
		{
			TaggedReference result = CanTransferElement(target, checkProvince, ignoreAttackDelay);
			if (result.Outcome == InternalState.Initial)
			{
				if (IsNew)
				{
					Id = IdCounters.NextId();
					IsNew = false;
				}
				ConfigNode node;
				if (target == null)
				{
					if (Domain == RecruitMode.Land)
					{
						node = SaveTemplates.CreateFormation(FormationType.division, "", Superior.location.ToString(CultureInfo.InvariantCulture));
					}
					else if (Domain == RecruitMode.Air)
					{
						node = SaveTemplates.CreateAirGroup(Superior.rebaseProvince.ToString());
					}
					else
					{
						node = SaveTemplates.CreateFleet(Superior.rebaseProvince.ToString(CultureInfo.InvariantCulture), Superior.rebaseProvince.ToString());
					}
					target = new Unit(node, null, Country);
					Country.AddUnit(target);
					Country.countryConfig.addEl(node);
					if (UnitType.IsCag && Superior.Carrier != null)
					{
						Superior.Carrier.LoadCargo(target);
					}
				}
				Unit previous = Superior;
				Superior.Units.Remove(this);
				previous.ResetFilterRevision();
				target.ResetFilterRevision();
				target.Units.Add(this);
				// The carried group just gained an element, so its carrier's count changes.
				if (target.Carrier != null)
				{
					target.Carrier.UpdateCargoCount();
				}
				Superior = target;
				Data.MoveTo(target.Data);
				if (previous.IsSingleDivision())
				{
					previous.ResetLeader();
				}
				if (previous.Units.Count == 0 && !previous.IsUpgrading)
				{
					previous.Disband();
				}
				else
				{
					previous.CalculateAggregates();
					previous.UpdateFormationPerformanceBars();
					previous.Invalidate(false);
				}
				target.CalculateAggregates();
				target.UpdateFormationPerformanceBars();
				target.Invalidate(false);
			}

			return result;
		}

		/// <summary>
		/// Creates a new HQ with its HQ regiment at the province, registers it with the country and
		/// attaches it to superior through the normal attach checks, then charges the HQ cost.
		/// Returns null without changes when CanCreateHq refuses.
		/// </summary>
		internal static Unit CreateHq(Country country, Unit superior, FormationType type, string province)
		{
			float cost = GetHqCost();
			if (CanCreateHq(country, superior, type))
			{
				ConfigNode node = SaveTemplates.CreateFormation(type, "New HQ", province);
				node.addEl(SaveTemplates.CreateHeadquarters("New HQ Regiment", country.CountryTag, province));
				country.countryConfig.addEl(node);
				Unit hq = new Unit(node, null, country);
				country.AddUnit(hq);
				if (superior != null)
				{
					superior.Attach(hq);
				}
				country.SetManpower(country.GetManpower() - cost);
				if (type == FormationType.theatre)
				{
					TerritoryRegistry.RegisterTheatre(hq);
				}
				return hq;
			}
			return null;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the cached card bitmaps; the leader reference is dropped only on an explicit
		/// Dispose.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					leader = null;
				}
				for (int i = 0; i <= 7; i++)
				{
					if (cards[i] != null)
					{
						cards[i].Dispose();
						cards[i] = null;
					}
				}
			}
			disposed = true;
		}

		internal List<Unit> AsList()
		{
			List<Unit> result = new List<Unit>();
			result.Add(this);
			return result;
		}

		/// <summary>
		/// Sets a pending rebase for an air or naval unit. The target must have the matching base,
		/// differ from the current rebase target and be reachable from the unit's location. Any
		/// earlier rebase is cancelled first, so a target equal to the base returns the unit home
		/// by that cancel alone and still succeeds. Otherwise rebase, start date and path nodes are
		/// added.
		/// </summary>
		internal TaggedReference Rebase(int province, ProvinceMap map)
		{
			TaggedReference result = new TaggedReference();
			result.Outcome = InternalState.Loading;
			if (Domain == RecruitMode.Land)
			{
				result.Label = "Land units cannot be rebased";
			}
			else if (Domain == RecruitMode.Air && !map.provincesById[province].HasAirBase)
			{
				result.Label = "No air base at target location";
			}
			else if (Domain == RecruitMode.Naval && !map.provincesById[province].HasNavalBase)
			{
				result.Label = "No naval base at target location";
			}
			else if (rebaseProvince == province)
			{
				result.Outcome = InternalState.Loaded;
				result.Label = "Unit is already based at target location";
			}
			else
			{
				List<Province> path = map.FindRoute(location, province, Domain, "");
				if (path != null && path.Count > 0)
				{
					CancelRebase();
					if (province != baseProvince)
					{
						rebaseProvince = province;
						rebaseMode = ReplaceMode.ToProvince;
						Data.addEl(SaveTemplates.CreateRebaseAir(province, ScenarioDates.CurrentDate(), "1948.1.1.0"));
						Data.addEl(new ConfigNode("start_date", "\"" + ScenarioDates.CurrentDate() + "\""));
						string text = "";
						// The route starts at the current location, so that entry is skipped: a
						// route A, B, C is written as " B C".
						for (int i = 1; i < path.Count; i++)
						{
							text = text + " " + path[i].ProvinceId;
						}
						ConfigNode pathNode = new ConfigNode("path");
						pathNode.addEl(new ConfigNode("MULTIVALUE", text));
						Data.addEl(pathNode);
						// The group is no longer in None mode, so its carrier's settled cargo
						// count drops.
						if (Carrier != null)
						{
							Carrier.UpdateCargoCount();
						}
						Invalidate(false);
					}
					result.Outcome = InternalState.Initial;
				}
				else
				{
					result.Label = "No path found";
				}
			}
			return result;
		}

		/// <summary>
		/// Sends a CAG group to a carrier, provided a route exists from its location to the fleet
		/// holding the carrier. Any earlier rebase is cancelled and the carrier rebase nodes are
		/// written. The group is then loaded as cargo, and its rebase target becomes the fleet's
		/// rebase province.
		/// </summary>
		internal TaggedReference RebaseToCarrier(Unit carrier, ProvinceMap map)
		{
			TaggedReference result = new TaggedReference();
			result.Outcome = InternalState.Loading;
			if (!IsCagGroup())
			{
				result.Label = "Only CAGs can be rebased to carrier";
			}
			else if (carrier == Carrier)
			{
				result.Outcome = InternalState.Loaded;
				result.Label = "Unit is already based on this carrier";
			}
			else
			{
				List<Province> path = map.FindRoute(location, carrier.Superior.location, Domain, "");
				if (path != null && path.Count > 0)
				{
					if (Carrier != carrier)
					{
						CancelRebase();
						Data.addEl(SaveTemplates.CreateRebaseToCarrier(carrier.Superior.location, carrier.Id, ScenarioDates.CurrentDate(), "1948.1.1.0"));
						Data.addEl(new ConfigNode("start_date", "\"" + ScenarioDates.CurrentDate() + "\""));
						string text = "";
						for (int i = 1; i < path.Count; i++)
						{
							text = text + " " + path[i].ProvinceId;
						}
						ConfigNode pathNode = new ConfigNode("path");
						pathNode.addEl(new ConfigNode("MULTIVALUE", text));
						Data.addEl(pathNode);
						carrier.LoadCargo(this);
						rebaseProvince = carrier.Superior.rebaseProvince;
						rebaseMode = ReplaceMode.ToCarrier;
					}
					result.Outcome = InternalState.Initial;
				}
				else
				{
					result.Label = "No path found";
				}
			}
			return result;
		}

		/// <summary>
		/// Expects a rebase node to come with "start_date" and "path" children, as Rebase and
		/// RebaseToCarrier write them.
		/// </summary>
		internal void CancelRebase()
		{
			ConfigNode rebase = Data.GetChild("rebase");
			if (rebase == null)
			{
				rebase = Data.GetChild("rebase_air");
			}
			if (rebase == null)
			{
				rebase = Data.GetChild("rebase_to_carrier");
			}
			if (rebase != null)
			{
				rebase.detach();
				Data.GetChild("start_date").detach();
				Data.GetChild("path").detach();
				// When the pending rebase is withdrawn, an air group that was moved onto a new
				// carrier is loaded back onto the carrier remembered in Previous, or taken off the
				// new one when it had none.
				if (Carrier != Previous)
				{
					if (Previous != null)
					{
						Previous.LoadCargo(this);
					}
					else
					{
						Carrier.UnloadCargo(this);
					}
				}
			}
			// None marks "no rebase pending"; UpdateCargoCount counts only cargo in this mode, so
			// a unit still flying to a carrier does not take carrier space yet.
			rebaseMode = ReplaceMode.None;
			rebaseProvince = baseProvince;
		}
		#endregion

		#region Slots
		/// <summary>
		/// Gathers slot index of every unit in list order, empty slots included.
		/// </summary>
		internal static List<IUnitRecord> GetSlots(List<Unit> units, int index)
		{
			List<IUnitRecord> list = new List<IUnitRecord>();

			foreach (Unit current in units)
			{
				list.Add(current.Slots[index]);
			}

			return list;
		}

		internal void ClearSlots()
		{
			for (int i = 0; i < Slots.Length; i++)
			{
				Slots[i] = null;
			}
		}

		internal static void ClearSlots(List<Unit> units)
		{
			foreach (Unit current in units)
			{
				current.ClearSlots();
			}
		}

		internal static void ClearSlot(List<Unit> units, int index)
		{
			foreach (Unit current in units)
			{
				current.Slots[index] = null;
			}
		}

		/// <summary>
		/// Returns the first filled slot at index across the units, or null when none is filled.
		/// </summary>
		internal static IUnitRecord FindSlot(List<Unit> units, int index)
		{
			foreach (Unit current in units)
			{
				if (current.Slots[index] != null)
				{
					return current.Slots[index];
				}
			}
			return null;
		}

		/// <summary>
		/// Rebuilds the per-domain maxima from scratch, three entries indexed by (int)Domain,
		/// before bars are scaled against them.
		/// </summary>
		internal static void CalculateMaxima(List<Unit> units)
		{
			MaxSpeed = new float[3];
			MaxRange = new float[3];
			foreach (Unit current in units)
			{
				int index = (int)current.Domain;
				if (current.range > MaxRange[index])
				{
					MaxRange[index] = current.range;
				}
				if (current.speed > MaxSpeed[index])
				{
					MaxSpeed[index] = current.speed;
				}
			}
		}
		#endregion

		#region Hierarchy
		/// <summary>
		/// Walks the model groups defined for this country and picks the highest index whose
		/// required techs all reach their level in techLevels. Group 0 is the fallback even when
		/// its requirements are unmet. With no groups for the country, RankIndex and rankTitle keep
		/// their previous values.
		/// </summary>
		private void CalculateRank()
		{
			List<LabelGroup> groups;
			if (UnitType.ModelsByCountry.TryGetValue(Country.CountryTag, out groups))
			{
				int best = 0;
				for (int i = 0; i < groups.Count; i++)
				{
					bool qualifies = true;
					foreach (MapLabel required in groups[i].Labels)
					{
						MapLabel actual;
						techLevels.TryGetValue(required.Name, out actual);
						if (actual == null || actual.Level < required.Level)
						{
							qualifies = false;
							break;
						}
					}
					if (qualifies && i > best)
					{
						best = i;
					}
				}
				RankIndex = best;
				rankTitle = groups[best].Title;
			}
		}

		/// <summary>
		/// Only a formation under an HQ has a distance. It is the Euclidean length between the two
		/// locations' map positions times 4, so dx 30 and dy 40 give 200, which is within a range
		/// of 200.
		/// </summary>
		internal void UpdateDistance()
		{
			if (!IsUnit && Superior != null && Superior.IsHq())
			{
				Province own = AssetLoader.MapBuilder.provincesById[location];
				Province hq = AssetLoader.MapBuilder.provincesById[Superior.location];
				int dx = own.Position.X - hq.Position.X;
				int dy = own.Position.Y - hq.Position.Y;
				Distance = Math.Sqrt(dx * dx + dy * dy) * 4d;
				InRange = Distance <= commandRanges[(int)Superior.formationType];
				return;
			}
			Distance = 0d;
			InRange = true;
		}

		/// <summary>
		/// Units on a carrier go directly under the carrier; the others also record their current
		/// superior in a "parent" node so Embark can restore it.
		/// </summary>
		public void Disembark()
		{
			if (IsOnCarrier())
			{
				DisembarkFromCarrier();
				return;
			}
			DisembarkKeepingParent();
		}

		/// <summary>
		/// The "parent" node is written before the unit leaves, so FindParentUnit can later find
		/// the old superior; the unit then goes under its carrier and leaves the carrier's cargo.
		/// </summary>
		private void DisembarkKeepingParent()
		{
			if (Superior != null)
			{
				Data.addEl(SaveTemplates.CreateIdNode("parent", Superior.Id, Superior.GetIdType()));
				Superior.Elements.Remove(this);
			}
			else
			{
				Country.RemoveUnit(this);
			}
			Carrier.Elements.Add(this);
			Superior = Carrier;
			Data.MoveTo(Carrier.Data);
			Carrier.UnloadCargo(this);
		}

		private void DisembarkFromCarrier()
		{
			if (Superior != null)
			{
				Superior.Elements.Remove(this);
			}
			else
			{
				Country.RemoveUnit(this);
			}
			Superior = Carrier;
			Carrier.Elements.Add(this);
			Data.MoveTo(Carrier.Data);
			Carrier.UnloadCargo(this);
		}

		/// <summary>
		/// Reverses Disembark: a unit on a carrier goes three levels up, and the others go back
		/// under the superior recorded in "parent".
		/// </summary>
		public void Embark()
		{
			if (IsOnCarrier())
			{
				EmbarkOnCarrier(GetGreatGrandSuperior());
				return;
			}
			EmbarkUnder(FindParentUnit());
		}

		/// <summary>
		/// The current superior becomes the carrier and takes the unit as cargo. The "parent" node
		/// is removed once it has served its purpose, and when no parent is found the unit becomes
		/// top-level.
		/// </summary>
		private void EmbarkUnder(Unit newSuperior)
		{
			Carrier = Superior;
			Carrier.LoadCargo(this);
			Carrier.Elements.Remove(this);
			if (newSuperior != null)
			{
				Superior = newSuperior;
				newSuperior.Elements.Add(this);
				Data.MoveTo(newSuperior.Data);
				Data.GetChild("parent").detach();
				return;
			}
			Superior = null;
			Country.AddUnit(this);
			Data.MoveTo(Country.countryConfig);
		}

		/// <summary>
		/// Previous is recorded only the first time, so CancelRebase can return the group to the
		/// carrier it started on.
		/// </summary>
		private void EmbarkOnCarrier(Unit newSuperior)
		{
			Superior.LoadCargo(this);
			Superior.Elements.Remove(this);
			if (Previous == null)
			{
				Previous = Carrier;
			}
			if (newSuperior != null)
			{
				Superior = newSuperior;
				newSuperior.Elements.Add(this);
				Data.MoveTo(newSuperior.Data);
				return;
			}
			Superior = null;
			Country.AddUnit(this);
			Data.MoveTo(Country.countryConfig);
		}

		/// <summary>
		/// Puts higher formation types first. Elements then sort by descending type priority, and
		/// others by theatre hash code. Remaining ties fall to the node hash code in ascending
		/// order, with 0 only when those match.
		/// </summary>
		internal static int Compare(Unit first, Unit second)
		{
			if (first.formationType > second.formationType)
			{
				return -1;
			}
			if (first.formationType < second.formationType)
			{
				return 1;
			}
			if (first.IsUnit && second.IsUnit)
			{
				if (first.UnitType.Priority > second.UnitType.Priority)
				{
					return -1;
				}
				if (first.UnitType.Priority < second.UnitType.Priority)
				{
					return 1;
				}
			}
			else
			{
				int firstTheatre = (first.Theatre != null) ? first.Theatre.GetHashCode() : 0;
				int secondTheatre = (second.Theatre != null) ? second.Theatre.GetHashCode() : 0;
				if (firstTheatre > secondTheatre)
				{
					return -1;
				}
				if (firstTheatre < secondTheatre)
				{
					return 1;
				}
			}
			int firstHash = first.Data.GetHashCode();
			int secondHash = second.Data.GetHashCode();
			if (firstHash > secondHash)
			{
				return 1;
			}
			if (firstHash < secondHash)
			{
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Each node becomes a child of superior; elements go to the superior's Units and
		/// sub-formations to the given list.
		/// </summary>
		internal static void CreateChildren(List<ConfigNode> nodes, Unit superior, List<Unit> formations, Country country)
		{
			foreach (ConfigNode current in nodes)
			{
				Unit child = new Unit(current, superior, country);
				if (child.IsUnit)
				{
					superior.Units.Add(child);
				}
				else
				{
					formations.Add(child);
				}
			}
		}

		/// <summary>
		/// An element targets itself. A formation returns its live Units list, or its Elements list
		/// when the target type is Unit.
		/// </summary>
		public virtual List<Unit> GetTargets(EvalTargetType targetType)
		{
			if (IsUnit)
			{
				return new List<Unit>(new Unit[] { this });
			}
			if (targetType != EvalTargetType.Unit)
			{
				return Units;
			}
			return Elements;
		}

		public virtual int GetTypeHash()
		{
			return TypeHash;
		}

		public virtual string GetOwner()
		{
			if (!IsExpeditionary)
			{
				return Country.CountryTag;
			}
			return ExpeditionaryOwner;
		}

		/// <summary>
		/// Single-element divisions use the entry one formation level below; the marker getters
		/// below do the same.
		/// </summary>
		internal string GetSymbol()
		{
			FormationType type = IsSingleDivision() ? formationType - 1 : formationType;
			return AssetLoader.FormationSymbols[(int)type];
		}

		internal Bitmap GetMarker(bool large)
		{
			FormationType type = IsSingleDivision() ? formationType - 1 : formationType;
			if (large)
			{
				return AssetLoader.MarkersLargePlain[(int)type];
			}
			return AssetLoader.MarkersSmallPlain[(int)type];
		}

		internal string GetStackedSymbol()
		{
			FormationType type = IsSingleDivision() ? formationType - 1 : formationType;
			return AssetLoader.FormationStackedSymbols[(int)type];
		}

		internal Bitmap GetMirroredMarker(bool large)
		{
			FormationType type = IsSingleDivision() ? formationType - 1 : formationType;
			if (large)
			{
				return AssetLoader.MarkersLargeMirrored[(int)type];
			}
			return AssetLoader.MarkersSmallMirrored[(int)type];
		}

		internal FormationType GetDisplayFormation()
		{
			if (!IsSingleDivision())
			{
				return formationType;
			}
			return formationType - 1;
		}
		#endregion

		#region Rendering
		/// <summary>
		/// Dispatches to one of eight renderers and throws on any other format. The slot's dirty
		/// flag is cleared only after drawing returns.
		/// </summary>
		private void RenderCard(TerrainKind format)
		{
			switch (format)
			{
				case TerrainKind.Plains:
					RenderDetailCard();
					break;
				case TerrainKind.PlainsAlt:
					RenderNameCard();
					break;
				case TerrainKind.Forest:
					RenderIconCard();
					break;
				case TerrainKind.ForestAlt:
					RenderSmallCard();
					break;
				case TerrainKind.Mountain:
					RenderMediumCard();
					break;
				case TerrainKind.MountainAlt:
					RenderLeaderCard();
					break;
				case TerrainKind.Water:
					RenderLargeCard();
					break;
				case TerrainKind.WaterAlt:
					RenderFullCard();
					break;
				default:
					throw new InvalidOperationException("Invalid CardFormat: " + format.ToString());
			}
			cardDirty[(int)format] = false;
		}

		private void EnsureCard(TerrainKind format)
		{
			EnsureCard(format, CardSizes[(int)format]);
		}

		/// <summary>
		/// Allocates a new bitmap only when the slot is empty or its size changed, disposing the
		/// old one, so repeated renders reuse the bitmap.
		/// </summary>
		private void EnsureCard(TerrainKind format, Size size)
		{
			Bitmap bitmap = cards[(int)format];
			if (bitmap == null || bitmap.Width != size.Width || bitmap.Height != size.Height)
			{
				if (bitmap != null)
				{
					bitmap.Dispose();
				}
				cards[(int)format] = new Bitmap(size.Width, size.Height);
			}
		}

		/// <summary>
		/// Height grows with the tech rows: with tech levels shown, 3 rows and a font height of 12
		/// give 38 + 4 × 12 + 16 = 102. In debug mode every technology of the type gets a row,
		/// level 0 included.
		/// </summary>
		private void RenderDetailCard()
		{
			Size size = CardSizes[0];
			int height;
			int rows = ShowDebug ? UnitType.Technologies.Count : techLevelCount;
			if (ShowTechLevels)
			{
				height = size.Height + (rows + 1) * SmallFont.Height + 16;
			}
			else
			{
				height = size.Height + SmallFont.Height + 8;
			}
			EnsureCard(TerrainKind.Plains, new Size(size.Width, height));
			using (Graphics graphics = Graphics.FromImage(cards[0]))
			{
				DrawBackground(graphics, TerrainKind.Plains);
				graphics.DrawString(name, SmallFont, Brushes.Black, 2f, 2f);
				string text = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", UnitType.DisplayName, UnitType.SearchKey);
				SizeF textSize = graphics.MeasureString(text, SmallFont);
				int y = 2 + SmallFont.Height;
				graphics.DrawString(text, SmallFont, Brushes.Black, 2f, (float)y);
				int x = size.Width - AssetLoader.CounterSizeLarge.Width - 4;
				DrawBars(graphics, x, y + 1);
				// Readiness appears only for land units, drawn to the left of the bars with the
				// softness icon.
				if (Domain == RecruitMode.Land)
				{
					text = Readiness.ToString();
					textSize = graphics.MeasureString(text, SmallFont);
					x -= (int)textSize.Width + 4;
					graphics.DrawString(text, SmallFont, Brushes.Black, (float)x, (float)y);
					x -= 14;
					graphics.DrawImage(AssetLoader.SoftnessIcon, x, y, 16, 16);
				}
				y += SmallFont.Height + 4;
				graphics.DrawLine(Pens.Black, 2, y, CardSizes[0].Width - 2 - 1, y);
				y += 4;
				graphics.DrawString("M[" + RankIndex + "] " + rankTitle, SmallFont, Brushes.Black, 2f, (float)y);
				if (ShowTechLevels && techLevels != null && techLevels.Count > 0)
				{
					y += SmallFont.Height + 4;
					graphics.DrawLine(Pens.Black, 2, y, CardSizes[0].Width - 2 - 1, y);
					y += 4;
					foreach (KeyValuePair<string, MapLabel> current in techLevels)
					{
						if (ShowDebug || current.Value.Level != 0)
						{
							graphics.DrawString(current.Value.Name, SmallFont, Brushes.Black, 2f, (float)y);
							textSize = graphics.MeasureString(current.Value.Name, SmallFont);
							x = 2 + (int)textSize.Width + 4;
							graphics.DrawString(TechLevels.Labels[current.Value.Level], BoldFont, Brushes.Black, (float)x, (float)y);
							textSize = graphics.MeasureString(TechLevels.Labels[current.Value.Level], SmallFont);
							x += (int)textSize.Width + 2;
							// Captions equal to "0.000" are not printed.
							if (!current.Value.Caption.Equals("0.000"))
							{
								graphics.DrawString(" (" + current.Value.Caption + ")", SmallFont, Brushes.Black, (float)x, (float)y);
							}
							y += SmallFont.Height;
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows the name only; DrawCorners skips this slot's status badges and draws at most the
		/// marked badge.
		/// </summary>
		private void RenderNameCard()
		{
			EnsureCard(TerrainKind.PlainsAlt);
			Size size = CardSizes[1];
			using (Graphics graphics = Graphics.FromImage(cards[1]))
			{
				DrawBackground(graphics, TerrainKind.PlainsAlt);
				SizeF nameSize = graphics.MeasureString(name, SmallFont);
				Rectangle layoutRectangle = new Rectangle(2, 2, size.Width - 2, (int)nameSize.Height);
				graphics.DrawString(name, SmallFont, BlackBrush, layoutRectangle);
				DrawCorners(graphics, TerrainKind.PlainsAlt);
			}
		}

		private void RenderIconCard()
		{
			EnsureCard(TerrainKind.Forest);
			Size size = CardSizes[2];
			using (Graphics graphics = Graphics.FromImage(cards[2]))
			{
				DrawBackground(graphics, TerrainKind.Forest);
				DrawUnitGrid(graphics, new Point(2, 2), TerrainKind.Forest);
				Bitmap marker = GetMarker(true);
				graphics.DrawImage(marker, 2, size.Height - marker.Height - 2);
				DrawCorners(graphics, TerrainKind.Forest);
			}
		}

		private void RenderSmallCard()
		{
			EnsureCard(TerrainKind.ForestAlt);
			Size size = CardSizes[3];
			using (Graphics graphics = Graphics.FromImage(cards[3]))
			{
				DrawBackground(graphics, TerrainKind.ForestAlt);
				SizeF nameSize = graphics.MeasureString(name, SmallFont);
				int flagWidth = 0;
				if (IsExpeditionary)
				{
					flagWidth = DrawExpeditionaryFlag(graphics, TerrainKind.ForestAlt, (int)nameSize.Height);
				}
				Rectangle layoutRectangle = new Rectangle(2, 2, size.Width - flagWidth - 2, (int)nameSize.Height);
				graphics.DrawString(name, SmallFont, BlackBrush, layoutRectangle);
				DrawUnitGrid(graphics, new Point(2, layoutRectangle.Bottom + 1), TerrainKind.ForestAlt);
				Bitmap marker = GetMarker(true);
				graphics.DrawImage(marker, 2, size.Height - marker.Height - 2);
				DrawCorners(graphics, TerrainKind.ForestAlt);
			}
		}

		/// <summary>
		/// Scales the flag to the given height while keeping its aspect ratio, draws it at the
		/// card's top right and returns its width so the name area can shrink. A date other than
		/// the default adds an "R" over the flag.
		/// </summary>
		private int DrawExpeditionaryFlag(Graphics g, TerrainKind format, int height)
		{
			float ratio = (float)ExpeditionaryFlag.Width / (float)ExpeditionaryFlag.Height;
			int flagWidth = (int)((float)height * ratio);
			Size size = CardSizes[(int)format];
			Rectangle rectangle = new Rectangle(size.Width - flagWidth - 2, 2, flagWidth, height);
			g.DrawImage(ExpeditionaryFlag, rectangle);
			if (!ExpeditionaryDate.Equals("1948.1.1.0"))
			{
				g.DrawString("R", BoldFont, Brushes.Black, (float)(rectangle.Left + rectangle.Width / 2 - 5), (float)(rectangle.Top + rectangle.Height / 2 - 7));
			}
			FlagBounds[(int)format] = rectangle;
			return flagWidth;
		}

		/// <summary>
		/// Blue for a transplanted leader, red for an inactive real leader, black otherwise;
		/// nothing is drawn when no leader is set.
		/// </summary>
		private void DrawLeaderName(Graphics g, Rectangle area)
		{
			if (leader != null)
			{
				if (leader.IsTransplanted)
				{
					g.DrawString(leader.Name, SmallFont, BlueBrush, area);
					return;
				}
				if (!leader.IsActive && !leader.IsPlaceholder)
				{
					g.DrawString(leader.Name, SmallFont, RedBrush, area);
					return;
				}
				g.DrawString(leader.Name, SmallFont, BlackBrush, area);
			}
		}

		private void RenderMediumCard()
		{
			EnsureCard(TerrainKind.Mountain);
			Size size = CardSizes[4];
			using (Graphics graphics = Graphics.FromImage(cards[4]))
			{
				DrawBackground(graphics, TerrainKind.Mountain);
				SizeF nameSize = graphics.MeasureString(name, SmallFont);
				int flagWidth = 0;
				if (IsExpeditionary)
				{
					flagWidth = DrawExpeditionaryFlag(graphics, TerrainKind.Mountain, (int)nameSize.Height);
				}
				Rectangle layoutRectangle = new Rectangle(2, 2, size.Width - flagWidth - 2, (int)nameSize.Height);
				graphics.DrawString(name, SmallFont, BlackBrush, layoutRectangle);
				int top = layoutRectangle.Bottom;
				DrawBars(graphics, size.Width - AssetLoader.ExperienceIcons[ExperienceLevel].Width - 2, top + 1);
				int barsHeight = AssetLoader.ExperienceIcons[ExperienceLevel].Height + AssetLoader.CounterSizeLarge.Height;
				Bitmap marker = GetMarker(false);
				// Centres the marker vertically in the height taken by the experience icon and the
				// bar.
				graphics.DrawImage(marker, 2, top + (barsHeight - marker.Height) / 2);
				DrawUnitGrid(graphics, new Point(2, top + barsHeight + 1), TerrainKind.Mountain);
				DrawCorners(graphics, TerrainKind.Mountain);
			}
		}

		/// <summary>
		/// DisplayMode chooses what the two bar rows show. Supplies and fuel come from the
		/// formation itself, or from the superior for an element, and their background turns red at
		/// 0 or less. In attack mode land units have no range bar and show "N / A".
		/// </summary>
		private void DrawBars(Graphics g, int x, int y)
		{
			switch (DisplayMode)
			{
				case DisplayMode2.Strength:
					DrawBar(g, x, y, AssetLoader.CounterSizeLarge, StrengthBar, Brushes.Orange, Brushes.LightGray);
					g.DrawImage(AssetLoader.ExperienceIcons[ExperienceLevel], x, y + AssetLoader.CounterSizeLarge.Height);
					return;
				case DisplayMode2.StrengthOrganisation:
					DrawBar(g, x, y, AssetLoader.CounterSizeLarge, StrengthBar, Brushes.Orange, Brushes.LightGray);
					DrawBar(g, x, y + AssetLoader.CounterSizeLarge.Height, AssetLoader.CounterSizeLarge, OrganisationBar, Brushes.Green, Brushes.LightGray);
					return;
				case DisplayMode2.SuppliesFuel:
				{
					Unit source = IsUnit ? Superior : this;
					DrawBar(g, x + AssetLoader.SuppliesBarIcon.Width + 1, y, AssetLoader.CounterSizeSmall, source.supplyBar, Brushes.Green, (source.supplies > 0f) ? Brushes.LightGray : Brushes.Red);
					DrawBar(g, x + AssetLoader.SuppliesBarIcon.Width + 1, y + AssetLoader.CounterSizeSmall.Height, AssetLoader.CounterSizeSmall, source.fuelBar, Brushes.Green, (source.fuel > 0f) ? Brushes.LightGray : Brushes.Red);
					g.DrawImage(AssetLoader.SuppliesBarIcon, x - 1, y, 8, 8);
					g.DrawImage(AssetLoader.FuelBarIcon, x - 1, y + AssetLoader.CounterSizeSmall.Height, 8, 8);
					return;
				}
				case DisplayMode2.Attack:
					DrawBar(g, x + AssetLoader.SuppliesBarIcon.Width + 1, y, AssetLoader.CounterSizeSmall, speedBar, Brushes.Orange, Brushes.LightGray);
					if (Domain == RecruitMode.Land)
					{
						g.DrawString("N / A", TinyFont, Brushes.Black, (float)(x + AssetLoader.SuppliesBarIcon.Width), (float)(y + AssetLoader.CounterSizeSmall.Height - 1));
					}
					else
					{
						DrawBar(g, x + AssetLoader.SuppliesBarIcon.Width + 1, y + AssetLoader.CounterSizeSmall.Height, AssetLoader.CounterSizeSmall, rangeBar, Brushes.Green, Brushes.LightGray);
					}
					g.DrawImage(AssetLoader.SpeedBarIcon, x - 1, y, 8, 8);
					g.DrawImage(AssetLoader.RangeBarIcon, x - 1, y + AssetLoader.CounterSizeSmall.Height, 8, 8);
					return;
				default:
					return;
			}
		}

		/// <summary>
		/// The fill width is the precomputed bar value, drawn over the background and then
		/// outlined.
		/// </summary>
		private void DrawBar(Graphics g, int x, int y, Size size, int value, Brush fill, Brush background)
		{
			g.FillRectangle(background, x, y, size.Width, size.Height);
			g.FillRectangle(fill, x, y, value, size.Height);
			g.DrawRectangle(Pens.Black, x, y, size.Width, size.Height);
		}

		/// <summary>
		/// Needs a leader, so it applies to formations. The portrait box is shrunk for
		/// single-element divisions, and the element grid starts right of the portrait below the
		/// traits image.
		/// </summary>
		private void RenderLeaderCard()
		{
			EnsureCard(TerrainKind.MountainAlt);
			Size size = CardSizes[5];
			using (Graphics graphics = Graphics.FromImage(cards[5]))
			{
				DrawBackground(graphics, TerrainKind.MountainAlt);
				SizeF nameSize = graphics.MeasureString(name, SmallFont);
				int flagWidth = 0;
				if (IsExpeditionary)
				{
					flagWidth = DrawExpeditionaryFlag(graphics, TerrainKind.MountainAlt, (int)nameSize.Height);
				}
				Rectangle layoutRectangle = new Rectangle(2, 2, size.Width - flagWidth - 2, (int)nameSize.Height);
				graphics.DrawString(name, SmallFont, BlackBrush, layoutRectangle);

				Rectangle leaderRect = new Rectangle(2, layoutRectangle.Bottom + 2, layoutRectangle.Width, layoutRectangle.Height);
				DrawLeaderName(graphics, leaderRect);
				Bitmap bitmap = GetMirroredMarker(false);
				graphics.DrawImage(bitmap, size.Width - bitmap.Width - 2, leaderRect.Top);
				Rectangle portraitRect = new Rectangle(2, leaderRect.Bottom + 2, PortraitSize.Width, PortraitSize.Height);
				Rectangle destRect = IsSingleDivision() ? new Rectangle(portraitRect.Left + portraitInset.Width, portraitRect.Top + portraitInset.Height, portraitRect.Width - 2 * portraitInset.Width, portraitRect.Height - 2 * portraitInset.Height) : portraitRect;
				PortraitBounds[5] = destRect;
				graphics.DrawImage(leader.GetPortrait(), destRect);
				int y = portraitRect.Top;
				portraitRect = DrawLeaderTraits(graphics, TerrainKind.MountainAlt, portraitRect, (float)y, leader.TraitsImage);
				y += leader.FullTraitsImage.Height + 1;
				DrawUnitGrid(graphics, new Point(portraitRect.Right + 1, y), TerrainKind.MountainAlt);
				int x = size.Width - bitmap.Width - AssetLoader.ExperienceIcons[ExperienceLevel].Width - 4;
				y = portraitRect.Bottom - AssetLoader.ExperienceIcons[ExperienceLevel].Height - AssetLoader.CounterSizeLarge.Height;
				DrawBars(graphics, x, y + 1);
				DrawStatusIcons(graphics, x, y);
				DrawCorners(graphics, TerrainKind.MountainAlt);
			}
		}

		/// <summary>
		/// Draws the traits right of the portrait and the skill number in a white box at the
		/// portrait's bottom right; the portrait rectangle comes back unchanged.
		/// </summary>
		private Rectangle DrawLeaderTraits(Graphics g, TerrainKind format, Rectangle portrait, float y, Bitmap traits)
		{
			g.DrawImage(traits, (float)portrait.Right, y);
			TraitBounds[(int)format] = new Rectangle(portrait.Right, (int)y, traits.Width, traits.Height);
			string skill = leader.Skill.ToString(CultureInfo.InvariantCulture);
			SizeF skillSize = g.MeasureString(skill, SmallFont);
			RectangleF skillRect = new RectangleF((float)portrait.Right - skillSize.Width + 1f, (float)portrait.Bottom - skillSize.Height + 1f, skillSize.Width - 1f, skillSize.Height - 1f);
			g.FillRectangle(WhiteBrush, skillRect);
			g.DrawRectangle(Pens.DarkGray, skillRect.Left, skillRect.Top, skillRect.Width, skillRect.Height);
			g.DrawString(skill, SmallFont, BlackBrush, skillRect);
			return portrait;
		}

		/// <summary>
		/// Shows up to five element lines below the leader block. The carrier name appears only
		/// when the unit is carried and not rebasing to a province, and its width is cut by the
		/// delay and carrier icons.
		/// </summary>
		private void RenderLargeCard()
		{
			int spacing = 4;
			int gap = 2;
			EnsureCard(TerrainKind.Water);
			int width = CardSizes[6].Width;
			using (Graphics graphics = Graphics.FromImage(cards[6]))
			{
				DrawBackground(graphics, TerrainKind.Water);
				SizeF nameSize = graphics.MeasureString(name, SmallFont);
				Size size = CardSizes[6];
				int flagWidth = 0;
				if (IsExpeditionary)
				{
					flagWidth = DrawExpeditionaryFlag(graphics, TerrainKind.Water, (int)nameSize.Height);
				}

				// Formation name
				Rectangle nameRect = new Rectangle(2, 2, width - flagWidth - 2, (int)nameSize.Height);
				graphics.DrawString(name, SmallFont, BlackBrush, nameRect);

				// Leader name
				Rectangle leaderRect = new Rectangle(2, nameRect.Bottom + gap, nameRect.Width, nameRect.Height);
				DrawLeaderName(graphics, leaderRect);

				Bitmap bitmap = GetMirroredMarker(false);
				graphics.DrawImage(bitmap, width - bitmap.Width - 2, leaderRect.Top);

				// Leader portrait
				Rectangle portraitRect = new Rectangle(2, leaderRect.Bottom + gap, PortraitSize.Width, PortraitSize.Height);
				Rectangle destRect = IsSingleDivision() ? new Rectangle(portraitRect.Left + portraitInset.Width, portraitRect.Top + portraitInset.Height, portraitRect.Width - 2 * portraitInset.Width, portraitRect.Height - 2 * portraitInset.Height) : portraitRect;
				PortraitBounds[6] = destRect;
				graphics.DrawImage(leader.GetPortrait(), destRect);

				// Leader skill
				int y = portraitRect.Top + gap;
				DrawLeaderTraits(graphics, TerrainKind.Water, portraitRect, (float)y, leader.TraitsImage);

				int x = portraitRect.Right + 1;
				y = portraitRect.Bottom - AssetLoader.ExperienceIcons[ExperienceLevel].Height - AssetLoader.CounterSizeLarge.Height - SmallFont.Height;
				Province province;
				AssetLoader.MapBuilder.provincesById.TryGetValue(CurrentProvince, out province);
				if (province != null)
				{
					graphics.DrawString(province.Label, SmallFont, BlackBrush, (float)x, (float)y);
				}
				y += SmallFont.Height;
				float carrierWidth = (float)(width - (x + AssetLoader.ExperienceIcons[ExperienceLevel].Width + 4));
				if (AttackDelay > 0f)
				{
					carrierWidth -= (float)AssetLoader.DelayIcon.Width;
				}
				if (Carrier != null && rebaseMode != ReplaceMode.ToProvince)
				{
					carrierWidth -= (float)AssetLoader.LoadAirIcon.Width;
				}
				RectangleF layoutRectangle = new RectangleF((float)x, (float)y, carrierWidth, (float)SmallFont.Height);
				if (Carrier != null && rebaseMode != ReplaceMode.ToProvince)
				{
					graphics.DrawString(Carrier.name, SmallFont, BlackBrush, layoutRectangle);
				}
				x = width - AssetLoader.ExperienceIcons[ExperienceLevel].Width - 2;
				y = portraitRect.Bottom - AssetLoader.ExperienceIcons[ExperienceLevel].Height - AssetLoader.CounterSizeLarge.Height;

				DrawStatusIcons(graphics, x, y);
				DrawBars(graphics, x - 1, y + 1);

				y += AssetLoader.ExperienceIcons[ExperienceLevel].Height + AssetLoader.CounterSizeLarge.Height + spacing;
				graphics.DrawLine(Pens.Black, 2, y, width - 2 - 1, y);
				y += spacing;
				DrawUnitList(graphics, new Point(2, y + 2), size.Width, 5, TerrainKind.Water, false);

				DrawCorners(graphics, TerrainKind.Water);
			}
		}

		/// <summary>
		/// Lays out every row first to learn the total height, then allocates the bitmap at that
		/// height and draws. Below the element list, theatres list their formation counts and other
		/// units list their sub-formations.
		/// </summary>
		private void RenderFullCard()
		{
			int width = CardSizes[7].Width;
			int spacing = 8;
			int gap = 4;
			int y = 2;
			Pair<string, string> pair = GetHierarchyText();
			SizeF theatreSize = TextRenderer.MeasureText(pair.first, SmallFont);
			y += (int)theatreSize.Height;
			SizeF superiorSize = TextRenderer.MeasureText(pair.second, SmallFont);
			y += (int)superiorSize.Height + spacing;
			int flagWidth = IsExpeditionary ? SmallFont.Height : 0;
			Rectangle nameRect = new Rectangle(2, y, width - flagWidth - 2, SmallFont.Height);
			y += SmallFont.Height + 2;
			Rectangle leaderRect = new Rectangle(2, y, nameRect.Width, nameRect.Height);
			y += SmallFont.Height;
			Bitmap bitmap = GetMirroredMarker(false);
			Rectangle portraitRect = new Rectangle(2, y, PortraitSize.Width, PortraitSize.Height);
			Rectangle destRect = IsSingleDivision() ? new Rectangle(portraitRect.Left + portraitInset.Width, portraitRect.Top + portraitInset.Height, portraitRect.Width - 2 * portraitInset.Width, portraitRect.Height - 2 * portraitInset.Height) : portraitRect;
			PortraitBounds[7] = destRect;
			y += PortraitSize.Height + spacing;
			Point dest = new Point(width - bitmap.Width - 2, nameRect.Top);
			int listHeight = GetUnitListHeight(999);
			y += listHeight + spacing;
			string text = "";
			Rectangle textRect = Rectangle.Empty;
			if (formationType == FormationType.theatre)
			{
				text = DescribeTheatre();
			}
			else
			{
				text = DescribeElements();
			}
			if (text.Length > 0)
			{
				SizeF textSize = TextRenderer.MeasureText(text, SmallFont);
				textRect = new Rectangle(2, y, width, (int)textSize.Height);
				y += (int)textSize.Height;
			}
			y += 8;
			EnsureCard(TerrainKind.WaterAlt, new Size(width, y));
			using (Graphics graphics = Graphics.FromImage(cards[7]))
			{
				DrawBackground(graphics, TerrainKind.WaterAlt);
				graphics.DrawString(pair.first, SmallFont, BlackBrush, 2f, 2f);
				graphics.DrawString(pair.second, SmallFont, BlackBrush, 2f, 2f + theatreSize.Height);
				y = (int)(2f + theatreSize.Height + superiorSize.Height + (float)gap);
				graphics.DrawLine(Pens.Black, 2, y, width - 2 - 1, y);
				graphics.DrawString(name, SmallFont, BlackBrush, nameRect);
				if (IsExpeditionary)
				{
					DrawExpeditionaryFlag(graphics, TerrainKind.WaterAlt, SmallFont.Height);
				}
				DrawLeaderName(graphics, leaderRect);
				graphics.DrawImage(bitmap, dest);
				graphics.DrawImage(leader.GetPortrait(), destRect);
				y = portraitRect.Top;
				DrawLeaderTraits(graphics, TerrainKind.WaterAlt, portraitRect, (float)y, leader.LargeTraitsImage);
				int x = portraitRect.Right + 1;

				y = portraitRect.Bottom - AssetLoader.ExperienceIcons[ExperienceLevel].Height - AssetLoader.CounterSizeLarge.Height - SmallFont.Height;

				Province province;
				AssetLoader.MapBuilder.provincesById.TryGetValue(CurrentProvince, out province);
				if (province != null)
				{
					graphics.DrawString(province.Label, SmallFont, BlackBrush, (float)x, (float)y);
				}
				y += SmallFont.Height;
				x = width - (bitmap.Width + AssetLoader.ExperienceIcons[ExperienceLevel].Width + 4);
				DrawBars(graphics, x, y + 1);
				x = DrawStatusIcons(graphics, x, y);
				float right;
				if (Domain == RecruitMode.Land)
				{
					string value = String.Format("{0:0.##}", Readiness);
					SizeF valueSize = graphics.MeasureString(value, SmallFont);
					x -= (int)valueSize.Width + 4;
					graphics.DrawString(value, SmallFont, Brushes.Black, (float)x, (float)y);
					x -= 14;
					graphics.DrawImage(AssetLoader.SoftnessIcon, x, y, 16, 16);
					if (CombinedArmsBonus > 0)
					{
						value = String.Format("{0:0.##}%", CombinedArmsBonus);
						valueSize = graphics.MeasureString(value, SmallFont);
						x -= (int)valueSize.Width;
						graphics.DrawString(value, SmallFont, Brushes.Black, (float)x, (float)y);
						x -= 16;
						graphics.DrawImage(AssetLoader.CombinedArmsIcon, x, y - 2, 20, 20);
					}
					right = (float)x;
				}
				else
				{
					right = (float)width;
				}
				if (Carrier != null && rebaseMode != ReplaceMode.ToProvince)
				{
					float carrierWidth = right - (float)(portraitRect.Right + 1);
					RectangleF layoutRectangle = new RectangleF((float)(portraitRect.Right + 1), (float)y, carrierWidth, (float)SmallFont.Height);
					graphics.DrawString(Carrier.name, SmallFont, BlackBrush, layoutRectangle);
				}
				y = portraitRect.Bottom + gap;
				graphics.DrawLine(Pens.Black, 2, y, width - 2 - 1, y);
				y = portraitRect.Bottom + spacing;
				DrawUnitList(graphics, new Point(2, y), dest.X, 31, TerrainKind.WaterAlt, true);
				y += listHeight + gap;

				if (text.Length > 0)
				{
					graphics.DrawLine(Pens.Black, 2, y, width - 2, y);
					graphics.DrawString(text, SmallFont, BlackBrush, textRect);
				}
				DrawCorners(graphics, TerrainKind.WaterAlt);
			}
		}

		/// <summary>
		/// Draws corner badges. Bottom left shows readiness or combined arms level for land units,
		/// and top right shows a plan, larger when the plan is the unit's own and smaller when
		/// inherited. Top left turns orange when the unit is out of command range, and bottom right
		/// shows when it is marked.
		/// </summary>
		private void DrawCorners(Graphics g, TerrainKind format)
		{
			if (format != TerrainKind.PlainsAlt)
			{
				Size size = cards[(int)format].Size;
				Point[] points;
				if (Domain == RecruitMode.Land)
				{
					points = new Point[]
					{
						new Point(1, size.Height - 8),
						new Point(8, size.Height - 1),
						new Point(1, size.Height - 1)
					};
					// The corner badge shows combined-arms level when ModSelector.UseDocumentsMode is true, and
					// readiness level otherwise.
					if (AssetLoader.ModSelector.UseDocumentsMode && CombinedArmsLevel > 0)
					{
						using (SolidBrush brush = new SolidBrush(CombinedArmsColors[CombinedArmsLevel]))
						{
							g.FillPolygon(brush, points);
						}
						g.DrawLine(Pens.Black, points[0], points[1]);
					}
					else if (!AssetLoader.ModSelector.UseDocumentsMode && ReadinessLevel > 0)
					{
						using (SolidBrush brush = new SolidBrush(StatusColors[ReadinessLevel]))
						{
							g.FillPolygon(brush, points);
						}
						g.DrawLine(Pens.Black, points[0], points[1]);
					}
				}
				if (PlanActive)
				{
					int corner = planActive ? 13 : 7;
					points = new Point[]
					{
						new Point(size.Width - corner, 1),
						new Point(size.Width - 1, corner),
						new Point(size.Width - 1, 1)
					};
					g.FillPolygon(Brushes.Lime, points);
					g.DrawLine(Pens.Black, points[0], points[1]);
				}
				if (!InRange)
				{
					points = new Point[]
					{
						new Point(1, 1),
						new Point(7, 1),
						new Point(1, 7)
					};
					g.FillPolygon(Brushes.Orange, points);
					g.DrawLine(Pens.Black, points[1], points[2]);
				}
			}
			if (marked)
			{
				Size size = cards[(int)format].Size;
				Point[] points = new Point[]
				{
					new Point(size.Width - 13, size.Height - 1),
					new Point(size.Width - 1, size.Height - 13),
					new Point(size.Width - 1, size.Height - 1)
				};
				g.FillPolygon(Brushes.Fuchsia, points);
				g.DrawLine(Pens.Black, points[0], points[1]);
			}
		}

		/// <summary>
		/// Each icon moves x further left; the returned x is the left edge from which the caller
		/// keeps drawing leftwards.
		/// </summary>
		private int DrawStatusIcons(Graphics g, int x, int y)
		{
			if (AttackDelay > 0f)
			{
				x -= AssetLoader.DelayIcon.Width + 4;
				g.DrawImage(AssetLoader.DelayIcon, x + 2, y);
			}
			bool naval = false;
			bool transported = false;
			if (Carrier != null && rebaseMode != ReplaceMode.ToProvince)
			{
				naval = Carrier.Domain == RecruitMode.Naval;
				transported = true;
			}
			else if (Cargo.Count > 0)
			{
				naval = Domain == RecruitMode.Naval;
				transported = true;
			}
			if (transported)
			{
				if (naval)
				{
					x -= AssetLoader.LoadBoatIcon.Width;
					g.DrawImage(AssetLoader.LoadBoatIcon, x, y);
				}
				else
				{
					x -= AssetLoader.LoadAirIcon.Width;
					g.DrawImage(AssetLoader.LoadAirIcon, x, y);
				}
			}
			return x;
		}

		private int GetUnitListHeight(int maxLines)
		{
			return Math.Min(Units.Count, maxLines) * (IconSize.Height + IconGap.Height);
		}

		/// <summary>
		/// When there are more elements than lines, the last line holds a "+ N more" note, so 8
		/// elements with 5 lines draw 4 and "+ 4 more". Carrier elements show their cargo wings'
		/// icons right to left from the bars, skipping groups rebasing to a province. Returns the y
		/// below the list.
		/// </summary>
		private int DrawUnitList(Graphics g, Point origin, int right, int maxLines, TerrainKind format, bool showCargo)
		{
			int y = origin.Y;
			int line = 1;
			Size size = CardSizes[(int)format];
			bool overflow;
			if (Units.Count > maxLines)
			{
				maxLines--;
				overflow = true;
			}
			else
			{
				overflow = false;
			}
			ElementBounds[(int)format] = new Rectangle(origin.X, origin.Y, IconSize.Width + IconGap.Width, Math.Min(Units.Count, maxLines) * (IconSize.Height + IconGap.Height));
			foreach (Unit current in Units)
			{
				int x = origin.X;
				g.DrawImage(current.UnitType.Icon, x, y, IconSize.Width, IconSize.Height);
				int barX = right - AssetLoader.ExperienceIcons[current.ExperienceLevel].Width - 3;
				current.DrawBars(g, barX, y + 1);
				x += IconSize.Width;
				g.DrawString(current.name, SmallFont, BlackBrush, new Rectangle(x, y - 1, barX - x, SmallFont.Height));
				if (showCargo && current.UnitType.IsCarrier)
				{
					int count = 0;
					foreach (Unit cargo in current.Cargo)
					{
						if (cargo.rebaseMode != ReplaceMode.ToProvince)
						{
							foreach (Unit element in cargo.Units)
							{
								g.DrawImage(element.UnitType.Icon, barX - (count + 1) * (IconSize.Width + IconGap.Width), y, IconSize.Width, IconSize.Height);
								count++;
							}
						}
					}
				}
				y += IconSize.Height + IconGap.Height;
				if (line >= maxLines)
				{
					break;
				}
				line++;
			}
			if (overflow)
			{
				g.DrawString("+ " + (Units.Count - maxLines) + " more", SmallFont, BlackBrush, new Rectangle(origin.X, y - 1, size.Width - origin.X, SmallFont.Height));
				y += IconSize.Height + IconGap.Height;
			}
			return y;
		}

		private string DescribeElements()
		{
			string text = "";
			foreach (Unit current in Elements)
			{
				if (text.Length > 0)
				{
					text += "\n";
				}
				text = text + current.GetSymbol() + " " + current.name;
			}
			return text;
		}

		/// <summary>
		/// Any unit other than a theatre takes its theatre's colour, or the default when it has no
		/// theatre, before clearing.
		/// </summary>
		private void DrawBackground(Graphics g, TerrainKind format)
		{
			Size size = cards[(int)format].Size;
			if (Theatre != this)
			{
				if (Theatre != null)
				{
					BackColor = Theatre.BackColor;
				}
				else
				{
					BackColor = DefaultBack;
				}
			}
			g.Clear(BackColor);
			g.DrawRectangle(BlackPen, 0, 0, size.Width - 1, size.Height - 1);
		}

		/// <summary>
		/// Fills cells left to right, then top to bottom. With more elements than capacity the last
		/// cell shows "+N": on the leader card with cargo, capacity 7 drops to 6, so 9 elements
		/// draw 5 icons and "+4".
		/// </summary>
		private void DrawUnitGrid(Graphics g, Point origin, TerrainKind format)
		{
			int columns = GridSizes[(int)format].Width;
			ElementBounds[(int)format] = new Rectangle(origin.X, origin.Y, columns * (IconSize.Width + IconGap.Width), GridSizes[(int)format].Height * (IconSize.Height + IconGap.Height));
			int capacity = gridCapacity[(int)format];
			if (reserveCargoSlot[(int)format] && (Carrier != null || Cargo.Count > 0))
			{
				capacity--;
			}
			bool overflow;
			if (Units.Count > capacity)
			{
				capacity--;
				overflow = true;
			}
			else
			{
				capacity = Units.Count;
				overflow = false;
			}
			int i = 0;
			for (; i < capacity; i++)
			{
				Unit current = Units[i];
				int x = origin.X + i % columns * (IconSize.Width + IconGap.Width);
				int y = origin.Y + i / columns * (IconSize.Height + IconGap.Height);
				g.DrawImage(current.UnitType.Icon, x, y, IconSize.Width, IconSize.Height);
			}
			if (overflow)
			{
				int x = origin.X + i % columns * (IconSize.Width + IconGap.Width);
				int y = origin.Y + i / columns * (IconSize.Height + IconGap.Height);
				g.DrawString("+" + (Units.Count - capacity).ToString(CultureInfo.InvariantCulture), TinyFont, Brushes.Black, (float)x, (float)(y + 1));
			}
		}

		/// <summary>
		/// The first line names the theatre, or reads "Theatre" for a theatre itself, and the
		/// second names the superior. A non-theatre with no superior shows "Independent" on the
		/// first line.
		/// </summary>
		private Pair<string, string> GetHierarchyText()
		{
			Pair<string, string> pair = new Pair<string, string>();
			if (Theatre != null)
			{
				if (Theatre != this)
				{
					pair.first = "Theatre: " + Theatre.GetSymbol() + " " + Theatre.Theatre.name;
				}
				else
				{
					pair.first = "Theatre";
				}
			}
			if (Superior != null)
			{
				pair.second = "Superior: " + Superior.GetSymbol() + " " + Superior.name;
			}
			else if (Theatre != this)
			{
				pair.first = "Independent";
			}
			return pair;
		}

		/// <summary>
		/// Counts sub-formations by displayed type, skipping regiments; each line is the count
		/// padded to three characters, then the singular or plural type name.
		/// </summary>
		private string DescribeTheatre()
		{
			Dictionary<FormationType, int> counts = new Dictionary<FormationType, int>();
			foreach (Unit current in Elements)
			{
				if (current.formationType != FormationType.regiment)
				{
					FormationType key = current.IsSingleDivision() ? current.formationType - 1 : current.formationType;
					int count;
					if (counts.TryGetValue(key, out count))
					{
						counts[key] = count + 1;
					}
					else
					{
						counts.Add(key, 1);
					}
				}
			}
			string text = "";
			foreach (KeyValuePair<FormationType, int> current in counts)
			{
				if (text.Length > 0)
				{
					text += "\n";
				}
				if (current.Value == 1)
				{
					text = text + current.Value.ToString(CultureInfo.InvariantCulture).PadLeft(3, ' ') + " " + AssetLoader.FormationPlainNames[(int)current.Key];
				}
				else
				{
					text = text + current.Value.ToString(CultureInfo.InvariantCulture).PadLeft(3, ' ') + " " + AssetLoader.FormationPluralNames[(int)current.Key];
				}
			}
			return text;
		}

		/// <summary>
		/// The width is icon plus text plus 8 pixels of padding, and the height is the taller of
		/// the two plus 4.
		/// </summary>
		internal Bitmap CreateTraitImage(int index)
		{
			string text = AssetLoader.TraitNames[index];
			Bitmap icon = AssetLoader.TraitIcons[index];
			SizeF textSize = TextRenderer.MeasureText(text, SmallFont);
			int height = (textSize.Height > (float)icon.Height) ? ((int)textSize.Height) : icon.Height;
			Bitmap bitmap = new Bitmap(icon.Width + (int)textSize.Width + 4 + 4, height + 4);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(BackColor);
				graphics.DrawRectangle(BlackPen, 0, 0, bitmap.Width - 1, bitmap.Height - 1);
				graphics.DrawImage(icon, 2, (height - icon.Height) / 2 + 2);
				graphics.DrawString(text, SmallFont, BlackBrush, (float)(icon.Width + 2 + 4), (float)(height - textSize.Height) / 2f + 2f);
			}
			return bitmap;
		}

		/// <summary>
		/// Out-of-range text gives distance minus the superior's command range, shown as at least
		/// 1, so a distance of 230 against 200 gives 30. Combined arms text shows the bonus in
		/// documents mode, and otherwise a phrase chosen by the readiness thresholds 50 and 66.
		/// </summary>
		internal Bitmap CreateTooltip(SortOrder2 kind)
		{
			string text = "";
			int excess;

			switch (kind)
			{
				case SortOrder2.OutOfRange:
					excess = (int)Distance - commandRanges[(int)Superior.formationType];
					if (excess == 0)
					{
						excess = 1;
					}
					text = Superior.name + " is out of range by approx. " + excess + " km.";
					break;
				case SortOrder2.AiControlled:
					text = "Unit is under AI control.";
					break;
				case SortOrder2.Tagged:
					text = "Unit is tagged.";
					break;
				case SortOrder2.CombinedArms:
					if (AssetLoader.ModSelector.UseDocumentsMode)
					{
						text = "Combined arms bonus: " + CombinedArmsBonus + "%";
					}
					else if (Readiness <= 50f)
					{
						text = "Combined arms bonus achieved.";
					}
					else if (Readiness <= 66f)
					{
						text = "Combined arms and soft-on-hard bonuses achieved.";
					}
					else
					{
						text = "Soft-on-hard bonus achieved.";
					}
					break;
			}
			SizeF textSize = TextRenderer.MeasureText(text, SmallFont);
			int height = (int)textSize.Height;
			Bitmap bitmap = new Bitmap((int)textSize.Width + 4 + 4, height + 4);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(BackColor);
				graphics.DrawRectangle(BlackPen, 0, 0, bitmap.Width - 1, bitmap.Height - 1);
				graphics.DrawString(text, SmallFont, BlackBrush, 2f, (float)(height - textSize.Height) / 2f + 2f);
			}
			return bitmap;
		}

		/// <summary>
		/// Redraws the card only when it is marked dirty, then returns the cached bitmap, which
		/// EnsureCard and Dispose later release.
		/// </summary>
		internal Bitmap GetCard(TerrainKind format)
		{
			if (cardDirty[(int)format])
			{
				RenderCard(format);
			}
			return cards[(int)format];
		}

		internal static void SetHighlightColor(Color color)
		{
			WhitePen = new Pen(color, 2f);
		}

		public Bitmap GetImage(TerrainKind format = TerrainKind.MountainAlt)
		{
			// An element's hover preview (Plains) is its detail card; elsewhere it is its icon.
			if (IsUnit && format != TerrainKind.Plains)
			{
				return UnitType.Icon;
			}
			// Formats after MountainAlt in enum order fall back to the leader card.
			if (format > TerrainKind.MountainAlt)
			{
				format = TerrainKind.MountainAlt;
			}
			return GetCard(format);
		}

		internal Bitmap CreateExpeditionaryImage()
		{
			SizeF textSize = TextRenderer.MeasureText(ExpeditionaryOwner, SmallFont);
			int height = (textSize.Height > (float)ExpeditionaryFlag.Height) ? ((int)textSize.Height) : ExpeditionaryFlag.Height;
			Bitmap bitmap = new Bitmap(ExpeditionaryFlag.Width + (int)textSize.Width + 4 + 4, height + 4);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(BackColor);
				graphics.DrawRectangle(BlackPen, 0, 0, bitmap.Width - 1, bitmap.Height - 1);
				graphics.DrawImage(ExpeditionaryFlag, 2, (height - ExpeditionaryFlag.Height) / 2 + 2);
				graphics.DrawString(ExpeditionaryOwner, SmallFont, BlackBrush, (float)(ExpeditionaryFlag.Width + 2 + 4), (float)(height - textSize.Height) / 2f + 2f);
			}
			return bitmap;
		}
		#endregion

		internal enum CardFormat : int
		{
			Standard,
			Compact,
			Wide,
		}

		internal enum ElementKind : int
		{
			Infantry,
			Armour,
			Artillery,
			Air,
			Naval,
		}

		/// <summary>
		/// Chooses what DrawBars shows for every unit, through the static DisplayMode.
		/// </summary>
		internal enum DisplayMode2 : int
		{
			Strength,
			StrengthOrganisation,
			SuppliesFuel,
			Attack,
		}
	}
}
