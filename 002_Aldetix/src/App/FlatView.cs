namespace App
{
    /// <summary>
    /// The OOB view without the tree: every formation as a card, in rows as wide as the main map
    /// (the root ViewState.Initialize builds).
    /// </summary>
    class FlatView : ViewState
    {
        internal FlatView(MapViewContext context, SymbolSheet symbols)
            : base(context, symbols)
        {
        }

        protected override void Execute()
        {
            root.AddChildren(Formations(context.AllElements));
        }
    }
}
