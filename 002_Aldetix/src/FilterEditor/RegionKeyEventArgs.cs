/*
 * Event payload pairing a rectangle with the keys involved; both are set once in the constructor
 * and only read afterwards through Bounds() and Keys().
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FilterEditor
{
    public class RegionKeyEventArgs : EventArgs
    {
        private Rectangle bounds;
        private Keys keys;
        public RegionKeyEventArgs(Rectangle bounds, Keys keys)
        {
            this.bounds = bounds;
            this.keys = keys;
        }
        public Rectangle Bounds()
        {
            return bounds;
        }
        public Keys Keys()
        {
            return keys;
        }
    }
}
