using App.Units;

namespace App
{
	/// <summary>
	/// What happened while elements were transferred one by one (MainForm.TransferElement): the
	/// flags only ever become true, so they add up over every element moved with one context.
	/// </summary>
	internal class TransferContext
	{
		/// <summary>The superior of the element moved last.</summary>
		internal Unit source;
		/// <summary>The unit the element moved last went into; a new unit when none was given.</summary>
		internal Unit target;
		/// <summary>The leader of the first element's superior, taken before any transfer.</summary>
		internal Leader sourceParentLeader;
		/// <summary>False as soon as one element could not be moved.</summary>
		internal bool successful = true;
		internal bool targetCreated;
		/// <summary>The source was dissolved because no element was left in it.</summary>
		internal bool sourceDone;
		/// <summary>The source is left with one element, so it shows at the level below.</summary>
		internal bool sourceUpgraded;
		internal bool sourceAutoRankChangeSuccessful;
		internal bool targetAutoRankChangeSuccessful;
	}
}
