using System.Collections.Generic;

namespace App
{
	public partial class Unit
	{
		/// <summary>
		/// Readies the units before a view shows them: their cards are drawn again, so they show
		/// the current display mode (what the cards show) and the unit's current state.
		/// </summary>
		internal static void PrepareAll(List<Unit> units)
		{
			foreach (Unit current in units)
			{
				current.Invalidate(false);
			}
		}
	}
}
