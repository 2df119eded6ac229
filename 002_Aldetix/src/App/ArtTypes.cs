using System;
using System.Collections.Generic;
using App.Units;
using FilterEditor;

namespace App
{
    /// <summary>
    /// Indicates an I/O error.
    /// </summary>
    [Serializable]
    public class DataIOException : System.IO.IOException
    {
        /// <summary>Creates a new instance of the <see cref="DataIOException"/> class.</summary>
        public DataIOException() : base() { }
        /// <summary>Creates a new instance of the <see cref="DataIOException"/> class.</summary>
        /// <param name="message">The error message.</param>
        public DataIOException(string message) : base(message) { }
        /// <summary>Creates a new instance of the <see cref="DataIOException"/> class.</summary>
        /// <param name="message">The error message.</param>
        /// <param name="inner">The original exception.</param>
        public DataIOException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// Indicates that a directory was not found.
    /// </summary>
    [Serializable]
    public class DataDirectoryNotFoundException : System.IO.DirectoryNotFoundException
    {
        /// <summary>Creates a new instance of the <see cref="DataDirectoryNotFoundException"/> class.</summary>
        public DataDirectoryNotFoundException() : base() { }
        /// <summary>Creates a new instance of the <see cref="DataDirectoryNotFoundException"/> class.</summary>
        /// <param name="message">The error message.</param>
        public DataDirectoryNotFoundException(string message) : base(message) { }
        /// <summary>Creates a new instance of the <see cref="DataDirectoryNotFoundException"/> class.</summary>
        /// <param name="message">The error message.</param>
        /// <param name="inner">The original exception.</param>
        public DataDirectoryNotFoundException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// Indicates that a file was not found.
    /// </summary>
    [Serializable]
    public class DataFileNotFoundException : System.IO.FileNotFoundException
    {
        /// <summary>Creates a new instance of the <see cref="DataFileNotFoundException"/> class.</summary>
        public DataFileNotFoundException() : base() { }
        /// <summary>Creates a new instance of the <see cref="DataFileNotFoundException"/> class.</summary>
        /// <param name="message">The error message.</param>
        public DataFileNotFoundException(string message) : base(message) { }
        /// <summary>Creates a new instance of the <see cref="DataFileNotFoundException"/> class.</summary>
        /// <param name="message">The error message.</param>
        /// <param name="inner">The original exception.</param>
        public DataFileNotFoundException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// Holds an outcome, a label and an untyped tag object together; nothing here sets or reads
    /// them.
    /// </summary>
    class TaggedReference
    {
        internal InternalState Outcome;
        internal string Label;
        internal object Tag;
    }

    /// <summary>
    /// A named, captioned entry with a level; all three values are fixed only by the constructor
    /// and the fields stay writable.
    /// </summary>
    class MapLabel
    {
        /// <summary>
        /// Arguments are stored exactly as passed, with no null or range check on the name, caption
        /// or level.
        /// </summary>
        internal MapLabel(string name, int level, string caption)
        {
            Name = name;
            Level = level;
            Caption = caption;
        }

        internal string Name;
        internal string Caption;
        internal int Level;
    }

    /// <summary>
    /// A titled group of map labels; the list starts empty rather than null, so callers can add
    /// without a check.
    /// </summary>
    class LabelGroup
    {
        public List<MapLabel> Labels = new List<MapLabel>();
        public string Title;
    }

    /// <summary>
    /// Stores information about the main view layout.
    /// </summary>
    class SymbolSheet
    {
        /// <summary>
        /// Each symbol set has a primary and an alternate view, except fuel symbols, which have
        /// only one.
        /// </summary>
        internal MapView ArmySymbols;
        internal MapView ArmySymbolsAlt;
        internal MapView NavySymbols;
        internal MapView NavySymbolsAlt;
        internal MapView AirSymbols;
        internal MapView AirSymbolsAlt;
        internal MapView ArmyFlags;
        internal MapView ArmyFlagsAlt;
        internal MapView SupplySymbols;
        internal MapView SupplySymbolsAlt;
        internal MapView FuelSymbols;
    }

    /// <summary>
    /// Stores information about the GUI.
    /// </summary>
    class MapViewContext
    {
        /// <summary>
        /// All, visible and selected units are kept as separate lists, so a unit may appear in more
        /// than one of them.
        /// </summary>
        internal List<Unit> AllElements;
        internal List<Unit> VisibleElements;
        internal List<Unit> SelectedElements;
        internal System.Windows.Forms.TabControl LayoutTabs;
        internal LayoutBase MapPanel;
        /// <summary>
        /// Three terrain filters are kept; the geo overlay uses only the primary one for its root
        /// container.
        /// </summary>
        internal TerrainKind PrimaryFilter;
        internal TerrainKind SecondaryFilter;
        internal TerrainKind TertiaryFilter;
        /// <summary>
        /// Key:
        /// 0: Micro-zoom
        /// 1: Mini-zoom
        /// 2: Small-zoom
        /// 3: Normal-zoom
        /// 4: Large-zoom
        /// </summary>
        internal System.Drawing.Size[] ZoomSizes;
        /// <summary>
        /// Tab page of the order-of-battle layout, kept next to the layout tabs control.
        /// </summary>
        internal System.Windows.Forms.TabPage OobTab;
    }
}
