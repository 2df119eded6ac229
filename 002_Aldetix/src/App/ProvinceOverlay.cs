using System.Collections.Generic;
using App.Units;
using C;
using FilterEditor;

namespace App
{
    // GEO mode logic
    class ProvinceOverlay : ViewState
    {
        /// <summary>
        /// One shared dashed pen for every sea province outline; it is never disposed, so it lives
        /// for the whole process.
        /// </summary>
        private static readonly System.Drawing.Pen seaOutlinePen;

        static ProvinceOverlay()
        {
            // Blue, two pixels wide, dashed, so sea provinces stand apart from land borders drawn
            // in the owner's colour.
            seaOutlinePen = new System.Drawing.Pen(System.Drawing.Color.Blue, 2F);
            seaOutlinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
        }

        internal ProvinceOverlay(MapViewContext context, SymbolSheet symbols)
            : base(context, symbols)
        {
            // Frames are built at construction from all elements, so provinces without units get
            // no frame here.
            InitProvinceFrames();
            LayOut();
        }

        // key: province id
        private Dictionary<int, UnitContainer> provinceFrames = new Dictionary<int, UnitContainer>();
        /// <summary>
        /// Groups every element into a frame keyed by its province id, creating each frame the
        /// first time its id appears.
        /// </summary>
        private void InitProvinceFrames()
        {
            UnitContainer frame;

            foreach (Unit unit in context.AllElements)
            {
                // The lookup runs once per unit, so two units in one province share a single frame
                // and a single Add call.
                if (!provinceFrames.TryGetValue(unit.CurrentProvince, out frame))
                {
                    // The new frame is registered in the dictionary inside this call, so the next
                    // unit with the same id finds it.
                    frame = GeoAddProvinceFrame(unit.CurrentProvince);
                }
                frame.AddUnit(unit);
            }
        }

        // create the frame of one province
        private UnitContainer GeoAddProvinceFrame(int provinceId)
        {
            // The rectangle is built with left/top/right/bottom values of 5, 23, 5, 7 and handed
            // to the grid layout.
            UnitContainer frame = new UnitContainer(new GridLayout(System.Drawing.Rectangle.FromLTRB(5, 23, 5, 7)), 0);

            Province province;
            // An unknown province id still yields a frame, drawn in fuchsia and logged, so its
            // units are not lost from view.
            if (AssetLoader.MapBuilder.provincesById.TryGetValue(provinceId, out province))
            {
                frame.SetOffsetX(province.Position.X);
                frame.SetOffsetY(province.Position.Y);
                // The province position feeds level and morale above; the label shows the
                // province's own label text.
                frame.SetLabel(true, province.Label, null, null);
                frame.SetPayload(province);

                // Icons are applied only after the payload is set, since the icon method reads the
                // province from the payload.
                ProvinceOverlay.ApplyProvinceIcons(frame);

                if (province.IsSea)
                {
                    frame.SetBorder(true, seaOutlinePen);
                }
                else
                {
                    System.Drawing.Color ownerColor;
                    // If the owner has no colour entry, TryGetValue leaves the default Color, so
                    // the border pen gets that empty colour.
                    AssetLoader.CountryColors.TryGetValue(province.Owner, out ownerColor);
                    frame.SetBorder(true, new System.Drawing.Pen(ownerColor, 2F));
                }
            }
            else
            {
                // Fuchsia label and border mark a frame whose province id is missing from the map
                // data.
                frame.SetLabel(true, "[?e3]", System.Drawing.Brushes.Fuchsia, null);
                frame.SetBorder(true, System.Drawing.Pens.Fuchsia);

                AppLog.Logger.Warn("Province " + provinceId + " not found");
            }

            root.AttachContainer(frame, true, false);

            // Dictionary.Add throws on a duplicate id, so this must only run after the lookup has
            // failed for that id.
            provinceFrames.Add(provinceId, frame);
            this.containers.Add(frame);

            return frame;
        }

        // adds the base or supply/fuel icons of the frame's province
        internal static void ApplyProvinceIcons(UnitContainer frame)
        {
            // Frames whose payload is not a province are left untouched; their icons are not
            // cleared.
            Province province = frame.Payload() as Province;
            if (province != null)
            {
                // Icons are cleared first so repeated calls, such as after a display mode change,
                // do not stack icons.
                frame.ClearIcons();

                // Outside supplies/fuel mode only base icons are shown; in that mode each of fuel
                // and supplies adds exactly one icon.
                if (Unit.DisplayMode != Unit.DisplayMode2.SuppliesFuel)
                {
                    if (province.HasAirBase)
                    {
                        frame.AddIcon(AssetLoader.AirBaseIcon);
                    }

                    if (province.HasNavalBase)
                    {
                        frame.AddIcon(AssetLoader.NavalBaseIcon);
                    }
                }
                else
                {
                    // Three bands per resource: at or above the threshold, above zero but below
                    // it, and zero or negative. With a threshold of 40, a fuel value of 40 is in
                    // the top band and 0.5 is in the middle band.
                    if (province.Fuel >= Aldetix.Hoi3.Art.AppSettings.Settings.ProvinceSupplyLevelThreshold)
                    {
                        frame.AddIcon(AssetLoader.FuelHighIcon);
                    }
                    else if (province.Fuel > 0F)
                    {
                        frame.AddIcon(AssetLoader.FuelLowIcon);
                    }
                    else
                    {
                        frame.AddIcon(AssetLoader.NoFuelIcon);
                    }

                    if (province.Supplies >= Aldetix.Hoi3.Art.AppSettings.Settings.ProvinceSupplyLevelThreshold)
                    {
                        frame.AddIcon(AssetLoader.SuppliesHighIcon);
                    }
                    else if (province.Supplies > 0F)
                    {
                        frame.AddIcon(AssetLoader.SuppliesLowIcon);
                    }
                    else
                    {
                        frame.AddIcon(AssetLoader.NoSuppliesIcon);
                    }
                }
            }
        }

        /// <summary>
        /// The root container gets morale and level of 20 and the primary filter before it is
        /// attached to the army symbol view.
        /// </summary>
        protected override void Initialize()
        {
            this.root = new UnitContainer(context.MapPanel ?? new LayoutBase(), 0);
            this.root.SetOffsetY(20);
            this.root.SetOffsetX(20);
            this.root.SetTerrain(context.PrimaryFilter);
            symbols.ArmySymbols.SetRoot(root);
        }

        /// <summary>
        /// The frames are emptied after the base refresh; the frames themselves and the dictionary
        /// stay in place.
        /// </summary>
        internal override void Refresh()
        {
            base.Refresh();

            foreach (UnitContainer frame in provinceFrames.Values)
            {
                frame.ClearChildren();
            }
        }
    }
}
