using Aldetix.Hoi3.Art.Filters2;

namespace App
{
    /// <summary>
    /// Bulk view grouped by formation: each division (air and naval formation) in the group of its
    /// superior.
    /// </summary>
    class SummaryView : ViewState
    {
        internal SummaryView(MapViewContext context, SymbolSheet symbols)
            : base(context, symbols)
        {
        }

        protected override void Execute()
        {
            FillGroups(unit => unit.Superior, "No superior");
        }
    }

    /// <summary>
    /// Bulk view grouped by theatre.
    /// </summary>
    class BreakdownView : ViewState
    {
        internal BreakdownView(MapViewContext context, SymbolSheet symbols)
            : base(context, symbols)
        {
        }

        protected override void Execute()
        {
            FillGroups(unit => unit.OwningTheatre, "No theatre");
        }
    }

    /// <summary>
    /// Bulk view grouped by the first filter of the filter set that matches the unit.
    /// </summary>
    class ComparisonView : ViewState
    {
        internal ComparisonView(MapViewContext context, SymbolSheet symbols)
            : base(context, symbols)
        {
        }

        protected override void Execute()
        {
            FillGroups(unit =>
            {
                Filter filter = FilterManager.getMatchingFilter(unit);
                return filter != null ? filter.Name : null;
            }, "No matching filter");
        }
    }

    /// <summary>
    /// Bulk view grouped by country: the owner's tag, another country's for expeditionary units.
    /// </summary>
    class TimelineView : ViewState
    {
        internal TimelineView(MapViewContext context, SymbolSheet symbols)
            : base(context, symbols)
        {
        }

        protected override void Execute()
        {
            FillGroups(unit => unit.GetOwner(), "No country");
        }
    }
}
