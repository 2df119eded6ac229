using System;

namespace App.Units {
	/// <summary>
	/// An exception thrown when required leader data is missing from the game data
	/// </summary>
	public class LeaderTreeException : InvalidOperationException {
		/// <summary>
		/// Because this derives from InvalidOperationException, handlers for that type also catch
		/// it.
		/// </summary>
		public LeaderTreeException() { }
		public LeaderTreeException(String message) : base(message) { }
		public LeaderTreeException(String message, Exception inner) : base(message, inner) { }
	}
}
