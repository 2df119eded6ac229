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
        Windowed = 0,
        Fullscreen = 1,
        Borderless = 2,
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
