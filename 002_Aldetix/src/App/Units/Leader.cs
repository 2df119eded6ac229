using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

using FilterEditor;

namespace App.Units {
	/// <summary>
	/// An object that represents a leader
	/// </summary>
	public class Leader : IDisposable {
		// The lowest valid rank
		private const int MinRank = 1;
		// The highest valid rank
		private const int MaxRank = 4;

		// The leader data substructure
		private ConfigNode leaderData;
		// The leader assignment data substructure
		private ConfigNode assignmentData;

		// The leader portrait image
		private Bitmap portrait;
		// The name of the leader
		internal string Name;

		// Key built from the trait identifiers of the leader
		internal string TraitKey;
		// The country of origin of the leader
		internal string Country;
		// The skill of the leader
		internal int Skill;
		// The maximal skill of the leader
		internal int MaxSkill;
		// The rank of the leader
		internal int Rank;
		// The experience of the leader
		internal float Experience;

		// The domain of the leader (land, air or naval)
		internal RecruitMode Domain;
		// Actual unit leader is assigned to
		internal Unit AssignedUnit;

		// True if this is a place holder, false if it is a real leader
		internal bool IsPlaceholder;
		// True if the leader has assignment data
		internal bool IsActive;
		// True if this is a foreign expeditionary unit leader, false otherwise
		internal bool IsExpeditionary;
		// True if the leader is a transplanted leader
		internal bool IsTransplanted;

		// Image with all trait icons
		internal Bitmap FullTraitsImage;
		// Trait image clipped to the normal width
		internal Bitmap TraitsImage;
		// Trait image clipped to the large width
		internal Bitmap LargeTraitsImage;
		// Identifier of the leader
		private string identifier;

		// All trait identifiers used by loaded leaders
		internal static HashSet<int> AllTraitIds;
		// True once the resources have been released
		private bool disposed;
		// Trait identifiers of the leader
		internal List<int> Traits = new List<int>();
		// Font for the trait overflow counter
		private readonly Font traitFont = new Font("Arial", 7f);
		// Brush for the trait overflow counter
		private readonly Brush traitBrush = Brushes.Black;

		// Leader constructor
		private Leader(ConfigNode leaderNode, ConfigNode assignmentNode, bool isNative, bool isExpeditionary) {
			leaderData = leaderNode;
			assignmentData = assignmentNode;
			IsExpeditionary = isExpeditionary;
			// A transplanted leader is neither native nor expeditionary, and CanChangeField
			// refuses rank and HQ level changes for it.
			IsTransplanted = !isNative && !isExpeditionary;
			// A placeholder has no identifier and no traits, and its Name stays unset until
			// SetPlaceholderImage runs.
			if (leaderNode == null) {
				// Without leader data this is a placeholder leader
				IsPlaceholder = true;
			} else {
				identifier = leaderNode.Code;
				// Quote characters are stripped from the stored name.
				Name = leaderNode.GetChild("name").Value.Replace("\"", "");
				Country = leaderNode.GetChild("country").Value;
				Skill = int.Parse(leaderNode.GetChild("skill").Value, CultureInfo.InvariantCulture);
				MaxSkill = int.Parse(leaderNode.GetChild("max_skill").Value, CultureInfo.InvariantCulture);
				String type = leaderNode.GetChild("type").Value;
				// Any type other than "land" or "air" becomes Naval.
				if (type == "land") {
					Domain = RecruitMode.Land;
				} else if (type == "air") {
					Domain = RecruitMode.Air;
				} else {
					Domain = RecruitMode.Naval;
				}
				// Setup trait identifiers
				foreach (ConfigNode property in leaderNode.setElements) {
					if (property.Code.Equals("add_trait")) {
						int id;
						// Unknown trait names are logged and skipped, so Traits can be shorter
						// than the list of add_trait entries. AllTraitIds must already exist,
						// which LoadRootLeaders ensures.
						if (AssetLoader.TraitIndexByName.TryGetValue(property.Value, out id)) {
							Traits.Add(id);
							AllTraitIds.Add(id);
						} else {
							C.AppLog.Logger.Warn("Undefined trait " + property.Value + " for leader " + Name + " (id=" + identifier + ")");
						}
					}
				}
				// If there is assignment data, override relative data
				if (assignmentNode != null) {
					IsActive = true;
					ConfigNode rank = assignmentNode.GetChild("rank");
					if (rank != null) {
						Rank = int.Parse(rank.Value, CultureInfo.InvariantCulture);
					}
					ConfigNode skill = assignmentNode.GetChild("skill");
					if (skill != null) {
						Skill = int.Parse(skill.Value, CultureInfo.InvariantCulture);
					}
					ConfigNode exp = assignmentNode.GetChild("experience");
					if (exp != null) {
						Experience = float.Parse(exp.Value, CultureInfo.InvariantCulture);
					}
				}
			}
			// Both the images and the key are built from Traits, so these calls must come after
			// the trait loop.
			CreateTraitImages();
			TraitKey = BuildTraitKey();
		}
		// The empty image
		private static Bitmap emptyImage = new Bitmap(1, 20);

		/// <summary>
		/// Identifier of the leader
		/// </summary>
		/// <returns>The identifier of the leader</returns>
		[System.Runtime.CompilerServices.SpecialName]
		internal String GetIdentifier() {
			return identifier;
		}

		/// <summary>
		/// Static generator for creating placeholder leader objects
		/// </summary>
		/// <param name="command">Domain of the placeholder</param>
		/// <param name="isExpeditionary">True if placeholder is an expeditionary leader, false otherwise</param>
		/// <returns></returns>
		internal static Leader CreatePlaceholder(RecruitMode command, bool isExpeditionary) {
			// Passing isNative as the opposite of isExpeditionary means a placeholder is never
			// transplanted.
			Leader placeholder = new Leader(null, null, !isExpeditionary, isExpeditionary);
			// Domain is set after construction because a placeholder has no data to read it from.
			placeholder.Domain = command;
			placeholder.SetPlaceholderImage();
			return placeholder;
		}

		/// <summary>
		/// Static generator for creating leader objects
		/// </summary>
		/// <param name="path">Path of the leader data</param>
		/// <param name="leaderId">Identifier of the leader</param>
		/// <param name="isExpedi">True if the leader is expeditionary leader, false otherwise</param>
		internal static Leader LoadLeader(string path, string leaderId, bool isExpedi) {
			string dataString = path;
			// Both lookups may rewrite path. If it no longer equals the original, the leader is
			// treated as non-native, which makes it transplanted unless it is expeditionary.
			ConfigNode leader = ConfigParser.FindLeader(ref path, leaderId, true);
			if (leader == null) {
				// No leader data means no Leader object, and the assignment lookup is skipped.
				return null;
			}
			ConfigNode leaderForce = ConfigParser.FindAssignment(ref path, leaderId, true);
			
			Leader bk = new Leader(leader, leaderForce, path.Equals(dataString), isExpedi);
			return bk;
		}

		/// <summary>
		/// Generate leaders for the specified path
		/// </summary>
		/// <param name="path">The path of the leader</param>
		/// <returns></returns>
		internal static List<Leader> LoadRootLeaders(String path) {
			ConfigNode leader = null;
			// TryGetValue leaves the node null when the path is absent, and that case is turned
			// into a LeaderTreeException.
			ConfigParser.LeadersByCountry.TryGetValue(path, out leader);
			if (leader == null) {
				throw new LeaderTreeException("Root leader node for " + path + " is missing");
			}

			List<Leader> result = new List<Leader>();
			// The shared trait set is recreated on every call. It holds only the traits of leaders
			// built since the last call, and it must exist before any Leader constructor runs.
			AllTraitIds = new HashSet<int>();
			foreach (ConfigNode childLeader in leader.setElements) {
				ConfigNode force = ConfigParser.FindAssignment(ref path, childLeader.Code, false);
				// Root leaders are always native and never expeditionary.
				result.Add(new Leader(childLeader, force, true, false));
			}
			return result;
		}

		/// <summary>
		/// Generate trait data string
		/// </summary>
		private string BuildTraitKey() {
			// The key starts and ends with ";", so every id is delimited. Traits 3 and 12 give
			// ";3;12;", and no traits give ";".
			string traitString = ";";
			foreach (int traitId in Traits) {
				traitString += traitId + ";";
			}
			return traitString;
		}

		/// <summary>
		/// Sets the placeholder image and name
		/// </summary>
		private void SetPlaceholderImage() {
			portrait = AssetLoader.EmptyPositionIcon;
			Name = "Unknown";
		}

		/// <summary>
		/// Gets the portrait image of the leader
		/// </summary>
		/// <returns>The portrait image of the leader</returns>
		[System.Runtime.CompilerServices.SpecialName]
		public Bitmap GetPortrait() {
			if (portrait == null) {
				// The portrait is loaded once and cached. Placeholders already have a portrait
				// set, so leaderData, which is null for them, is never read here.
				String url = AssetLoader.Files.ResolveFile(System.IO.Path.Combine(AssetLoader.Folders.PortraitsPath, leaderData.setElements[6].Value + ".tga"));
				if (System.IO.File.Exists(url)) {
					portrait = AssetLoader.LoadBitmap(url);
				} else {
					// A missing file caches the empty position icon, so the file is not looked up
					// again.
					portrait = AssetLoader.EmptyPositionIcon;
				}
			}
			return portrait;
		}

		/// <summary>
		/// Caches various trait images of leader for later use
		/// </summary>
		private void CreateTraitImages() {
			if (Traits.Count > 0) {
				// Icons are 20 px wide and drawn every 18 px, overlapping by 2. For example, 3
				// traits give 3*20 - 2*2 = 56 px.
				int statitcturewidth = Traits.Count * 20 - 2 * (Traits.Count - 1);
				FullTraitsImage = new Bitmap(statitcturewidth, 20);
				using (System.Drawing.Graphics gfx = Graphics.FromImage(FullTraitsImage)) {
					for (int i = 0; i < Traits.Count; i++) {
						gfx.DrawImage(AssetLoader.TraitIcons[Traits[i]], i * 18, 0, 20, 20);
					}
				}
				// Up to 5 traits (92 px) are used unclipped. From 6 traits on, the strip is
				// clipped to 71 px and followed by "+N" with N = count - 4, so 7 traits show "+3".
				if (Traits.Count < 6) {
					// Here the normal image is the same Bitmap instance as the full image.
					TraitsImage = FullTraitsImage;
				} else {
					int statiturewidth = 91;
					TraitsImage = new Bitmap(statiturewidth, 20);
					using (System.Drawing.Graphics gfx = Graphics.FromImage(TraitsImage)) {
						gfx.DrawImageUnscaledAndClipped(FullTraitsImage, new Rectangle(0, 0, statiturewidth - 20, 20));
						gfx.DrawString("+" + (Traits.Count - 4).ToString(CultureInfo.InvariantCulture), traitFont, traitBrush, statiturewidth - 20 + 1, 3);
					}
				}

				// Up to 10 traits (182 px) are used unclipped. From 11 traits on, the strip is
				// clipped to 161 px with "+N", N = count - 9, so 12 traits show "+3".
				if (Traits.Count < 11) {
					LargeTraitsImage = FullTraitsImage;
				} else {
					int statiturewidth = 181;
					LargeTraitsImage = new Bitmap(statiturewidth, 20);
					using (System.Drawing.Graphics gfx = Graphics.FromImage(LargeTraitsImage)) {
						gfx.DrawImageUnscaledAndClipped(FullTraitsImage, new Rectangle(0, 0, statiturewidth - 20, 20));
						gfx.DrawString("+" + (Traits.Count - 9).ToString(CultureInfo.InvariantCulture), traitFont, traitBrush, statiturewidth - 20 + 1, 3);
					}
				}
			} else {
				// The shared static empty image is used here, which is why ReleaseResources skips
				// disposing it.
				FullTraitsImage = TraitsImage = LargeTraitsImage = emptyImage;
			}
		}

		/// <summary>
		/// Attempt to assign the leader to the specified unit
		/// </summary>
		/// <param name="unit">The unit to assign the leader to</param>
		/// <param name="adjustLandRank">Whether a land leader's rank may be changed to fit the unit</param>
		/// <param name="adjustOtherRank">Whether another leader's rank may be changed to fit the unit</param>
		/// <returns>True if the leader was assigned, false otherwise</returns>
		internal bool TryAssignUnit(Unit unit, bool adjustLandRank, bool adjustOtherRank) 
		{
			// All of these must hold: the current assignment is removable or absent, unit.AssignedLeader
			// allows an assignment change, and the domains match. A land leader also needs an
			// equal rank, unless its rank may be changed and adjustLandRank is set.
			bool x = AssignedUnit == null || CanChangeField(LeaderAspect.Assignment).Outcome == InternalState.Initial;
			bool x1 = unit.AssignedLeader.CanChangeField(LeaderAspect.Assignment).Outcome == InternalState.Initial;
			bool x2 = Domain == unit.Domain;
			int x3 = unit.GetRequiredRank();
			bool x4 = Domain != RecruitMode.Land || Rank == x3;
			bool x5 = CanChangeField(LeaderAspect.Rank).Outcome != InternalState.Initial ? false : adjustLandRank;
			// Assigning a leader to the unit it already has returns false.
			if (AssignedUnit != unit && x && x1 && x2 && (x4 || x5))
			{
				if (AssignedUnit != null)
				{
					AssignedUnit.ResetLeader();
				}
				// A leader whose domain flag is not set keeps its rank even when it differs from
				// the unit's.
				if (Rank != x3 && (Domain == RecruitMode.Land && adjustLandRank || Domain != RecruitMode.Land && adjustOtherRank))
				{
					// AssignedUnit still refers to the previous unit at this point, so
					// ChangeRank's rank check runs against that unit, not the new one.
					ChangeRank(x3);
				}
				unit.AssignedLeader = this;
				AssignedUnit = unit;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Attempt to change leader rank to specified value, and replace the leader of the assigned land unit with a placeholder if the rank no longer fits
		/// </summary>
		/// <param name="newRank">The specified rank to attempt setting</param>
		/// <returns>Structure containing the description of changeability of the rank</returns>
		internal TaggedReference ChangeRank(int newRank) {
			// Outcome Initial is the only success value. Loaded means the rank is unchanged and
			// Loading means the rank is outside 1..4. Any refusal from CanChangeField is returned
			// as it is.
			TaggedReference canChange = CanChangeField(LeaderAspect.Rank);
			if (canChange.Outcome == InternalState.Initial) {
				if (newRank == Rank) {
					canChange.Label = "Cannot change rank - leader holds this rank already ";
					canChange.Outcome = InternalState.Loaded;
				} else if (newRank < MinRank || newRank > MaxRank) {
					canChange.Label = "Cannot change rank - invalid rank";
					canChange.Outcome = InternalState.Loading;
				} else {
					Rank = newRank;
					// Reaching this line requires an active leader or a placeholder, so every
					// non-placeholder here has assignment data. A block without a rank gets one,
					// after its id.
					if (!IsPlaceholder) {
						ConfigNode rankNode = assignmentData.GetChild("rank");
						if (rankNode == null) {
							rankNode = new ConfigNode("rank");
							rankNode.Parent = assignmentData;
							assignmentData.setElements.Insert(assignmentData.getFieldIndex("id") + 1, rankNode);
						}
						rankNode.Value = Rank.ToString(CultureInfo.InvariantCulture);
					}
					if (AssignedUnit != null) {
						int lef = AssignedUnit.GetRequiredRank();
						// A land unit whose rank no longer matches gets a placeholder of this
						// leader's domain, and this leader becomes unassigned.
						if (AssignedUnit.Domain == RecruitMode.Land && Rank != lef) {
							AssignedUnit.AssignedLeader = Leader.CreatePlaceholder(Domain, false);
							AssignedUnit = null;
							canChange.Outcome = InternalState.Initial;
						}
					}
				}
			}
			return canChange;
		}

		/// <summary>
		/// Returns description whether the specified aspect of the leader can be changed
		/// </summary>
		/// <returns>Structure holding information on why the aspect cannot be changed</returns>
		internal TaggedReference CanChangeField(LeaderAspect aspect) {
			// The result defaults to refusal. Only the explicit success branches set Initial, and
			// an aspect not listed returns refusal with no label.
			TaggedReference canChange = new TaggedReference();
			canChange.Outcome = InternalState.Loading;
			switch (aspect) {
			case LeaderAspect.Assignment:
				if (IsExpeditionary) {
					canChange.Label = "Cannot remove - " + Name + " is assigned to an expeditionary unit";
				} else {
					canChange.Outcome = InternalState.Initial;
				}
				break;
			case LeaderAspect.Rank:
				// The checks run in this order, so an inactive leader reports inactivity even if
				// it is also expeditionary. Placeholders pass the inactivity test.
				if (!IsActive && !IsPlaceholder) {
					canChange.Label = "Cannot change rank - " + Name + " is inactive leader";
				} else if (IsExpeditionary) {
					canChange.Label = "Cannot change rank - " + Name + " is foreign expeditionary leader";
				} else if (IsTransplanted) {
					canChange.Label = "Cannot change rank - " + Name + " is transplanted leader";
				} else {
					canChange.Outcome = InternalState.Initial;
				}
				break;
			case LeaderAspect.HqLevel:
				if (!IsActive && !IsPlaceholder) {
					canChange.Label = "Cannot change HQ level - " + Name + " is inactive leader";
				} else if (IsExpeditionary) {
					canChange.Label = "Cannot change HQ level - is foreign expeditionary unit";
				} else if (IsTransplanted) {
					canChange.Label = "Cannot change HQ level - " + Name + " is transplanted leader";
				} else {
					canChange.Outcome = InternalState.Initial;
				}
				break;
			}
			return canChange;
		}

		internal List<Leader> AsList() {
			List<Leader> ls = new List<Leader>();
			ls.Add(this);
			return ls;
		}
		/// <summary>
		/// Leaders without a unit are skipped.
		/// </summary>
		internal static List<Unit> CollectUnits(List<Leader> leaders) {
			List<Unit> ls = new List<Unit>();
			foreach (Leader x in leaders)
			{
				if (x.AssignedUnit != null)
				{
					ls.Add(x.AssignedUnit);
				}
			}
			return ls;
		}

		/// <summary>
		/// Attempt to recalculate the effective rank based on currently assigned unit, and set it if different
		/// </summary>
		/// <returns>True if real rank has changed, false otherwise</returns>
		internal bool SyncRankToUnit() {
			// For a land unit, the new rank equals the unit's rank, so ChangeRank keeps the
			// assignment.
			if (AssignedUnit != null && CanChangeField(LeaderAspect.Rank).Outcome == InternalState.Initial) {
				int lef = AssignedUnit.GetRequiredRank();
				if (lef != Rank) {
					ChangeRank(lef);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Dispose of image resources owned by this leader
		/// </summary>
		public void Dispose() {
			ReleaseResources(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of image resources owned by this leader
		/// </summary>
		protected virtual void ReleaseResources(bool disposing) {
			// The disposed flag makes repeated calls do nothing. The static empty image is never
			// disposed, and the system brush is left alone.
			if (!disposed) {
				if (disposing) {
					AssignedUnit = null;
				}
				if (FullTraitsImage != emptyImage) {
					FullTraitsImage.Dispose();
				}
				if (TraitsImage != emptyImage) {
					TraitsImage.Dispose();
				}
				if (LargeTraitsImage != emptyImage) {
					LargeTraitsImage.Dispose();
				}
				traitFont.Dispose();
			}
			disposed = true;
		}
		/// <summary>
		/// An enum for distinguishing the aspects of a leader that may be changed
		/// </summary>
		public enum LeaderAspect {
			/// <summary>
			/// The numeric values are fixed explicitly.
			/// </summary>
			Assignment = 0,
			Rank = 1,
			HqLevel = 2
		}
	}
}
