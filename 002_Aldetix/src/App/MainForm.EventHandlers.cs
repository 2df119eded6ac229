/*
 * Event handlers for the main form's log list, outliner tree, map views, toolbar buttons and menus
 * turn mouse, drag and menu events into calls on form-level helpers. Hover previews run through
 * shared fields: HandleMapHover and ShowOutlinerTooltip choose hoverTarget, hoverMode and
 * previewImage. SizeHoverTooltip and DrawHoverTooltip then size and paint the tooltip from those
 * fields. All of this is gated by isBusy, which ReloadOutlinerClick toggles. A drag on a map
 * starts in StartDragCursor, which builds the actionState cursors, and continues in
 * HandleDragOverMap, which picks a cursor and status hint for each position. It ends in
 * HandleDragDropOnMap or EndDragCursor, and both of these restore the default cursor and clear the
 * hint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Aldetix.Common;
using Aldetix.Hoi3.Art;
using App.Events;
using App.Units;
using FilterEditor;

namespace App
{
    public partial class MainForm : Form
    {
        private void SetMapModeOnClick(object sender, EventArgs e)
        {
            SetMapMode(TerrainKind.Forest);
        }

        /// <summary>
        /// Shows a unit named in a log entry: left-click the first, right-click the second
        /// </summary>
        private void ShowUnitFromList(object sender, MouseEventArgs e)
        {
            // IndexFromPoint returns -1 when the click lands below the last item, so clicks on
            // empty list space do nothing.
            int index = lbLog.IndexFromPoint(e.Location);
            if (index == -1)
            {
                return;
            }
            // Items are read from dataBindings here but from lbLog.Items in the tooltip and
            // draw handlers; both are indexed with the same listbox index.
            LogEntry record = (LogEntry)dataBindings.List[index];
            if (record == null)
            {
                return;
            }

            Unit entity = null;
            // A right-click takes the second unit only when there is one; otherwise it falls back
            // to the first unit, the same as a left-click.
            if (e.Button == MouseButtons.Right
                && record.SecondUnit != null)
            {
                entity = record.SecondUnit;
            }
            else if (record.FirstUnit != null)
            {
                entity = record.FirstUnit;
            }
            // A unit whose Data is null cannot be centred on, so a status message is shown in
            // place of moving the view.
            if (entity != null
                && entity.Data != null)
            {
                adjustView(entity, OrderKind.Center, true);
            }
            else
            {
                StatusLog.ShowMessage("Cannot show disbanded units", paletteColors[1]);
            }
        }

        private void ResetOutlinerFilter(object sender, EventArgs e)
        {
            // This reapplies the filter's current value rather than a fixed default, and then
            // refreshes both layout and view so the outliner redraws with it.
            SetOutlinerFilter(outlinerFilter.GetValue());
            handleRefresh(RefreshFlags.Layout | RefreshFlags.View);
        }

        private void UpdateUnitTooltip(object sender, MouseEventArgs e)
        {
            int ttip = lbLog.IndexFromPoint(e.Location);
            if (ttip >= 0 && ttip < lbLog.Items.Count)
            {
                // lastHoverIndex keeps the tooltip from being rebuilt on every mouse move within
                // the same item; it is reset to -1 when the mouse leaves all items, so re-entering
                // the same item rebuilds it.
                if (ttip != lastHoverIndex)
                {
                    lastHoverIndex = ttip;

                    LogEntry record = lbLog.Items[ttip] as LogEntry;
                    // The text starts as a single space, and the right-click hint is appended only
                    // when a second unit exists. For example, an entry with both units yields
                    // "Left-click to show the first unit mentioned, right-click to show the
                    // second".
                    string text = " ";
                    if (record.FirstUnit != null)
                    {
                        text = "Left-click to show the first unit mentioned";
                    }
                    if (record.SecondUnit != null)
                    {
                        text += ", right-click to show the second";
                    }
                    ListBox listBox = lbLog.GetListBox();
                    mainTooltip.ToolTipTitle = record.GetSummary();
                    mainTooltip.SetToolTip(listBox, text);
                }
            }
            else
            {
                // Clearing the tooltip text on empty space hides it for the listbox.
                mainTooltip.SetToolTip(lbLog.GetListBox(), "");
                lastHoverIndex = -1;
            }
        }

        private void ConfirmSaveOnClose(object sender, FormClosingEventArgs e)
        {
            // Only a close started by the user asks about saving; any other CloseReason closes
            // without a prompt.
            if (hasUnsavedChanges && e.CloseReason == CloseReason.UserClosing)
            {
                DialogResult result = MessageBox.Show(this,
                    "There are unsaved changes. Do you want to save the file before exiting?", "Unsaved changes",
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    saveFile(false);
                    // If hasUnsavedChanges is still set after saveFile returns, the close is
                    // cancelled so the form stays open with its changes; answering No closes
                    // without saving.
                    if (hasUnsavedChanges)
                    {
                        e.Cancel = true;
                    }
                }
                else if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        private void SaveFileClick(object sender, EventArgs e)
        {
            // Pick mode is cancelled before the save, as it also is before the layout buttons.
            CancelPickMode();
            saveFile(true);
        }

        /// <summary> Right-click to expand/collapse all tree view nodes </summary>
        private void ToggleOutlinerNode(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeNode target = formationTree.GetNodeAt(e.Location);
                if (target != null)
                {
                    // Collapse(false) also collapses the child nodes, so right-clicking an open
                    // node closes its whole subtree, matching ExpandAll on a closed one.
                    if (target.IsExpanded)
                    {
                        target.Collapse(false);
                    }
                    else
                    {
                        target.ExpandAll();
                    }
                }
            }
        }

        /// <summary>
        /// Shows details about a unit in the outliner tree.
        /// </summary>
        private void ShowOutlinerTooltip(object sender, MouseEventArgs e)
        {
            // Outliner previews need both the global preview toggle (isBusy) and the
            // OutlinerUnitTooltips setting.
            if (isBusy
                && AppSettings.Settings.OutlinerUnitTooltips == YesNoOption.Yes)
            {
                TreeNode target = formationTree.GetNodeAt(e.Location);
                if (target != null && target.Tag != null)
                {
                    Unit newUnit = (Unit)target.Tag;
                    Unit oldUnit = hoverTarget as Unit;
                    // The tooltip is rebuilt only when the hovered node holds a different unit, so
                    // mouse moves inside one node do not flicker it.
                    if (Object.ReferenceEquals(newUnit, oldUnit) == false)
                    {
                        // The tooltip is anchored at the right edge of the tree, level with the
                        // top of the hovered node.
                        int x = formationTree.ClientSize.Width;
                        int y = target.Bounds.Top;
                        hoverTarget = newUnit;
                        // With hoverMode set to WaterAlt, SizeHoverTooltip shows the preview only
                        // for units whose IsUnit is false and cancels it for the others.
                        hoverMode = TerrainKind.WaterAlt;
                        previewImage = newUnit.GetImage(hoverMode);
                        showOutlinerToolTip("dummy", formationTree, x, y);
                    }
                }
                else
                {
                    hoverTarget = null;
                    hideOutlinerToolTip();
                }
            }
        }

        /// <summary>
        /// Shows a preview of the unit, slot, area or expedition under the mouse on a map.
        /// </summary>
        private void HandleMapHover(object sender, MouseEventArgs e)
        {
            MapView mapView = sender as MapView;
            UnitContainer container = (UnitContainer)mapView.GetRoot();
            if (isBusy)
            {
                // Near the view's edges the preview is hidden. For example, with a width of 500
                // the right band starts at x = 479 (500 - 4 - 17), and any x of 4 or less counts
                // as the left band.
                if (e.X <= 4 || e.X >= mapView.ClientSize.Width - 4 - 17
                    || e.Y <= 4 || e.Y >= mapView.ClientSize.Height - 4 - 17)
                {
                    hideOutlinerToolTip();
                    hoverTarget = null;
                    return;
                }
                if (container != null)
                {
                    HoverTarget kind = HoverTarget.Unit;
                    Unit unit = null;
                    int slot = -1;
                    SortOrder2 area = SortOrder2.None;
                    object target = null;
                    // Mouse coordinates are shifted by the viewport origin into map coordinates,
                    // which is what FindItemAt and the marker hit tests expect.
                    int x = e.X + mapView.GetViewport().Left;
                    int y = e.Y + mapView.GetViewport().Y;
                    FormationMarker marker = (FormationMarker)container.FindItemAt(x, y);
                    if (marker != null)
                    {
                        unit = marker.GetValue(x, y) as Unit;
                        // Only markers whose value has IsUnit false are tested further. The checks
                        // run in priority order: a trait slot, then a sort area, then the collapse
                        // control of an expeditionary formation; a marker matching none of them
                        // stays the Unit kind.
                        if (unit != null && !unit.IsUnit)
                        {
                            slot = marker.HitTestSlot(x, y);
                            area = marker.GetHitArea(x, y);
                            if (slot != -1)
                            {
                                kind = HoverTarget.Slot;
                            }
                            else if (area != default(SortOrder2))
                            {
                                kind = HoverTarget.Area;
                            }
                            else if (marker.Formation.IsExpeditionary && marker.HitTestCollapse(x, y))
                            {
                                kind = HoverTarget.Expedition;
                            }
                        }
                    }

                    bool changed = false;
                    if (kind == HoverTarget.Unit)
                    {
                        // While a WaterAlt drag is in progress on lastMap, a formation under the
                        // mouse gets no preview; target stays null, so a preview that was showing
                        // is hidden below.
                        if (mapView == lastMap && unit != null && !unit.IsUnit && dragMode == TerrainKind.WaterAlt)
                        {
                            target = null;
                        }
                        else if (unit != null)
                        {
                            target = unit;
                            if (unit.IsUnit)
                            {
                                hoverMode = TerrainKind.Plains;
                            }
                            else
                            {
                                hoverMode = TerrainKind.WaterAlt;
                            }
                        }
                        // This compares references, so the preview is rebuilt only when the mouse
                        // moves to a different unit object or off all units.
                        changed = target != hoverTarget;
                    }
                    else if (kind == HoverTarget.Slot)
                    {
                        target = slot;
                        // Each kind compares its own value type. For example, moving from slot 2
                        // to slot 3 counts as a change, while staying on slot 2 does not; coming
                        // from any non-int target, such as a Unit, always counts as a change.
                        changed = hoverTarget is int ? slot != (int)hoverTarget : true;
                    }
                    else if (kind == HoverTarget.Expedition)
                    {
                        target = marker.Formation.ExpeditionaryOwner;
                        // Expedition targets are compared as strings, so two formations with an
                        // equal ExpeditionaryOwner count as the same target.
                        changed = hoverTarget is string ? !((string)target).Equals((string)hoverTarget) : true;
                    }
                    else if (kind == HoverTarget.Area)
                    {
                        target = area;
                        changed = hoverTarget is SortOrder2 ? area != (SortOrder2)hoverTarget : true;
                    }
                    else
                    {
                        hoverTarget = null;
                    }

                    // When nothing changed, the current tooltip is left as it is and no image is
                    // rebuilt.
                    if (changed)
                    {
                        hoverTarget = target;
                        if (hoverTarget != null)
                        {
                            // Each kind builds its own preview image, and previewImage is what the
                            // tooltip sizing and drawing handlers read.
                            if (kind == HoverTarget.Unit && unit != null)
                            {
                                previewImage = ((Unit)hoverTarget).GetImage(hoverMode);
                            }
                            else if (kind == HoverTarget.Slot)
                            {
                                previewImage = unit.CreateTraitImage(slot);
                            }
                            else if (kind == HoverTarget.Expedition)
                            {
                                previewImage = unit.CreateExpeditionaryImage();
                            }
                            else if (kind == HoverTarget.Area)
                            {
                                previewImage = unit.CreateTooltip(area);
                            }
                            // PositionTooltip overwrites x and y, which were in map coordinates,
                            // with view-client coordinates placed beside the marker.
                            PositionTooltip(mapView, ref x, ref y, marker, previewImage.Size);
                            showOutlinerToolTip("dummy", mapView, x, y);
                            return;
                        }
                        // This is reached only when the target changed to null, for example when
                        // the mouse moves from a unit to empty map.
                        hideOutlinerToolTip();
                    }
                }
            }
        }

        /// <summary>
        /// Places the tooltip next to the marker, keeping it inside the form.
        /// </summary>
        private void PositionTooltip(MapView mapView, ref int x, ref int y, FormationMarker marker, Size size)
        {
            // AbsoluteX and AbsoluteY are the marker's map position; right and
            // bottom are where the far corner of a preview would fall.
            int right = marker.AbsoluteX() - mapView.GetViewport().Left + size.Width;
            int bottom = marker.AbsoluteY() - mapView.GetViewport().Top + size.Height;
            // Converting through screen coordinates lets a point in the map view be compared with
            // the form's own Bounds size.
            Point farCorner = PointToClient(mapView.PointToScreen(new Point(right, bottom)));

            int offsetX;
            // If a preview to the lower right would leave the form, it flips left so that it
            // overlaps the marker by a quarter of its Width. Example: a width of 200 and a Width of 40
            // give offsetX = -(200 - 10) = -190.
            if (farCorner.X > Bounds.Width)
            {
                offsetX = -(size.Width - marker.Width() / 4);
            }
            else
            {
                // Otherwise it starts three quarters of the way across the marker. Integer
                // division comes first: a Width of 40 gives 40/4*3 = 30.
                offsetX = marker.Width() / 4 * 3;
            }
            int offsetY;
            // The vertical placement follows the same rule as the horizontal one, using the
            // marker's Height: it flips up when the preview would pass the bottom of the form.
            if (farCorner.Y > Bounds.Height)
            {
                offsetY = -(size.Height - marker.Height() / 4);
            }
            else
            {
                offsetY = marker.Height() / 4 * 3;
            }

            // The final position is the marker's on-screen position plus the chosen offset; both
            // corners are then converted to form coordinates again for clamping.
            x = marker.AbsoluteX() - mapView.GetViewport().Left + offsetX;
            y = marker.AbsoluteY() - mapView.GetViewport().Top + offsetY;
            Point nearCorner = PointToClient(mapView.PointToScreen(new Point(x, y)));
            farCorner = PointToClient(mapView.PointToScreen(new Point(x + size.Width, y + size.Height)));

            // The flip can still leave the preview partly outside the form. In that case it is
            // pushed back in: a near corner left of the form sets x to 0, and a far corner past
            // the edge moves x back by the overflow. For example, a far corner at 1050 on a form
            // 1000 wide moves x left by 50.
            if (nearCorner.X < 0)
            {
                x = 0;
            }
            else if (farCorner.X > Bounds.Width)
            {
                x -= farCorner.X - Bounds.Width;
            }
            if (nearCorner.Y < 0)
            {
                y = 0;
            }
            else if (farCorner.Y > Bounds.Height)
            {
                y -= farCorner.Y - Bounds.Height;
            }
        }

        /// <summary> Shows the tooltip only where it should be shown </summary>
        private void DrawHoverTooltip(object sender, DrawToolTipEventArgs e)
        {
            // Drawing happens only while previews are enabled and a target is set; the image is
            // painted at its natural size over the background and border.
            if (isBusy && hoverTarget != null)
            {
                e.DrawBackground();
                e.DrawBorder();
                e.Graphics.DrawImageUnscaled(previewImage, 0, 0);
            }
        }

        /// <summary> Check for situations where the tooltip shouldn't be shown </summary>
        private void SizeHoverTooltip(object sender, PopupEventArgs e)
        {
            if (isBusy && hoverTarget != null)
            {
                Unit unit = hoverTarget as Unit;
                // A non-unit target (slot, area or expedition) is always sized. A unit is sized
                // only when hoverMode fits it: Plains for units whose IsUnit is true, and any
                // other mode for the rest. Any mismatch cancels the popup.
                if (unit == null
                    || (hoverMode == TerrainKind.Plains && unit.IsUnit)
                    || (hoverMode != TerrainKind.Plains && !unit.IsUnit))
                {
                    // The tooltip takes exactly the preview image's size, so DrawHoverTooltip's
                    // unscaled draw at 0,0 fills it.
                    e.ToolTipSize = previewImage.Size;
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// BtnUnitTip turns the hover previews on or off; the next start keeps the choice.
        /// </summary>
        private void ReloadOutlinerClick(object sender, EventArgs e)
        {
            // isBusy is the flag every hover handler checks, so toggling it turns all previews on
            // or off at once. It is saved to the UnitTooltips setting, and the button's checked
            // state mirrors it.
            isBusy = !isBusy;
            redoButton.Checked = isBusy;
            AppSettings.Settings.UnitTooltips = isBusy ? YesNoOption.Yes : YesNoOption.No;
            if (!isBusy)
            {
                hideOutlinerToolTip();
                hoverTarget = null;
            }
        }

        private void OpenManualClick(object sender, EventArgs e)
        {
            OpenUrl(ManualUrl);
        }

        private void OpenHomePageClick(object sender, EventArgs e)
        {
            OpenUrl(HomeUrl);
        }

        private void OpenBugReportsClick(object sender, EventArgs e)
        {
            OpenUrl(BugReportUrl);
        }

        private void OpenUnitMenuClick(object sender, EventArgs e)
        {
            // The menu item's Tag must hold a boxed int that indexes absorbTarget.Units; unboxing
            // a null Tag or one of another type throws.
            int index = (int)(sender as ToolStripMenuItem).Tag;
            Unit unit = absorbTarget.Units[index];
            RenameUnit(unit, activeMap);
        }

        private void ShowUnitMenuClick(object sender, EventArgs e)
        {
            // The index is read from Tag the same way, and the selected unit is wrapped as a
            // one-item list for AutoRenameElements.
            int index = (int)(sender as ToolStripMenuItem).Tag;
            AutoRenameElements(absorbTarget.Units[index].AsList(), false, true);
        }

        private void ShowUpdateAvailable(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(this,
                "You are currently running ART version " + Application.ProductVersion + ".\nThe newest version is " +
                latestVersion + ".\nDo you want to go to the download page?", "Update available",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                OpenUrl(DownloadsUrl);
            }
            // The second question is asked whatever the first answer was.
            result = MessageBox.Show(this,
                "Do you want to be notified of this update again?", "Suppress update notifications",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Answering No stores latestVersion in SuppressUpdate and hides pauseButton, so the
            // notice for that version is not repeated.
            if (result == DialogResult.No)
            {
                InternalSettings.Settings.SuppressUpdate = latestVersion;
                pauseButton.Visible = false;
            }
        }

        /// <summary>
        /// Shows what dropping the dragged unit or leader at the current map position would do.
        /// </summary>
        private void HandleDragOverMap(object sender, DragEventArgs e)
        {
            Unit area;
            MapView mapView = sender as MapView;
            if (mapView != null)
            {
                Point mouseCoordinates = mapView.PointToClient(new Point(e.X, e.Y));
                object item = mapView.GetRoot().GetValueAt(mapView.GetViewport().Left + mouseCoordinates.X,
                                                                    mapView.GetViewport().Top + mouseCoordinates.Y);
                // area is the formation of the marker under the cursor, or null over empty map; a
                // null area means detach for units and remove for leaders.
                area = item is FormationMarker ? ((FormationMarker)item).Formation : null;
            }
            else
            {
                return;
            }
            TaggedReference potentialAction = null;
            Leader leader = null;
            if (e.Data.GetDataPresent(typeof(Unit)))
            {
                Unit draggedUnit = e.Data.GetData(typeof(Unit)) as Unit;
                // When IsUnit is true, the unit is moved between formations using the transfer
                // rule settings. Otherwise the formation is checked for attaching to area or, over
                // empty map, for detaching.
                if (draggedUnit.IsUnit)
                {
                    potentialAction = draggedUnit.CanTransferElement(area,
                        AppSettings.Settings.LimitTransfersToSameProvince == RuleEnforcement.Strict,
                        AppSettings.Settings.IgnoreAttackDelay == RuleEnforcement.Relaxed);
                }
                else if (area != null)
                {
                    potentialAction = area.CanAttach(draggedUnit);
                }
                else
                {
                    potentialAction = new TaggedReference();
                    // Detaching is allowed only for a formation with a Superior; one without gets
                    // the Loading outcome, which is shown with the reject cursor.
                    potentialAction.Outcome = draggedUnit.Superior != null ? InternalState.Initial : InternalState.Loading;
                    potentialAction.Label = "Unit can be detached";
                }
            }
            else if (e.Data.GetDataPresent(typeof(Leader)))
            {
                leader = e.Data.GetData(typeof(Leader)) as Leader;
                potentialAction = leader.CanChangeField(Leader.LeaderAspect.Assignment);
                // Both the dragged leader and, when there is a target, the target's current leader
                // must allow a change of assignment; only if both return Initial is a label
                // chosen.
                if (potentialAction.Outcome == InternalState.Initial)
                {
                    if (area != null)
                    {
                        potentialAction = area.AssignedLeader.CanChangeField(Leader.LeaderAspect.Assignment);
                    }
                    if (potentialAction.Outcome == InternalState.Initial)
                    {
                        if (area == null)
                        {
                            potentialAction.Label = "Remove " + leader.Name + " from " + leader.AssignedUnit.Name;
                        }
                        else if (Object.ReferenceEquals(area.AssignedLeader, leader))
                        {
                            // Dropping a leader on the formation it already leads is not an error
                            // but a no-op: Loaded with an empty hint shows the no-target cursor.
                            potentialAction.Outcome = InternalState.Loaded;
                            potentialAction.Label = "";
                        }
                        else
                        {
                            potentialAction.Label = "Assign " + leader.Name + " to " + area.Name;
                        }
                    }
                }
            }
            // Data that is neither a Unit nor a Leader gets no drop effect, so the drag cannot be
            // dropped here.
            if (potentialAction == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            StatusLog.SetHint(potentialAction.Label);

            // Initial means the drop is allowed, and the cursor shows whether it targets a
            // formation or empty map. Loaded means there is nothing to do, and any other outcome
            // is a rejection.
            if (potentialAction.Outcome == InternalState.Initial)
            {
                if (leader != null)
                {
                    if (area == null)
                    {
                        this.Cursor = actionState.DragRemoveDefault;
                    }
                    else
                    {
                        this.Cursor = actionState.DragOkTarget;
                    }
                }
                else if (area == null)
                {
                    this.Cursor = actionState.Drag;
                }
                else
                {
                    this.Cursor = actionState.DragOkTarget;
                }
            }
            else if (potentialAction.Outcome == InternalState.Loaded)
            {
                this.Cursor = actionState.DragNoTarget;
            }
            else
            {
                this.Cursor = actionState.DragReject;
            }
            // Move is set whenever an outcome was computed, including rejected ones; only the
            // cursor and status hint show the outcome.
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Moves, attaches or detaches the dropped unit, or assigns or removes the dropped leader.
        /// </summary>
        private void HandleDragDropOnMap(object sender, DragEventArgs e)
        {
            Unit area;
            MapView mapView = sender as MapView;
            if (mapView != null)
            {
                Point point = mapView.PointToClient(new Point(e.X, e.Y));
                object something = mapView.GetRoot().FindItemAt(mapView.GetViewport().Left + point.X, mapView.GetViewport().Top + point.Y);
                area = something is FormationMarker ? ((FormationMarker)something).Formation : null;
            }
            else
            {
                return;
            }
            if (e.Data.GetDataPresent(typeof(Unit)))
            {
                Unit unit = e.Data.GetData(typeof(Unit)) as Unit;
                if (unit.IsUnit)
                {
                    // Control is checked first, so Ctrl+Shift acts like Ctrl. Ctrl moves every
                    // unit of the same TypeIndex under the same Superior, Shift moves all of that
                    // Superior's units, and a plain drop moves only this one.
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                    {
                        TransferElements(UnitQueries.OfSameType(unit.Superior.Units, unit.TypeIndex), area);
                    }
                    else if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                    {
                        TransferElements(unit.Superior.Units, area);
                    }
                    else
                    {
                        TransferElements(unit.AsList(), area);
                    }
                }
                else if (area != null)
                {
                    // Formations are attached to the formation under the cursor.
                    AttachUnits(unit.AsList(), area, false);
                }
                else
                {
                    // A formation dropped on empty map is detached.
                    DetachUnits(unit.AsList(), false);
                }
            }
            else if (e.Data.GetDataPresent(typeof(Leader)))
            {
                Leader leader = e.Data.GetData(typeof(Leader)) as Leader;
                if (area == null)
                {
                    // A leader dropped on empty map is removed from the unit it is assigned to,
                    // and one dropped on a formation is assigned to it.
                    RemoveLeaders(leader.AssignedUnit.AsList(), false);
                }
                else
                {
                    AssignLeaders(area.AsList(), leader.AsList(), false);
                }
            }
            // The drag's cursor and hint are reset here after a drop; EndDragCursor resets them
            // when the drag ends in another way.
            Cursor = Cursors.Default;
            StatusLog.SetHint();
        }

        private void StartDragCursor(object sender, EventArgs e)
        {
            // Any preview is hidden when a drag starts so it does not cover the drop target.
            hideOutlinerToolTip();
            MapView mapView = sender as MapView;
            if (mapView != null)
            {
                Bitmap image = null;
                object o = mapView.GetDraggedObject();
                if (o != null)
                {
                    if (o is Unit)
                    {
                        // Units are drawn in the style of the map's container, and leaders use
                        // their portrait.
                        image = ((Unit)o).GetImage(((UnitContainer)mapView.GetRoot()).style);
                    }
                    else if (o is Leader)
                    {
                        image = ((Leader)o).GetPortrait();
                    }
                    // With no image, actionState keeps the cursor set from the previous drag.
                    if (image != null)
                    {
                        actionState = new DragCursorSet(image, 15);
                    }
                }
            }
        }

        private void UseCustomDragCursors(object sender, GiveFeedbackEventArgs e)
        {
            // Default cursors are switched off so the cursors HandleDragOverMap assigns to
            // this.Cursor stay visible during the drag.
            e.UseDefaultCursors = false;
        }

        private void EndDragCursor(object sender, QueryContinueDragEventArgs e)
        {
            // Any action other than Continue ends the drag, whether by drop or cancel, so the
            // cursor and hint are reset here as well.
            if (e.Action != DragAction.Continue)
            {
                this.Cursor = Cursors.Default;
                StatusLog.SetHint();
            }
        }

        private void DrawUnitListItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index != -1)
            {
                LogEntry data = (LogEntry)lbLog.Items[e.Index];
                using (Brush background = data.GetBackground())
                {
                    // The fill stops one pixel short of the item's height, leaving the bottom row
                    // of each item unpainted.
                    e.Graphics.FillRectangle(background, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height - 1);
                }
                float xx = e.Bounds.Location.X;
                float yy = e.Bounds.Location.Y;
                // Each entry has up to five text parts drawn left to right, and null parts are
                // skipped without taking space.
                for (int i = 0; i < 5; i++)
                {
                    if (data.Texts[i] != null)
                    {
                        Font font;
                        int plusX;
                        // Parts 1 and 3 are bold and shifted 4 pixels right. Because the same 4 is
                        // added to the advance, the next part starts where the bold part ends. For
                        // example, a 30-wide regular part at x = 0 followed by a 50-wide bold part
                        // draws the bold at 34 and leaves xx at 84.
                        if (i == 1 || i == 3)
                        {
                            font = BoldFont;
                            plusX = 4;
                        }
                        else
                        {
                            font = RegularFont;
                            plusX = 0;
                        }
                        // A new SolidBrush is created and disposed for every part drawn.
                        using (SolidBrush brush = new SolidBrush(lbLog.ForeColor))
                        {
                            e.Graphics.DrawString(data.Texts[i], font, brush, xx + plusX, yy - 1);
                        }
                        SizeF s = e.Graphics.MeasureString(data.Texts[i], font);
                        xx += s.Width + plusX;
                    }
                }
            }
        }

        private void ShowFirstSelectedUnit(object sender, EventArgs e)
        {
            // With nothing selected this does nothing; otherwise only the first selected unit is
            // passed to RemoveLeaders.
            if (selectedUnits.Count > 0)
            {
                RemoveLeaders(selectedUnits[0].AsList(), true);
            }
        }

        private void ShowSelectedUnitClick(object sender, EventArgs e)
        {
            RenameUnit(absorbTarget, activeMap);
        }

        private void OobButtonMouseUp(object sender, MouseEventArgs e)
        {
            CancelPickMode();
            // A left release cycles the Standard filter category. A right release sets it in the
            // default mode, but only with neither Shift nor Ctrl held.
            if (e.Button == MouseButtons.Left)
            {
                SetFilterCategory(FilterCategory.Standard, FilterMode.Cycle);
            }
            else if (e.Button == MouseButtons.Right
                && (Control.ModifierKeys & Keys.Shift) != Keys.Shift
                && (Control.ModifierKeys & Keys.Control) != Keys.Control)
            {
                SetFilterCategory(FilterCategory.Standard);
            }
        }

        private void BulkButtonMouseUp(object sender, MouseEventArgs e)
        {
            CancelPickMode();
            // This uses the same button rules as OobButtonMouseUp, applied to the Detail category.
            if (e.Button == MouseButtons.Left)
            {
                SetFilterCategory(FilterCategory.Detail, FilterMode.Cycle);
            }
            else if (e.Button == MouseButtons.Right
                && (Control.ModifierKeys & Keys.Shift) != Keys.Shift
                && (Control.ModifierKeys & Keys.Control) != Keys.Control)
            {
                SetFilterCategory(FilterCategory.Detail);
            }
        }

        private void GeoButtonMouseUp(object sender, MouseEventArgs e)
        {
            CancelPickMode();
            // This uses the same button rules as OobButtonMouseUp, applied to the Overlay
            // category.
            if (e.Button == MouseButtons.Left)
            {
                SetFilterCategory(FilterCategory.Overlay, FilterMode.Cycle);
            }
            else if (e.Button == MouseButtons.Right
                && (Control.ModifierKeys & Keys.Shift) != Keys.Shift
                && (Control.ModifierKeys & Keys.Control) != Keys.Control)
            {
                SetFilterCategory(FilterCategory.Overlay);
            }
        }

        private void ResetViewClick(object sender, EventArgs e)
        {
            DoSearch();
        }

        private void ShowAllLayersClick(object sender, EventArgs e)
        {
            // True and false passed to DoSelectionOfSearchResults tell the show-all and hide-all
            // handlers apart.
            DoSelectionOfSearchResults(true);
        }

        private void HideAllLayersClick(object sender, EventArgs e)
        {
            DoSelectionOfSearchResults(false);
        }

        private void OpenSelectedUnitClick(object sender, EventArgs e)
        {
            AutoRenameUnits(absorbTarget.AsList(), false, true);
        }

        private void CheckToolButtonOnRightClick(object sender, MouseEventArgs e)
        {
            // A right-click marks the button checked.
            if (e.Button == MouseButtons.Right)
            {
                ToolStripButton caller = sender as ToolStripButton;
                if (caller != null)
                {
                    caller.Checked = true;
                }
            }
        }

        private void UncheckToolButtonOnMouse(object sender, MouseEventArgs e)
        {
            ToolStripButton caller = sender as ToolStripButton;
            // A non-null Tag keeps the button checked through mouse and click events; only buttons
            // without a Tag are unchecked here.
            if (caller != null && caller.Tag == null)
            {
                caller.Checked = false;
            }
        }

        private void UncheckToolButtonOnClick(object sender, EventArgs e)
        {
            ToolStripButton caller = sender as ToolStripButton;
            if (caller != null && caller.Tag == null)
            {
                caller.Checked = false;
            }
        }

        private void ShowSelectedUnitsOnRightClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // One rename window a selected unit; each renames its own unit.
                foreach (Unit unit in selectedUnits)
                {
                    RenameUnit(unit, detailMap);
                }
            }
        }

        private void ShowSelectedUnitsMenuOnRightClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The whole selection is passed in one call, with the two flags reversed from
                // OpenSelectedUnitClick's single-unit call.
                AutoRenameUnits(selectedUnits, true, false);
            }
        }

        private void ToggleSelectedUnitsOnRightClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Unlike ShowFirstSelectedUnit, this passes the whole selection list, which may be
                // empty.
                RemoveLeaders(selectedUnits, true);
            }
        }

        private void ShowFirstUnitMenuClick(object sender, EventArgs e)
        {
            // Only the first selected unit is disbanded, and an empty selection is skipped.
            if (selectedUnits.Count > 0)
            {
                DisbandUnits(selectedUnits[0].AsList());
            }
        }

        private void ShowSelectedUnitsMenu(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right-click passes every selected unit to DisbandUnits in one call.
                DisbandUnits(selectedUnits);
            }
        }
    }
}
