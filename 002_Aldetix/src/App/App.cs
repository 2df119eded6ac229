namespace App
{
    #region SelectionState / DisplayMode / InternalState
    /// <summary>
    /// Values run from 0 to 10, and every state except Cancelled is followed by an Alt variant.
    /// </summary>
    public enum SelectionState
    {
        Idle = 0,
        IdleAlt = 1,
        Hover = 2,
        HoverAlt = 3,
        Pressed = 4,
        PressedAlt = 5,
        Dragging = 6,
        DraggingAlt = 7,
        Released = 8,
        ReleasedAlt = 9,
        Cancelled = 10,
    }

    public enum DisplayMode
    {
        UnitNames = 0,
        ElementNames = 1,
        LeaderNames = 2,
    }

    /// <summary>
    /// Starts at Initial with value 0, which is also the default of an unset field.
    /// </summary>
    internal enum InternalState
    {
        Initial = 0,
        Loading = 1,
        Loaded = 2,
    }
    #endregion
}

namespace App
{
    /// <summary>
    /// What a refresh of the main window redoes (handleRefresh); the flags combine. Some add
    /// others there: View adds Layout, PrimaryMap, InfoPanel and LeaderPanel.
    /// </summary>
    internal static class RefreshFlags
    {
        internal const long Tree = 1L << 0;
        internal const long Unsaved = 1L << 1;
        internal const long Search = 1L << 2;
        internal const long Areas = 1L << 3;
        internal const long Highlights = 1L << 4;
        internal const long ModeRefresh = 1L << 5;
        internal const long View = 1L << 6;
        internal const long Selection = 1L << 7;
        internal const long Buttons = 1L << 8;
        internal const long Maps = 1L << 9;
        internal const long TabTitles = 1L << 10;
        internal const long Layout = 1L << 11;
        internal const long PrimaryMap = 1L << 12;
        internal const long MiniMaps = 1L << 13;
        internal const long CenterDetailMap = 1L << 14;
        internal const long CenterPrimaryMap = 1L << 15;
        internal const long InfoPanel = 1L << 16;
        internal const long LeaderPanel = 1L << 17;
        internal const long Status = 1L << 18;
        internal const long Overview = 1L << 19;
    }

    /// <summary>How the next refresh treats the selection: added to, replaced or cleared.</summary>
    internal enum RefreshMode
    {
        Replace = 0,
        Append = 1,
        Clear = 2,
    }

    /// <summary>Whether adjustView scrolls a unit into view always or only when it is hidden.</summary>
    internal enum OrderKind
    {
        Center = 0,
        IfHidden = 1,
    }
}
