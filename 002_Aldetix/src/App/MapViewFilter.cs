namespace App
{
	/// <summary>
	/// What a click on the map does (MainForm.SetPickMode): select units, or pick the target of
	/// the action that started the pick mode.
	/// </summary>
	internal enum MapViewFilter
	{
		/// <summary>No pick mode: a click selects.</summary>
		SELECTED = 0,
		/// <summary>Pick the carrier the selected air groups rebase to.</summary>
		RebaseToCarrier,
		/// <summary>Pick the HQ the selected units are attached to.</summary>
		Attach,
		/// <summary>Pick the place where the undeployed units are deployed.</summary>
		Place,
		/// <summary>Pick the base the selected air groups and fleets rebase to.</summary>
		Rebase,
	}
}
