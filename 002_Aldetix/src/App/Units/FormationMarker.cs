/*
 * Places and draws one unit's marker in a hierarchy chart. The marker stores an offset from its
 * parent record, so AbsoluteX and AbsoluteY add up the offsets along the parent chain. Its size
 * comes from the unit's card bitmap for the current terrain kind. Draw paints the card and frame
 * and records DrawBounds; when the container's layout algorithm reports auto size, it also draws
 * the count label, the link to the superior and the bracket over the child markers. The hit tests
 * turn a chart point into a marker-relative offset and match it against per-terrain bounds held by
 * the unit. Each unit keeps one marker per container level in its Slots array: the slot
 * constructor writes that entry, Release clears it, and SetParent must run first because it
 * supplies the container.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using App;
using FilterEditor;
using Aldetix.Hoi3.Art.Core;

namespace App.Units
{
    internal class FormationMarker : IUnitRecord, IUnitOrders
    {
        /// <summary>
        /// The unit this marker draws. Release sets it to null, and every later member that reads
        /// it then throws a NullReferenceException.
        /// </summary>
        internal Unit Formation;
        /// <summary>
        /// Record that the offsets are relative to. When it is null, this marker is the root and
        /// AbsoluteX and AbsoluteY return the raw offsets.
        /// </summary>
        private IUnitRecord parent = null;
        /// <summary>
        /// Set through SetView and read by IsInView to get the viewport.
        /// </summary>
        private MapView mapView;
        /// <summary>
        /// The parent cast to UnitContainer by SetParent. It is null when the parent is another
        /// kind of record. Its level picks which Slots entry belongs to this marker, and its
        /// algorithm decides sizing and whether connectors are drawn.
        /// </summary>
        private UnitContainer container;
        private int offsetX = 0;
        private int offsetY = 0;
        /// <summary>
        /// Backing store for SubtreeHeight, written through SetSubtreeHeight. DrawChildBracket
        /// reads it on child markers to size the bar.
        /// </summary>
        private int phase = 0;
        /// <summary>
        /// Backing store for SubtreeWidth. DrawParentLink uses it as the widest the superior's name
        /// label may be.
        /// </summary>
        private int turn = 0;
        /// <summary>
        /// Selects the card bitmap, and is the index into the unit's per-terrain bounds arrays used
        /// by the hit tests.
        /// </summary>
        private TerrainKind terrain;
        /// <summary>
        /// The area last painted by DrawIcon, in area-relative coordinates. It covers the 4-pixel
        /// frame margin plus one extra pixel.
        /// </summary>
        internal Rectangle DrawBounds;
        private object payload;
        /// <summary>
        /// Backing store for Flags and SetFlags.
        /// </summary>
        private long timestamp;
        private bool disposed;
        /// <summary>
        /// Starts true; only SetActive changes it.
        /// </summary>
        private bool active = true;

        /// <summary>
        /// Does not register the marker in the unit's Slots. GetMarkers, Commander and Subordinates
        /// on other markers therefore will not find it.
        /// </summary>
        public FormationMarker(Unit formation)
        {
            this.Formation = formation;
        }

        /// <summary>
        /// Stores this marker as the unit's entry for the given slot. Any marker already in that
        /// slot is overwritten without being released.
        /// </summary>
        public FormationMarker(Unit formation, int slot)
        {
            this.Formation = formation;
            formation.Slots[slot] = this;
        }

        internal TerrainKind GetTerrain()
        {
            return this.terrain;
        }

        public void Draw(Graphics graphics, Rectangle area)
        {
            // Converts chart coordinates to coordinates relative to the painted area. Example: a
            // marker at absolute (300, 120) with the area starting at (250, 100) is drawn at (50,
            // 20).
            int left = this.AbsoluteX() - area.Left;
            int top = this.AbsoluteY() - area.Top;

            // The bitmap depends on the terrain kind, and Width() and Height() read their width
            // and height from the same bitmap, so changing the terrain also changes the marker's
            // size.
            Bitmap bitmap = Formation.GetCard(this.terrain);
            DrawIcon(graphics, bitmap, left, top);
            // Labels and connectors appear only when the container's algorithm reports auto size.
            // Otherwise only the card and frame are drawn.
            if (IsVisible())
            {
                bool showCountLabel = Formation.IsHq() && Formation.Elements.Count > 0;
                // A unit with no superior gets no link, and neither does one whose superior is a
                // theatre.
                bool showParentLink = ((Formation.Superior != null) && (!Formation.Superior.Formation.Equals(FormationType.theatre)));
                // The bracket is drawn only for army groups, and only while the army group HQ
                // column is on the left.
                bool showChildBracket = (Formation.Formation == FormationType.armygroup && Unit.ArmyGroupHqsLeft);

                if (showCountLabel)
                {
                    DrawCountLabel(graphics, left, top, ref area);
                }

                if (showParentLink)
                {
                    DrawParentLink(graphics, left, top);
                }

                if (showChildBracket)
                {
                    DrawChildBracket(graphics, left, top, ref area);
                }
            }
        }

        /// <summary>
        /// Paints the card, then adds frames when the container shows them. DrawBounds is recorded
        /// with a margin of 4 whether or not a frame is drawn, so hit areas stay the same size in
        /// both modes.
        /// </summary>
        private void DrawIcon(Graphics graphics, Bitmap icon, int left, int top)
        {
            graphics.DrawImage(icon, left, top);
            int margin;
            if (container.ShowsFrames())
            {
                // Inner frame pen: the commander-indexed pen from RedBluePens when details are
                // shown, otherwise white. Commander must therefore be a valid index into
                // RedBluePens.
                Pen p = (Formation.ShowDetails) ? Unit.RedBluePens[(int)Formation.Commander] : Unit.WhitePen;
                margin = 1;
                // Inner frame starting one pixel outside the card. A 32x32 card at (50, 20) gives
                // the rectangle (49, 19, 34, 34).
                graphics.DrawRectangle(p, left - margin, top - margin, (icon.Width + margin) + 1, (icon.Height + margin) + 1);
                margin = 4;

                // With badges, four corner brackets replace the full outer rectangle. Their colour
                // depends on ShowNames.
                if (Formation.ShowBadges)
                {
                    p = (Formation.ShowNames) ? Unit.GreenPen : Unit.MagentaPen;
                    int x = left - margin;
                    int y = top - margin;
                    int right = (x + icon.Width) + (margin * 2);
                    int bottom = (y + icon.Height) + (margin * 2);
                    // Each corner arm is a quarter of the outer box. A 32x32 card gives a 40x40
                    // box (margin 4 on each side) and 10-pixel arms.
                    int cornerWidth = (right - x) / 4;
                    int cornerHeight = (bottom - y) / 4;
                    // The four polylines draw the top-left, bottom-right, top-right and
                    // bottom-left corners in that order. Each is an L shape whose vertex is the
                    // box corner.
                    graphics.DrawLines(p, new Point[] { new Point(x + cornerWidth, y), 
                                                  new Point(x, y), 
                                                  new Point(x, y + cornerHeight) });
                    graphics.DrawLines(p, new Point[] { new Point(right - cornerWidth, bottom), 
                                                  new Point(right, bottom), 
                                                  new Point(right, bottom - cornerHeight) });
                    graphics.DrawLines(p, new Point[] { new Point(right - cornerWidth, y), 
                                                  new Point(right, y), 
                                                  new Point(right, y + cornerHeight) });
                    graphics.DrawLines(p, new Point[] { new Point(x + cornerWidth, bottom), 
                                                  new Point(x, bottom), 
                                                  new Point(x, bottom - cornerHeight) });
                }
                else
                {
                    graphics.DrawRectangle(Unit.WhitePen, left - margin, top - margin, icon.Width + (margin * 2), icon.Height + (margin * 2));
                }
            }
            else
            {
                margin = 4;
            }
            // DrawBounds starts one pixel beyond the 4-pixel margin and its size adds 3. A 32x32
            // card at (50, 20) gives (45, 15, 43, 43).
            this.DrawBounds = new Rectangle((left - margin) - 1, (top - margin) - 1, (icon.Width + (margin * 2)) + 3, (icon.Height + (margin * 2)) + 3);
        }

        /// <summary>
        /// Draws a vertical bar beside this marker spanning its child markers, and a connector from
        /// this icon to the bar. It does nothing when no element has a marker at this level.
        /// </summary>
        private void DrawChildBracket(Graphics graphics, int left, int top, ref Rectangle area)
        {
            if (Formation.Elements.Count > 0)
            {
                // Uses this container's level, so only markers drawn in the same chart are
                // bracketed.
                List<FormationMarker> markers = GetMarkers(Formation.Elements, container.level);
                // GetMarkers skips elements with no marker at this level (units left out by
                // pinning), so the list can be shorter than the element count, or empty.
                if (markers.Count == 0)
                {
                    return;
                }
                // The algorithm's default size is subtracted from the last child's subtree height
                // when the bar's end is worked out.
                Size size = container.algorithm.GetDefaultSize();
                FormationMarker first = markers[0];
                FormationMarker last = markers[markers.Count - 1];
                // The bar starts 10 pixels above the first child. The height adds 10 back, so the
                // bar reaches the bottom of the last child's subtree height minus the algorithm's
                // size height.
                int y = ((first.AbsoluteY() - area.Top) - 10);
                int height;
                // The branch depends on the element count, not the marker count. With one element
                // the markers list has at most one entry, so first and last are the same marker.
                if (Formation.Elements.Count > 1)
                {
                    // Example: first child at 100 gives y = 90. The last child at 200 with subtree
                    // height 80, and a default height of 30, gives 110 + 80 - 30 = 160, then 170.
                    // The bar spans 90 to 260.
                    height = (((last.AbsoluteY() - area.Top) - y) + last.SubtreeHeight()) - size.Height;
                    height += 10;
                }
                else
                {
                    height = (((first.AbsoluteY() - area.Top) - y) + first.SubtreeHeight()) - size.Height;
                    height += 10;
                }
                // The bar sits 6 pixels right of the icon and moves a further 4 pixels per unit of
                // DisplayFlags % 10. A DisplayFlags value of 23 adds 12 pixels.
                int x = ((left + this.Width()) + 6) + (4 * (Formation.DisplayFlags % 10));
                // The brush is created for each call and disposed by the using block. The black
                // outline is drawn over the filled bar.
                using (SolidBrush brush = new SolidBrush(Formation.BackColor))
                {
                    graphics.FillRectangle(brush, x, y, 4, height);
                }
                graphics.DrawRectangle(Pens.Black, x, y, 4, height);
                int centerY = top + (this.Height() / 2);
                // If the bar ends above the icon's middle, the connector runs to the bar's centre
                // line (x + 2, half of its 4-pixel width), and a vertical segment extends the bar
                // down to meet it. Otherwise one horizontal line to the bar's left edge reaches
                // it.
                if ((y + height) < centerY)
                {
                    graphics.DrawLine(Pens.Black, (left + this.Width()), top + (this.Height() / 2), x + 2, centerY);
                    graphics.DrawLine(Pens.Black, x + 2, y + height, x + 2, centerY);
                }
                else
                {
                    graphics.DrawLine(Pens.Black, (left + this.Width()), top + (this.Height() / 2), x, centerY);
                }
            }
        }

        /// <summary>
        /// With army group HQs on the left and an armygroup superior, draws a left-pointing arrow and the
        /// superior's name, clipped to SubtreeWidth() pixels. Otherwise draws a plain line up to half the
        /// parent size above the icon.
        /// </summary>
        private void DrawParentLink(Graphics graphics, int left, int top)
        {
            // Draw calls this only when Superior is non-null, so reading Superior.Formation here
            // does not need a null check.
            if (Unit.ArmyGroupHqsLeft && Formation.Superior.Formation.Equals(FormationType.armygroup))
            {
                SizeF textSize = graphics.MeasureString(Formation.Superior.Name, Unit.UnderlineFont);
                // The label width is the measured text plus 6 for the arrow and 2 for spacing. A
                // measured width of 50.7 gives 58.
                int labelWidth = ((int) textSize.Width) + 6 + 2;
                int maxWidth = this.SubtreeWidth();
                int x;
                int width;
                // Centres the label over the icon, capped at SubtreeWidth. Example: icon width 40,
                // cap 100 and label 58 give x = left + (40 - 58) / 2 = left - 9.
                if (labelWidth > maxWidth)
                {
                    x = left + ((this.Width() - maxWidth) / 2);
                    width = maxWidth;
                }
                else
                {
                    x = left + ((this.Width() - labelWidth) / 2);
                    width = labelWidth;
                }
                // The arrow sits half the text height above the icon's top, raised 2 more pixels,
                // so it lines up with the name drawn above the icon.
                int y = top - (((int)textSize.Height) / 2);
                y -= 2;
                // Together with the next two calls, this draws a 6-pixel shaft with a 3-pixel head
                // at x, pointing left toward the army group column.
                graphics.DrawLines(Unit.BlackPen, new Point[] { 
                                            new Point(x, y), 
                                            new Point(x + 6, y) });
                graphics.DrawLines(Unit.BlackPen, new Point[] { 
                                            new Point(x, y),
                                            new Point(x + 3, y - 3) });
                graphics.DrawLines(Unit.BlackPen, new Point[] { 
                                            new Point(x, y), 
                                            new Point(x + 3, y + 3) });
                // The name box starts after the arrow and its 2-pixel gap, ends 2 pixels above the
                // icon's top, and is as wide as the capped label width.
                graphics.DrawString(Formation.Superior.Name, Unit.SmallFont, Unit.BlackBrush, new Rectangle((x + 6) + 2, (top - ((int)textSize.Height)) - 2, width, (int)textSize.Height));
            }
            else
            {
                // A vertical stub from the icon's horizontal centre, reaching half the parent's
                // Spacing height above the icon. DrawCountLabel draws its bar half the same
                // spacing below an icon.
                int x = left + (this.Width() / 2);
                graphics.DrawLine(Pens.Black, new Point(x, top - (this.Spacing().Height / 2)), new Point(x, top));
            }
        }

        /// <summary>
        /// For an armygroup with army group HQs on the left, draws a right-pointing arrow and the element count at
        /// the icon's right edge. Otherwise draws a line down from the icon plus a horizontal bar
        /// joining the centers of the first and last children.
        /// </summary>
        internal void DrawCountLabel(Graphics graphics, int left, int top, ref Rectangle area)
        {
            if (Unit.ArmyGroupHqsLeft && Formation.Formation.Equals(FormationType.armygroup))
            {
                // The count is formatted with the invariant culture and wrapped in parentheses,
                // for example "(3)".
                string text = "(" + Formation.Elements.Count.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
                SizeF textSize = graphics.MeasureString(text, Unit.SmallFont);
                // The shaft starts 6 pixels left of the icon's right edge and its head is at x +
                // 6, pointing right. The text ends 2 pixels left of the shaft's start.
                int x = left + (this.Width() - 6);
                int y = top - (((int)textSize.Height) / 2);
                y -= 2;
                graphics.DrawLines(Unit.BlackPen, new Point[] { 
                                            new Point(x, y), 
                                            new Point(x + 6, y) });
                graphics.DrawLines(Unit.BlackPen, new Point[] { 
                                            new Point(x + 6, y),
                                            new Point((x + 6) - 3, y - 3) });
                graphics.DrawLines(Unit.BlackPen, new Point[] { 
                                            new Point(x + 6, y), 
                                            new Point((x + 6) - 3, y + 3) });

                graphics.DrawString(text, Unit.SmallFont, Unit.BlackBrush,
                    (float)((x - ((int)textSize.Width)) - 2),
                    (float)((top - ((int)textSize.Height)) - 2));
            }
            else
            {
                // The stub goes down from the icon's centre by half the parent's Spacing height.
                // lineY is the height of the horizontal bar.
                int centerX = left + (this.Width() / 2);
                int bottom = top + this.Height();
                int lineY = bottom + (this.Spacing().Height / 2);
                graphics.DrawLine(Pens.Black, new Point(centerX, bottom), new Point(centerX, lineY));
                // The bar joins the stub and the leftmost and rightmost children shown at this
                // level (the chart orders them as Unit.Compare does, not as Elements holds them, and
                // an army group HQ may stand in the column at the left); with one child below there
                // is only the vertical stub.
                int leftX = centerX, rightX = centerX;
                // leftX and rightX start at the stub, so the bar always reaches the stub. Example:
                // child centres at 40 and 160 with the stub at 100 give a bar from 40 to 160.
                foreach (Unit element in Formation.Elements)
                {
                    // Children with no marker at this level are skipped, so hidden or pinned-out
                    // units do not widen the bar.
                    FormationMarker marker = element.Slots[container.level];
                    if (marker != null)
                    {
                        leftX = Math.Min(leftX, (marker.AbsoluteX() - area.Left) + (marker.Width() / 2));
                        rightX = Math.Max(rightX, (marker.AbsoluteX() - area.Left) + (marker.Width() / 2));
                    }
                }
                if (leftX < rightX)
                {
                    graphics.DrawLine(Pens.Black, new Point(leftX, lineY), new Point(rightX, lineY));
                }
            }
        }

        public bool IntersectsWith(Rectangle area)
        {
            // Works in chart coordinates, unlike Draw, which works relative to the area. The
            // rectangle is the bare card, without the margins included in DrawBounds.
            return area.IntersectsWith(new Rectangle(this.AbsoluteX(), this.AbsoluteY(), this.Width(), this.Height()));
        }

        /// <summary>
        /// True when the marker's rectangle overlaps the map view's GetViewport() rectangle.
        /// </summary>
        public bool IsInView()
        {
            Rectangle rectangle = this.mapView.GetViewport();
            Rectangle bounds = new Rectangle(this.AbsoluteX(), this.AbsoluteY(), this.Width(), this.Height());
            return rectangle.IntersectsWith(bounds);
        }

        /// <summary>
        /// A new terrain changes Width, Height, the drawn card and the bounds read by every hit
        /// test.
        /// </summary>
        public void SetTerrain(TerrainKind value)
        {
            if (this.terrain != value)
            {
                this.terrain = value;
            }
        }

        public int SubtreeHeight()
        {
            return this.phase;
        }

        public void SetSubtreeHeight(int value)
        {
            this.phase = value;
        }

        public int AbsoluteX()
        {
            // Recursion up the parent chain. A marker at offset 10 under a container at 200 whose
            // parent is null gives 210.
            if (this.parent == null)
            {
                return this.offsetX;
            }
            return (this.offsetX + this.parent.AbsoluteX());
        }

        public int AbsoluteY()
        {
            if (this.parent == null)
            {
                return this.offsetY;
            }
            return (this.offsetY + this.parent.AbsoluteY());
        }

        public int OffsetX()
        {
            return this.offsetX;
        }

        public void SetOffsetX(int value)
        {
            this.offsetX = value;
        }

        public int OffsetY()
        {
            return this.offsetY;
        }

        public void SetOffsetY(int value)
        {
            this.offsetY = value;
        }

        public int Width()
        {
            // Width and Height read the card for the current terrain, so they always match the
            // bitmap Draw paints.
            return this.Formation.GetCard(this.terrain).Width;
        }

        public int Height()
        {
            return this.Formation.GetCard(this.terrain).Height;
        }

        public bool IsReserve()
        {
            // True when the unit is not flagged IsUnit.
            return !this.Formation.IsUnit;
        }

        public List<IUnitRecord> Children()
        {
            // Markers do not list children through this method. Their child records come from
            // Subordinates.
            throw new NotSupportedException();
        }

        public IUnitRecord Parent()
        {
            return this.parent;
        }

        /// <summary>
        /// Also caches the parent as a UnitContainer. Draw, IsVisible, Commander, Subordinates and
        /// Release read that container, so they need a UnitContainer parent.
        /// </summary>
        public void SetParent(IUnitRecord value)
        {
            this.parent = value;
            this.container = value as UnitContainer;
        }

        public void SetActive(bool value)
        {
            this.active = value;
        }

        public bool IsActive()
        {
            return this.active;
        }

        public void SetView(MapView value)
        {
            this.mapView = value;
        }

        public MapView View()
        {
            return this.mapView;
        }

        public void SetSubtreeWidth(int value)
        {
            this.turn = value;
        }

        public int SubtreeWidth()
        {
            return this.turn;
        }

        public bool IsVisible()
        {
            // Follows the container's layout algorithm rather than any state of this marker. Every
            // marker in one container answers alike.
            return this.container.algorithm.IsAutoSize();
        }

        public Size Spacing()
        {
            // Delegates to the parent, so a marker with no parent cannot answer.
            return this.parent.Spacing();
        }

        /// <summary>
        /// Returns the unit whose grid cell is under the point, the AssignedLeader when the point is on
        /// the card, or the formation itself. The grid cell is row * columns-per-row + column.
        /// </summary>
        public object GetValue(int pointX, int pointY)
        {
            // Point made relative to the marker's top-left corner, in the same frame as the unit's
            // per-terrain bounds.
            int x = pointX - this.AbsoluteX();
            int y = pointY - this.AbsoluteY();
            Rectangle rectangle = this.Formation.ElementBounds[(int)this.terrain];
            if (rectangle.Contains(x, y))
            {
                // Example: with IconSize 16x16 and IconGap 2x2, a point 40 right of and 20 below
                // the grid corner gives row 1 and column 2. With 5 columns per row that is index
                // 7.
                int row = (y - rectangle.Top) / (Unit.IconSize.Height + Unit.IconGap.Height);
                int column = (x - rectangle.Left) / (Unit.IconSize.Width + Unit.IconGap.Width);
                int index = (row * Unit.GridSizes[(int)this.terrain].Width) + column;
                // A cell past the last unit, such as an empty slot on the last row, falls back to
                // the formation.
                if (index < this.Formation.Units.Count)
                {
                    return this.Formation.Units[index];
                }
                return this.Formation;
            }
            if (this.Formation.PortraitBounds[(int)this.terrain].Contains(x, y))
            {
                return this.Formation.AssignedLeader;
            }
            return this.Formation;
        }

        /// <summary>
        /// Returns the assigned leader's trait under the point, or -1. Only MountainAlt, Water and
        /// WaterAlt cards are checked, and on those AssignedLeader must be non-null.
        /// </summary>
        public int HitTestSlot(int pointX, int pointY)
        {

            if (((this.terrain == TerrainKind.MountainAlt) || (this.terrain == TerrainKind.Water)) || (this.terrain == TerrainKind.WaterAlt))
            {
                int x = pointX - this.AbsoluteX();
                int y = pointY - this.AbsoluteY();
                Rectangle rectangle = this.Formation.TraitBounds[(int)this.terrain];
                if (rectangle.Contains(x, y))
                {
                    // Traits are counted left to right in steps of 0x12 pixels. An offset of 40
                    // gives index 2.
                    int index = (x - rectangle.Left) / 0x12;
                    if (index < this.Formation.AssignedLeader.Traits.Count)
                    {
                        return this.Formation.AssignedLeader.Traits[index];
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Splits the icon into four 8x8 corner buttons. None means no button was hit;
        /// PlainsAlt has no buttons.
        /// </summary>
        public SortOrder2 GetHitArea(int pointX, int pointY)
        {

            SortOrder2 area = SortOrder2.None;

            if (this.terrain != TerrainKind.PlainsAlt)
            {
                int x = pointX - this.AbsoluteX();
                int y = pointY - this.AbsoluteY();
                // Left column. The top-left corner reports OutOfRange when the unit is not in
                // range; the bottom-left corner reports CombinedArms under a mode-dependent test.
                // The band between the corners stays None.
                if (x < 8)
                {
                    if (y < 8)
                    {
                        if (!this.Formation.InRange)
                        {
                            area = SortOrder2.OutOfRange;
                        }
                    }
                    else
                    {
                        if (y > (this.Height() - 8))
                        {
                            // In documents mode the combined-arms bonus must be positive.
                            // Otherwise Readiness must be at least 33.
                            if ((AssetLoader.ModSelector.UseDocumentsMode && this.Formation.CombinedArmsBonus > 0) || (!AssetLoader.ModSelector.UseDocumentsMode && this.Formation.Readiness >= 33f))
                            {
                                area = SortOrder2.CombinedArms;
                            }
                        }
                    }
                }
                else
                {
                    // Right column. The top-right corner reports AiControlled while a plan is
                    // active, and the bottom-right corner reports Tagged when the unit is marked.
                    // Points in the middle column return None.
                    if (x > (this.Width() - 8))
                    {
                        if (y < 8)
                        {
                            if (this.Formation.PlanActive)
                            {
                                area = SortOrder2.AiControlled;
                            }
                        }
                        else
                        {
                            if ((y > (this.Height() - 8)) && this.Formation.Marked)
                            {
                                area = SortOrder2.Tagged;
                            }
                        }
                    }
                }
            }
            return area;
        }

        public object GetValueAt(int pointX, int pointY)
        {
            // Hands back the marker itself, whatever the point.
            return this;
        }

        public IUnitRecord Commander()
        {
            // Returns the superior's marker at this container level. The result is null when there
            // is no superior, or when the superior has no marker at this level.
            if (this.Formation.Superior == null)
            {
                return null;
            }
            return this.Formation.Superior.Slots[container.level];
        }

        public List<IUnitRecord> Subordinates()
        {
            // Returns the children's markers at this container level, read from their Slots
            // through Unit.GetSlots.
            return Unit.GetSlots(this.Formation.Elements, this.container.level);
        }

        public int GetDepth(IUnitRecord record)
        {
            // The argument must be a FormationMarker; otherwise the cast throws
            // InvalidCastException.
            return this.Formation.GetDepth(((FormationMarker)record).Formation);
        }

        public object Payload()
        {
            return this.payload;
        }

        public void SetPayload(object value)
        {
            this.payload = value;
        }

        public long Flags()
        {
            // A plain get and set pair over the timestamp field.
            return this.timestamp;
        }

        public void SetFlags(long value)
        {
            this.timestamp = value;
        }

        public void Release()
        {
            // Clears this marker's entry in the unit's Slots and drops the unit reference. A
            // second call does nothing because disposed is already set.
            this.ReleaseResources(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void ReleaseResources(bool disposing)
        {

            if (!this.disposed)
            {
                if (disposing)
                {
                    // Uses the container's level, so this needs the same UnitContainer parent the
                    // marker was placed under.
                    this.Formation.Slots[this.container.level] = null;
                    this.Formation = null;
                }
            }
            this.disposed = true;
        }

        internal static List<FormationMarker> GetMarkers(List<Unit> units, int level)
        {
            // Keeps the order of the units and skips units with no marker at that level. An empty
            // input gives an empty list.
            List<FormationMarker> collection = new List<FormationMarker>();
            foreach (Unit unit in units)
            {
                if (unit.Slots[level] != null)
                {
                    collection.Add(unit.Slots[level]);
                }
            }
            return collection;
        }

        internal bool HitTestCollapse(int pointX, int pointY)
        {

            // True when the point lies in the unit's flag bounds for the current terrain. Only
            // ForestAlt, Mountain, MountainAlt, Water and WaterAlt cards are tested.
            if ((((this.terrain == TerrainKind.ForestAlt) || (this.terrain == TerrainKind.Mountain)) || (this.terrain == TerrainKind.MountainAlt)) || ((this.terrain == TerrainKind.Water) || (this.terrain == TerrainKind.WaterAlt)))
            {
                int x = pointX - this.AbsoluteX();
                int y = pointY - this.AbsoluteY();
                return this.Formation.FlagBounds[(int)this.terrain].Contains(x, y);
            }
            return false;
        }

    }
}
