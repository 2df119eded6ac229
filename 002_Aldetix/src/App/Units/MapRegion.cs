/*
 * Per-color tally from the province bitmap: pixel count, coordinate sums averaged into a centre,
 * first pixel and touching regions.
 */
namespace App.Units;
using System.Collections.Generic;
using System.Drawing;
internal class MapRegion
{
    internal int Color;
    internal Point ColorSum;
    internal Point FirstPixel;
    internal int PixelCount;
    internal Province Province;
    internal List<MapRegion> adjacent = new List<MapRegion>();
    public MapRegion(int prov_id)
    {
        this.Color = prov_id;
        // An X of -1 marks that no pixel of this color has been met yet.
        this.FirstPixel.X = -1;
    }
}
