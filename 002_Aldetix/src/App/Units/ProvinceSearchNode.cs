using System.Collections;
using System;

namespace App.Units {
	/// <summary>
	/// A search node that represents a move to a target province
	/// </summary>
	class ProvinceSearchNode : WeightedNode {
		// The province this node moves to
		internal Province TargetProvince;

		public ProvinceSearchNode(WeightedNode parent, WeightedNode linked, double weight, Province target) : base(parent, linked, weight) {
			TargetProvince = target;
		}

		// Kind of provinces the search may move through
		internal static RecruitMode KindFilter = RecruitMode.Air;

		// Whether to restrict targets to provinces with a given controller
		internal static bool UseNameFilter = false;

		// Controller that target provinces should have, in case the UseNameFilter flag is set to true
		internal static string NameFilter = "";

		/// <summary>
		/// The other node must be a ProvinceSearchNode or null, since the cast is unchecked. Nodes
		/// count as compatible when their provinces share a ProvinceId.
		/// </summary>
		public override bool IsCompatible(WeightedNode other) {
			return other != null && TargetProvince.ProvinceId == ((ProvinceSearchNode)other).TargetProvince.ProvinceId;
		}
		public override void Recalculate() 
		{
			// The value is the straight-line distance to the linked node's province. For example,
			// positions (0,0) and (3,4) give 5. It is 0 when either province is missing.
			Province x = ((GetLinkedNode() != null) ? ((ProvinceSearchNode)GetLinkedNode()).TargetProvince : null);
			if (TargetProvince != null && x != null)
			{
				double dx = TargetProvince.Position.X - x.Position.X;
				double dy = TargetProvince.Position.Y - x.Position.Y;
				SetSubtreeValue(System.Math.Sqrt(dx * dx + dy * dy));
			}
			else
			{
				SetSubtreeValue(0);
			}
		}

		/// <summary>
		/// The method finds all neighbouring provinces that can be moved to from this node and adds them to the output list
		/// </summary>
		/// <param name="children">A node list to append to</param>
		public override void CollectChildren(ArrayList children) {
			// The list is cleared first, so it only ever holds the moves from this node.
			children.Clear();
			foreach(Province possb in TargetProvince.neighbours) {
				// Air admits every neighbour, Land admits only land provinces, and Naval
				// admits sea provinces or provinces with a naval base.
				bool is_air_mode = (KindFilter == RecruitMode.Air);
				bool is_normal_allowed = KindFilter == RecruitMode.Land && !possb.IsSea;
				bool is_naval_mode = KindFilter == RecruitMode.Naval && (possb.IsSea || possb.HasNavalBase);
				// The controller comparison is an exact, case-sensitive string match.
				bool is_only_same_location = (!UseNameFilter || possb.Controller.Equals(NameFilter));
				// Add this province only if it passes the controller filter and the kind filter
				if (is_only_same_location && (is_air_mode || is_normal_allowed || is_naval_mode)) {
					ProvinceSearchNode new_move = new ProvinceSearchNode(this, GetLinkedNode(), GetWeight(), possb);
					// Skip the province of the parent node
					if (!new_move.IsCompatible(GetParent())) {
						children.Add(new_move);
					}
				}
			}
		}
	}
}
