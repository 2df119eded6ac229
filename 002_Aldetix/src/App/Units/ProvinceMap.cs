/*
 * Builds a graph of provinces from a colored province bitmap and answers lookups on it. create,
 * started by LoadAsync, reads a semicolon CSV mapping ids to RGB colors, flips the bitmap
 * vertically, sums each color's pixels into a centre, floods each region from its first pixel to
 * find touching regions, then makes a Province for each region that has pixels and gives it a
 * localised name, reporting steps 1 to 4 to the callback. SaveBinary stores that graph and
 * LoadFile reads it back instead. ApplyProvinceData adds save-game ownership, bases and stocks,
 * and IndexByController builds the label indexes that SelectIndex returns.
 */
namespace App.Units;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using App.Events;
using C;
using FilterEditor;
internal class ProvinceMap
{
    private string map;
    private string provinces;
    private Dictionary<string, string[]> localisation;
    private ProgressCallback mapProcessingCallback;
    /// <summary>
    /// Province by id; null until create or LoadFile has filled it.
    /// </summary>
    internal Dictionary<int, Province> provincesById;
    /// <summary>
    /// The four label indexes are rebuilt by IndexByController and stay null before its first call;
    /// their keys carry the same suffixes as LabelOf.
    /// </summary>
    internal SortedDictionary<string, Province> allByLabel;
    internal SortedDictionary<string, Province> airBaseByLabel;
    internal SortedDictionary<string, Province> navalBaseByLabel;
    internal SortedDictionary<string, Province> baseByLabel;
    public ProvinceMap(string Map, string Provinces, Dictionary<string, string[]> Localisation)
        : this(Map, Provinces, Localisation, null)
    {
    }
    public ProvinceMap(string Map, string Provinces, Dictionary<string, string[]> Localisation, ProgressCallback mapProcessingCallback)
    {
        map = Map;
        provinces = Provinces;
        localisation = Localisation;
        this.mapProcessingCallback = mapProcessingCallback;
    }
    public void LoadAsync()
    {
        // Loading is handed to BackgroundTask; the callback's step 4 is reached only after
        // provincesById holds named provinces.
        BackgroundTask.Run(new BackgroundTask.Work(create));
    }
    public void LoadFile(string netFile)
    {
        // Alternative to LoadAsync that reads a graph written by SaveBinary; supplies, fuel,
        // controller and sea flag are not in that file and keep their defaults.
        parseNetwork(netFile);
    }
    void create()
    {
        AppLog.Logger.Info("Loading map data");
        AppLog.Logger.Debug("Loading " + map);
        // Region table keyed by the ARGB value of each row's color, with the province id stored in
        // MapRegion.Color.
        Dictionary<int, MapRegion> provinceMap = loadProvinceMap(CsvFile.Parse(map, ';', null));
        AppLog.Logger.Debug("Loading " + provinces);
        // Read through File, which takes the game's backslash paths on every platform.
        Bitmap provincesBitmap = (Bitmap)System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(provinces)));
        // The copy keeps the source pixel format, and the scans below step three bytes per pixel,
        // so the image must be 24 bits per pixel.
        Bitmap bmp = new Bitmap(provincesBitmap.Width, provincesBitmap.Height, provincesBitmap.PixelFormat);
        using (Graphics graphics = Graphics.FromImage(bmp))
        {
            // Translating by the height and then scaling Y by -1 mirrors the image vertically:
            // source row y lands at row Height-1-y, so all later coordinates count from the
            // source's bottom row.
            graphics.TranslateTransform(0.0f, provincesBitmap.Height);
            graphics.MultiplyTransform(new System.Drawing.Drawing2D.Matrix(1.0f, 0.0f, 0.0f, -1.0f, 0.0f, 0.0f), System.Drawing.Drawing2D.MatrixOrder.Prepend);
            graphics.DrawImage(provincesBitmap, new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height));
        }
        provincesBitmap.Dispose();
        if (mapProcessingCallback != null) mapProcessingCallback(1);
        // loadMap also runs the adjacency flood, which blackens bmp; nothing reads bmp afterwards,
        // so it is disposed right after.
        loadMap(bmp, provinceMap);
        if (mapProcessingCallback != null) mapProcessingCallback(2);
        bmp.Dispose();
        AppLog.Logger.Debug("Compiling province data");
        provincesById = createStratMap(provinceMap);
        if (mapProcessingCallback != null) mapProcessingCallback(3);
        // Names are set here, before ApplyProvinceData builds labels from them.
        populate();
        if (mapProcessingCallback != null) mapProcessingCallback(4);
    }
    /// <summary>
    /// Looks up the key PROV plus the id, e.g. PROV42 for province 42, and takes the second column;
    /// a missing key, a short row or an empty name leaves the placeholder name.
    /// </summary>
    void populate()
    {
        string[] locParts;
        foreach (Province strat in provincesById.Values)
        {
            bool keyFound = localisation.TryGetValue("PROV" + strat.ProvinceId, out locParts);
            if (keyFound && locParts.Length > 1 && locParts[1] != "")
            {
                strat.Name = locParts[1];
            }
        }
    }
    /// <summary>
    /// Needs two passes: every Province must exist, linked back through MapRegion.Province, before
    /// neighbour lists can refer to them. Regions without pixels get no Province; their adjacency
    /// lists stay empty because the flood only reaches colors found on the image.
    /// </summary>
    private static Dictionary<int, Province> createStratMap(Dictionary<int, MapRegion> provinceMap)
    {
        Dictionary<int, Province> stratMap = new Dictionary<int, Province>();
        foreach (MapRegion province in provinceMap.Values)
        {
            if (province.PixelCount > 0)
            {
                // The key is the province id, which MapRegion keeps in Color.
                stratMap.Add(province.Color, new Province(province));
            }
        }
        foreach (MapRegion province in provinceMap.Values)
        {
            if (province.PixelCount > 0)
            {
                foreach (MapRegion adjacentProvince in province.adjacent)
                {
                    province.Province.neighbours.Add(adjacentProvince.Province);
                }
            }
        }
        return stratMap;
    }
    /// <summary>
    /// Row 0 is skipped as a header and rows with an empty first column are ignored; columns 1 to 3
    /// are red, green and blue. Row 5;10;20;30 becomes key ARGB(255,10,20,30) for province 5. A
    /// repeated color or a non-number throws.
    /// </summary>
    private static Dictionary<int, MapRegion> loadProvinceMap(List<string[]> provinceData)
    {
        Dictionary<int, MapRegion> result = new Dictionary<int, MapRegion>();
        for (int i = 1; i < provinceData.Count; i++)
        {
            string[] data = provinceData[i];
            if (data[0].Length > 0)
            {
                Color rgb = Color.FromArgb(int.Parse(data[1], System.Globalization.CultureInfo.InvariantCulture), int.Parse(data[2], System.Globalization.CultureInfo.InvariantCulture), int.Parse(data[3], System.Globalization.CultureInfo.InvariantCulture));
                result.Add(rgb.ToArgb(), new MapRegion(int.Parse(data[0], System.Globalization.CultureInfo.InvariantCulture)));
            }
        }
        return result;
    }
    private void loadMap(Bitmap bmp, Dictionary<int, MapRegion> provinceMap)
    {
        AppLog.Logger.Debug("Processing map");
        // Scans row by row, adding each pixel's coordinates and count to the region of its color.
        BitmapData provDataRM = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, bmp.PixelFormat);
        int unknTiles = 0;
        unsafe
        {
            byte* pxlStartPnt = (byte*)provDataRM.Scan0;
            byte b, g, r;
            MapRegion bmRef;
            for (int y = 0; y < provDataRM.Height; y++)
            {
                for (int x = 0; x < provDataRM.Width; x++)
                {
                    // 24-bit pixels sit in memory as blue, green, red, so the variable named r
                    // gets blue; passing (b, g, r) to FromArgb puts red, green and blue back in
                    // their places.
                    r = *(pxlStartPnt++);
                    g = *(pxlStartPnt++);
                    b = *(pxlStartPnt++);
                    provinceMap.TryGetValue(Color.FromArgb(b, g, r).ToArgb(), out bmRef);
                    if (bmRef != null)
                    {
                        // The first pixel met in row-major order is kept as the seed for the
                        // adjacency flood.
                        if (bmRef.FirstPixel.X == -1)
                        {
                            bmRef.FirstPixel = new Point(x, y);
                        }
                        bmRef.ColorSum.X += x;
                        bmRef.ColorSum.Y += y;
                        bmRef.PixelCount++;
                    }
                    else
                    {
                        // Pixels whose color has no row in the table are only counted.
                        unknTiles++;
                    }
                }
                // Skips row padding: width 5 gives 15 bytes of pixels, and with stride 16 one byte
                // is skipped.
                pxlStartPnt = pxlStartPnt + (provDataRM.Stride - provDataRM.Width * 3);
            }
        }
        // Logged even when the count is zero.
        AppLog.Logger.Warn("Map contains " + unknTiles + " pixels of undefined color");
        bmp.UnlockBits(provDataRM);
        // Integer division turns the sums into a centroid, e.g. pixels at x 2, 3 and 4 sum to 9,
        // giving x 3; regions with no pixels keep 0,0.
        foreach (MapRegion province in provinceMap.Values)
        {
            if (province.PixelCount != 0)
            {
                province.ColorSum.X = province.ColorSum.X / province.PixelCount;
                province.ColorSum.Y = province.ColorSum.Y / province.PixelCount;
            }
        }
        // Runs after UnlockBits because detectAdjacent locks the bitmap again.
        detectAdjacent(bmp, provinceMap);
    }
    /// <summary>
    /// Floods each region that has pixels from its first pixel. The flood blackens visited pixels,
    /// so a later region's flood stops at an earlier region's now-black area; adjacency stays
    /// complete because each pair found is recorded on both sides. A region drawn in pure black is
    /// never expanded, since its own seed already counts as visited.
    /// </summary>
    private void detectAdjacent(Bitmap bmp, Dictionary<int, MapRegion> provinceMap)
    {
        AppLog.Logger.Debug("Compiling adjancencies");
        // ReadWrite because findAdjacent overwrites pixels in place.
        BitmapData provData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, bmp.PixelFormat);
        foreach (MapRegion province in provinceMap.Values)
        {
            if (province.FirstPixel.X != -1)
            {
                findAdjacent(province.FirstPixel, province, provData, provinceMap);
            }
        }
        bmp.UnlockBits(provData);
    }
    /// <summary>
    /// Offsets of the eight surrounding pixels, diagonals included, paired by index.
    /// </summary>
    int[] xOff = new int[] { -1, 0, 1, -1, 1, -1, 0, 1 };
    int[] yOff = new int[] { -1, -1, -1, 0, 0, 1, 1, 1 };
    /// <summary>
    /// Breadth-first flood over the region's pixels. A black pixel is taken as visited and dropped.
    /// A pixel of another known region records the pair and is not expanded. Any other pixel, of
    /// the region's own color or of one missing from the table, is blackened and its eight
    /// neighbours queued, so floods pass through undefined colors. A pixel can be queued several
    /// times; repeats are black when dequeued.
    /// </summary>
    private unsafe void findAdjacent(Point first, MapRegion province, BitmapData provData, Dictionary<int, MapRegion> provinceMap)
    {
        Queue<Point> queue = new Queue<Point>();
        queue.Enqueue(first);
        while (queue.Count > 0)
        {
            Point p = queue.Dequeue();
            byte r, g, b;
            // Byte address of pixel (X, Y): row start plus three bytes per column, in memory order
            // blue, green, red.
            byte* pxlStartPnt = (byte*)(provData.Scan0 + p.Y * provData.Stride + p.X * 3);
            b = *(pxlStartPnt);
            g = *(pxlStartPnt + 1);
            r = *(pxlStartPnt + 2);
            if (r + g + b > 0)
            {
                MapRegion adj;
                provinceMap.TryGetValue(Color.FromArgb(r, g, b).ToArgb(), out adj);
                if (adj != null && province != adj)
                {
                    // Pairs are always added to both lists together, so checking one list keeps
                    // both free of duplicates.
                    if (!province.adjacent.Contains(adj))
                    {
                        province.adjacent.Add(adj);
                        adj.adjacent.Add(province);
                    }
                }
                else
                {
                    *pxlStartPnt = *(pxlStartPnt + 1) = *(pxlStartPnt + 2) = 0;
                    for (int i = 0; i < 8; i++)
                    {
                        int nextX = p.X + xOff[i];
                        int nextY = p.Y + yOff[i];
                        // X wraps so the left and right edges join: x -1 becomes Width-1 and x
                        // Width becomes 0. Y does not wrap; rows outside the image are dropped.
                        if (nextX < 0)
                        {
                            nextX = provData.Width - 1;
                        }
                        if (nextX >= provData.Width)
                        {
                            nextX = 0;
                        }
                        if (nextY >= 0 && nextY < provData.Height)
                        {
                            queue.Enqueue(new Point(nextX, nextY));
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reads province entries from the save tree by position: the entry of province k sits at the
    /// index of the field named 1 plus k minus 1, e.g. field 1 at index 10 puts province 5 at 14,
    /// so ids must follow on from 1 in that list. Base flags are only ever set here, never cleared.
    /// </summary>
    internal void ApplyProvinceData(ConfigNode air)
    {
        int provShift = air.getFieldIndex("1");
        foreach (KeyValuePair<int, Province> entry in provincesById)
        {
            Province strat = entry.Value;
            ConfigNode ap = air.setElements[provShift + entry.Key - 1];
            if (ap != null)
            {
                // No owner child marks sea; an owner with an empty value keeps the earlier owner.
                // Quotes are stripped, so "ABC" gives ABC.
                ConfigNode owner = ap.GetChild("owner");
                if (owner != null)
                {
                    if (owner.Value.Length > 0)
                    {
                        strat.Owner = owner.Value.Replace("\"", "");
                    }
                }
                else
                {
                    strat.Owner = "sea";
                    strat.IsSea = true;
                }
                // Label has the form [owner]name, e.g. [ABC]Name; it relies on populate having set
                // Name.
                strat.Label = "[" + strat.Owner + "]" + strat.Name;
                ConfigNode controller = ap.GetChild("controller");
                if (controller != null)
                {
                    string tmp = controller.Value;
                    // Drops the first and last character, the quotes; a value shorter than two
                    // characters throws.
                    strat.Controller = tmp.Substring(1, tmp.Length - 2);
                }
                if (ap.GetChild("air_base") != null)
                {
                    strat.HasAirBase = true;
                }
                if (ap.GetChild("naval_base") != null)
                {
                    strat.HasNavalBase = true;
                }
                ConfigNode pool = ap.GetChild("pool");
                if (pool != null)
                {
                    ConfigNode supList = pool.GetChild("supplies");
                    if (supList != null)
                    {
                        // The bar width is the percentage of the small counter width, capped at
                        // full width: supplies 25 with width 40 give 10. Math.Round rounds halves
                        // to even.
                        strat.Supplies = float.Parse(supList.Value, System.Globalization.CultureInfo.InvariantCulture);
                        if (strat.Supplies <= 100)
                        {
                            strat.SupplyBarWidth = (int)Math.Round(strat.Supplies / 100 * AssetLoader.CounterSizeSmall.Width);
                        }
                        else
                        {
                            strat.SupplyBarWidth = AssetLoader.CounterSizeSmall.Width;
                        }
                    }
                    supList = pool.GetChild("fuel");
                    if (supList != null)
                    {
                        strat.Fuel = float.Parse(supList.Value, System.Globalization.CultureInfo.InvariantCulture);
                        if (strat.Fuel <= 100)
                        {
                            strat.FuelBarWidth = (int)Math.Round(strat.Fuel / 100 * AssetLoader.CounterSizeSmall.Width);
                        }
                        else
                        {
                            strat.FuelBarWidth = AssetLoader.CounterSizeSmall.Width;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Indexes only provinces whose controller equals the country's tag. Keys are the label with "
    /// [A]" and " [N]" suffixes, as in LabelOf. allByLabel skips repeated keys, while a repeated
    /// key in the other indexes throws and the catch leaves that province out of the indexes not
    /// yet reached.
    /// </summary>
    internal void IndexByController(Country selectedUnit)
    {
        allByLabel = new SortedDictionary<string, Province>();
        airBaseByLabel = new SortedDictionary<string, Province>();
        navalBaseByLabel = new SortedDictionary<string, Province>();
        baseByLabel = new SortedDictionary<string, Province>();
        string key;
        foreach (Province strat in provincesById.Values)
        {
            if (strat.Controller.Equals(selectedUnit.CountryTag))
            {
                try
                {
                    key = strat.Label;
                    if (strat.HasAirBase)
                    {
                        key += " [A]";
                    }
                    if (strat.HasNavalBase)
                    {
                        key += " [N]";
                    }
                    if (!allByLabel.ContainsKey(key))
                        allByLabel.Add(key, strat);
                    if (strat.HasAirBase)
                    {
                        airBaseByLabel.Add(key, strat);
                    }
                    if (strat.HasNavalBase)
                    {
                        navalBaseByLabel.Add(key, strat);
                    }
                    if (strat.HasAirBase || strat.HasNavalBase)
                    {
                        baseByLabel.Add(key, strat);
                    }
                }
                catch (ArgumentException)
                {
                    continue;
                }
            }
        }
    }
    /// <summary>
    /// One record per province: id, then name, owner and label as length-prefixed strings, air and
    /// naval flags, position X and Y, neighbour count, then neighbour ids. parseNetwork reads this
    /// exact order.
    /// </summary>
    internal void SaveBinary(string tmpFile)
    {
        using (System.IO.FileStream fStream = new System.IO.FileStream(tmpFile, System.IO.FileMode.Create, System.IO.FileAccess.Write))
        {
            using (System.IO.BinaryWriter bWriter = new System.IO.BinaryWriter(fStream))
            {
                foreach (Province strat in provincesById.Values)
                {
                    bWriter.Write(strat.ProvinceId);
                    bWriter.Write(strat.Name);
                    bWriter.Write(strat.Owner);
                    bWriter.Write(strat.Label);
                    bWriter.Write(strat.HasAirBase);
                    bWriter.Write(strat.HasNavalBase);
                    bWriter.Write(strat.Position.X);
                    bWriter.Write(strat.Position.Y);
                    bWriter.Write(strat.neighbours.Count);
                    foreach (Province adj in strat.neighbours)
                    {
                        bWriter.Write(adj.ProvinceId);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Replaces provincesById with the file's records, read until the stream ends. Neighbours are
    /// resolved in a second pass because a record may name a province stored after it; an id with
    /// no record throws KeyNotFoundException, and a repeated id throws ArgumentException.
    /// </summary>
    private void parseNetwork(string tmpFile)
    {
        provincesById = new Dictionary<int, Province>();
        using (System.IO.FileStream fStream = new System.IO.FileStream(tmpFile, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
            using (System.IO.BinaryReader bReader = new System.IO.BinaryReader(fStream))
            {
                while (bReader.BaseStream.Position < bReader.BaseStream.Length)
                {
                    Province strat = new Province();
                    strat.ProvinceId = bReader.ReadInt32();
                    strat.Name = bReader.ReadString();
                    strat.Owner = bReader.ReadString();
                    strat.Label = bReader.ReadString();
                    strat.HasAirBase = bReader.ReadBoolean();
                    strat.HasNavalBase = bReader.ReadBoolean();
                    strat.Position.X = bReader.ReadInt32();
                    strat.Position.Y = bReader.ReadInt32();
                    int adjNo = bReader.ReadInt32();
                    for (int i = 0; i < adjNo; i++)
                    {
                        strat.neighbourIds.Add(bReader.ReadInt32());
                    }
                    provincesById.Add(strat.ProvinceId, strat);
                }
            }
        }
        foreach (Province strat in provincesById.Values)
        {
            foreach (int adjId in strat.neighbourIds)
            {
                strat.neighbours.Add(provincesById[adjId]);
            }
        }
    }
    /// <summary>
    /// Start and end ids must exist in provincesById. The filter settings are static on
    /// ProvinceSearchNode, so they are set before calculate and stay in place for every later
    /// search; an empty refuel string turns the name filter off. The route is the target province
    /// of each node, in the order getNodes returns them.
    /// </summary>
    internal List<Province> FindRoute(int startProv, int endProv, RecruitMode movType, string refuel)
    {
        RouteFinder pathFinderProcess = new RouteFinder();
        Province currStrat = provincesById[startProv];
        Province nextStrat = provincesById[endProv];
        ProvinceSearchNode end = new ProvinceSearchNode(null, null, 0, nextStrat);
        ProvinceSearchNode start = new ProvinceSearchNode(null, end, 0, currStrat);
        start.SetLinkedNode(end);
        ProvinceSearchNode.KindFilter = movType;
        ProvinceSearchNode.UseNameFilter = refuel.Length > 0;
        ProvinceSearchNode.NameFilter = refuel;
        pathFinderProcess.calculate(start, end);
        List<Province> result = new List<Province>();
        foreach (ProvinceSearchNode step in pathFinderProcess.getNodes())
        {
            result.Add(step.TargetProvince);
        }
        return result;
    }
    /// <summary>
    /// Both flags pick the any-base index, one flag picks its own index, and none picks all
    /// controlled provinces; all four are null until IndexByController runs.
    /// </summary>
    internal SortedDictionary<string, Province> SelectIndex(bool air, bool naval)
    {
        if (air && naval)
        {
            return baseByLabel;
        }
        if (air)
        {
            return airBaseByLabel;
        }
        if (naval)
        {
            return navalBaseByLabel;
        }
        return allByLabel;
    }
    /// <summary>
    /// Builds the same key that IndexByController uses, so the result finds p in those indexes.
    /// </summary>
    internal object LabelOf(Province p)
    {
        string key = p.Label;
        if (p.HasAirBase)
        {
            key += " [A]";
        }
        if (p.HasNavalBase)
        {
            key += " [N]";
        }
        return key;
    }
}
