using System;
using System.Collections.Generic;

namespace App.Units {
	/// <summary>
	/// An action the leader list asks of the window, on the leaders given by their ids: Assign
	/// assigns, Remove removes, Promote promotes, Demote demotes, GoToUnit goes to the unit.
	/// </summary>
	public class LeaderActionArgs : EventArgs {
		private readonly LayerKind action;
		private readonly List<string> leaderIds;

		internal LeaderActionArgs(LayerKind action, List<string> leaderIds) {
			this.action = action;
			this.leaderIds = leaderIds;
		}

		internal LayerKind GetAction() {
			return action;
		}

		internal List<string> GetLeaderIds() {
			return leaderIds;
		}
	}
}
