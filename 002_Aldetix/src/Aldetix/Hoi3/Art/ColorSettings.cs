using System.Drawing;

namespace Aldetix.Hoi3.Art
{
    /// <summary>
    /// The colours the windows share: the background of the grids and the colour of the map's
    /// selection box. One instance serves the whole program, like the other settings classes.
    /// </summary>
    public class ColorSettings
    {
        private static ColorSettings _instance = new ColorSettings();

        private readonly Color _backColor = SystemColors.Window;
        private readonly Color _selectionBoxColor = Color.Blue;

        private ColorSettings()
        {
        }

        public static ColorSettings Settings { get { return _instance; } }

        /// <summary>
        /// Background of the filter list's cells and of the division factory's grid.
        /// </summary>
        public Color BackColor { get { return _backColor; } }

        /// <summary>
        /// The box drawn while selecting on a map; blue like the window's own maps.
        /// </summary>
        public Color SelectionBoxColor { get { return _selectionBoxColor; } }
    }
}
