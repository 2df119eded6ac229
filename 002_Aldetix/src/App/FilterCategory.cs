namespace App
{
    /// <summary>
    /// The layout category of the main window's map (toolbar buttons OOB, Bulk and Geo; key M steps
    /// through them in this order).
    /// </summary>
    internal enum FilterCategory
    {
        /// <summary>OOB: the org chart (HierarchyView), with the tab maps of each level.</summary>
        Standard = 0,
        /// <summary>Bulk: the divisions in framed groups (SummaryView .. TimelineView).</summary>
        Detail = 1,
        /// <summary>Geo: the units in frames at their provinces (ProvinceOverlay).</summary>
        Overlay = 2,
    }

    /// <summary>
    /// The variant (sub mode) of a layout category; the values up to Timeline index the window's
    /// mode names in this order.
    /// </summary>
    internal enum FilterMode
    {
        None = 0,
        /// <summary>OOB as a tree.</summary>
        Hierarchy = 1,
        /// <summary>Geo variant 0 (LayoutBase).</summary>
        Grid = 2,
        /// <summary>Geo variant 0B (RadialLayout).</summary>
        Radial = 3,
        /// <summary>Geo variant 4 (ChainLayout).</summary>
        Chain = 4,
        /// <summary>Bulk grouped by formation.</summary>
        Summary = 5,
        /// <summary>Bulk grouped by theatre.</summary>
        Breakdown = 6,
        /// <summary>Bulk grouped by filter.</summary>
        Comparison = 7,
        /// <summary>Bulk grouped by country.</summary>
        Timeline = 8,
        /// <summary>
        /// Not a variant: switching to a category with it keeps the variant the category last
        /// showed.
        /// </summary>
        Cycle = 9,
    }

    /// <summary>What the mouse is over on a map, for the hover preview.</summary>
    internal enum HoverTarget
    {
        Unit,
        /// <summary>A regiment's slot on a formation's card.</summary>
        Slot,
        /// <summary>An area of a formation's card (SortOrder2).</summary>
        Area,
        /// <summary>The expeditionary mark of a formation's card.</summary>
        Expedition,
    }
}
