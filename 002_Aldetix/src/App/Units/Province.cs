/*
 * Data for one province: id, name, owner and controller tags, base and sea flags, supply and fuel
 * amounts with their bar widths, map position and neighbours. The MapRegion constructor copies the
 * region's centre and id and links the region back to the new province.
 */
namespace App.Units;
using System.Collections.Generic;
using System.Drawing;
internal class Province
{
    internal int ProvinceId;
    internal string Name = "?e1";
    internal string Owner = "?e2";
    internal string Label = "[?e1]?e2";
    internal string Controller = "";
    internal bool IsSea;
    internal bool HasAirBase;
    internal bool HasNavalBase;
    internal List<Province> neighbours = new List<Province>();
    internal float Supplies;
    internal float Fuel;
    internal int SupplyBarWidth;
    internal int FuelBarWidth;
    internal Point Position;
    internal List<int> neighbourIds = new List<int>();
    internal Province()
    {
    }
    internal Province(MapRegion prov)
    {
        Position = prov.ColorSum;
        ProvinceId = prov.Color;
        prov.Province = this;
    }
}
