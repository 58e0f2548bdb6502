/*
 * Draws the project's layout bitmap fitted into a panel, each placed array as an icon with a label
 * and an optional opening-angle pie, and keeps a docked list view of the arrays below. All drawing
 * and hit tests go through getTransform, which maps layout coordinates with Y pointing up to panel
 * pixels; toLayout inverts it for mouse input. A mouse down grabs the selected array's focus
 * handle or selects the array under the cursor, a mouse move then rewrites FocusPointInBitmap or
 * PosInBitmap, and mouse up ends the drag. Project events only trigger a repaint, and the docking
 * layout and column widths are saved to and loaded from a registry key.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BeamWare1;
using BeamWare2.Objects;
using Crownwood.Magic.Common;
using Crownwood.Magic.Docking;
using SB;

namespace BeamWare2.LayoutControl
{
    /// <summary>
    /// The Layout tab: the arrays of the project on the layout bitmap, and the list of arrays.
    /// Arrays are selected and moved with the mouse; the handle at the end of an array's opening
    /// angle turns it. A list entry dragged onto the bitmap places an array that has no place yet.
    /// </summary>
    public class LayoutControl : UserControl
    {
        private RHProject project;
        /// <summary>
        /// Serves as both the drawing surface and the drop target, and is the docking manager's
        /// inner control inside panelDockingBase.
        /// </summary>
        private TransparentPanel panelLayout = new TransparentPanel();
        private Panel panelDockingBase = new Panel();
        private FixedDockingManager dockingManager;
        private Content contentListOfArrays;
        public ListView ListViewArrays = new ListView();
        /// <summary>
        /// Kept hidden. Its View item has MergeAction.Replace, so it replaces the matching item of
        /// any menu strip it is merged into.
        /// </summary>
        public MenuStrip menuStripView = new MenuStrip();
        private ToolStripMenuItem listOfArraysToolStripMenuItem = new ToolStripMenuItem("&List of Arrays");

        /// <summary>
        /// The array being dragged between mouse down and mouse up; it is null when no drag is
        /// under way.
        /// </summary>
        private RHArray dragArray;
        /// <summary>
        /// True when the drag turns the array through its focus handle, false when it moves the
        /// array.
        /// </summary>
        private bool dragFocus;

        public LayoutControl()
        {
            panelDockingBase.Dock = DockStyle.Fill;
            panelLayout.BackColor = Color.White;
            panelLayout.AllowDrop = true;
            panelLayout.Paint += new PaintEventHandler(panelLayout_Paint);
            panelLayout.MouseDown += new MouseEventHandler(panelLayout_MouseDown);
            panelLayout.MouseMove += new MouseEventHandler(panelLayout_MouseMove);
            panelLayout.MouseUp += delegate { dragArray = null; };
            panelLayout.DoubleClick += new EventHandler(panelLayout_DoubleClick);
            panelLayout.Resize += delegate { panelLayout.Invalidate(); };
            // Only drops that carry an RHArray are accepted, such as those started by the list
            // view's ItemDrag.
            panelLayout.DragEnter += delegate (object s, DragEventArgs e) { e.Effect = e.Data.GetDataPresent(typeof(RHArray)) ? DragDropEffects.Move : DragDropEffects.None; };
            panelLayout.DragDrop += new DragEventHandler(panelLayout_DragDrop);
            panelDockingBase.Controls.Add(panelLayout);

            ListViewArrays.View = View.Details;
            ListViewArrays.FullRowSelect = true;
            ListViewArrays.HideSelection = false;
            ListViewArrays.MultiSelect = false;
            foreach (string title in new string[] { "Description", "Type", "Status", "Beams", "PreEQ", "X", "Y", "Z", "H", "V", "R", "Canvas", "Comment" })
            {
                // Description, Status and Comment are 120 pixels wide, and the other ten columns
                // 55.
                ListViewArrays.Columns.Add(title, title == "Description" || title == "Status" || title == "Comment" ? 120 : 55);
            }
            ListViewArrays.SelectedIndexChanged += delegate { panelLayout.Invalidate(); };
            // The dragged data is the item's Tag, which has to be an RHArray for DragEnter and
            // DragDrop on the panel to accept it.
            ListViewArrays.ItemDrag += delegate (object s, ItemDragEventArgs e) { DoDragDrop(((ListViewItem)e.Item).Tag, DragDropEffects.Move); };
            ListViewArrays.DoubleClick += delegate { EditArray(project == null ? null : project.getSelectedArray()); };

            ToolStripMenuItem viewToolStripMenuItem = new ToolStripMenuItem("&View");
            viewToolStripMenuItem.MergeAction = MergeAction.Replace;
            viewToolStripMenuItem.DropDownItems.Add(listOfArraysToolStripMenuItem);
            viewToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());
            // Only sets a flag. saveLayoutToRegistry then deletes the stored values instead of
            // writing them, so the defaults return on the next load.
            viewToolStripMenuItem.DropDownItems.Add("&Reset Layout", null, delegate { FormBeamWare2.ResetLayoutFlag = true; });
            // The check mark is refreshed from the content's visibility each time the menu opens,
            // rather than being kept in step as it changes.
            viewToolStripMenuItem.DropDownOpening += delegate { listOfArraysToolStripMenuItem.Checked = contentListOfArrays.Visible; };
            listOfArraysToolStripMenuItem.Click += delegate
            {
                if (contentListOfArrays.Visible) dockingManager.HideContent(contentListOfArrays);
                else dockingManager.ShowContent(contentListOfArrays);
            };
            menuStripView.Items.Add(viewToolStripMenuItem);
            menuStripView.Visible = false;

            Controls.Add(panelDockingBase);
            Controls.Add(menuStripView);

            // Created after panelDockingBase has been added to Controls; the layout panel, as the
            // inner control, fills the space the docked list leaves.
            dockingManager = new FixedDockingManager(panelDockingBase, VisualStyle.IDE);
            dockingManager.InnerControl = panelLayout;
            contentListOfArrays = new Content(dockingManager, ListViewArrays, "List of Arrays");
            contentListOfArrays.HideButton = false;
            contentListOfArrays.DisplaySize = new Size(400, 160);
            dockingManager.Contents.Add(contentListOfArrays);
            // The list starts docked at the bottom at 400 by 160, and a docking layout loaded from
            // the registry can replace this.
            dockingManager.AddContentWithState(contentListOfArrays, State.DockBottom);
            dockingManager.ShowContent(contentListOfArrays);
        }

        public ContextMenuStrip ContextMenuStripArrays
        {
            get { return panelLayout.ContextMenuStrip; }
            set { panelLayout.ContextMenuStrip = value; }
        }

        public RHProject Project
        {
            get { return project; }
            set
            {
                // Unsubscribing from the old project keeps its events from repainting this control
                // after it has been replaced.
                if (project != null)
                {
                    project.SBPropertyChangedEvent -= OnProjectChanged;
                    project.ProjectNetworkViewChanged -= OnProjectNetworkViewChanged;
                }
                project = value;
                if (project != null)
                {
                    project.SBPropertyChangedEvent += OnProjectChanged;
                    project.ProjectNetworkViewChanged += OnProjectNetworkViewChanged;
                }
                panelLayout.Invalidate();
            }
        }

        private void OnProjectChanged(string property, object sender)
        {
            panelLayout.Invalidate();
        }

        private void OnProjectNetworkViewChanged(object sender)
        {
            panelLayout.Invalidate();
        }

        public override void Refresh()
        {
            // The project rebuilds its list items before the base repaint runs.
            if (project != null) project.UpdateListOfArrayItems();
            base.Refresh();
        }

        #region layout of the view

        public void saveLayoutToRegistry(Microsoft.Win32.RegistryKey key)
        {
            // With the reset flag set, the docking value and every column width are deleted.
            // DeleteValue with false does not throw when a value is absent.
            if (FormBeamWare2.ResetLayoutFlag)
            {
                key.DeleteValue("LayoutDocking", false);
                for (int i = 0; i < ListViewArrays.Columns.Count; i++)
                {
                    key.DeleteValue("ListOfArrays.Column[" + i + "].Width", false);
                }
            }
            else
            {
                // The docking configuration is stored as Base64 text of the manager's byte array,
                // and the column widths as integers named by column index.
                key.SetValue("LayoutDocking", Convert.ToBase64String(dockingManager.SaveConfigToArray()));
                for (int i = 0; i < ListViewArrays.Columns.Count; i++)
                {
                    key.SetValue("ListOfArrays.Column[" + i + "].Width", ListViewArrays.Columns[i].Width);
                }
            }
        }

        public void loadLayoutFromRegistry(Microsoft.Win32.RegistryKey key)
        {
            string doc = key.GetValue("LayoutDocking", "").ToString();
            // An empty or missing value keeps the default docking, and a value that fails to
            // decode or load is ignored.
            if (doc.Length > 0)
            {
                try
                {
                    dockingManager.LoadConfigFromArray(Convert.FromBase64String(doc));
                }
                catch
                {
                }
            }
            for (int i = 0; i < ListViewArrays.Columns.Count; i++)
            {
                // A missing width falls back to the current one. The cast relies on the stored
                // value being an int, as saveLayoutToRegistry writes it.
                ListViewArrays.Columns[i].Width = (int)key.GetValue("ListOfArrays.Column[" + i + "].Width", ListViewArrays.Columns[i].Width);
            }
        }

        /// <summary>
        /// The contents are always docked here, so there is nothing to hide when the tab is left.
        /// </summary>
        public void hideContents()
        {
        }

        public void showContents()
        {
        }

        #endregion

        #region drawing and mouse

        /// <summary>
        /// From layout coordinates (the project's LayoutBitmapBounds, Y up) to panel pixels: the
        /// bitmap is fitted into the panel.
        /// </summary>
        private Matrix getTransform()
        {
            // Keeps a 10-pixel margin on each side and uses the smaller of the two scales, so the
            // whole bitmap fits with its aspect ratio kept. For example, bounds of 100 by 50 in a
            // 420 by 220 panel give a scale of min(4, 4) = 4 and a 400 by 200 image at left 10,
            // top 10.
            RectangleF bounds = project.LayoutBitmapBounds;
            float scale = Math.Min((panelLayout.ClientSize.Width - 20) / bounds.Width, (panelLayout.ClientSize.Height - 20) / bounds.Height);
            float w = bounds.Width * scale, h = bounds.Height * scale;
            float left = 0.5f * (panelLayout.ClientSize.Width - w), top = 0.5f * (panelLayout.ClientSize.Height - h);
            // The constructor maps the rectangle's corners (X, Y), (X + Width, Y) and (X, Y +
            // Height) to the three points. Sending layout Y to the bottom pixel row top + h flips
            // the axis, so larger layout Y appears higher on screen.
            return new Matrix(bounds, new PointF[] { new PointF(left, top + h), new PointF(left + w, top + h), new PointF(left, top) });
        }

        private PointF toPixel(PointF p)
        {
            // A new transform is built on each call, so it always follows the current panel size
            // and bounds.
            return SBTools.transform(getTransform(), p.X, p.Y);
        }

        private PointF toLayout(Point p)
        {
            Matrix m = getTransform();
            // The inverted matrix maps panel pixels back to layout coordinates, for mouse
            // positions and drops.
            m.Invert();
            return SBTools.transform(m, p.X, p.Y);
        }

        private bool isPlaced(RHArray array)
        {
            // Arrays still at RHArray.UndefinedPosInBitmap have no place yet and are neither drawn
            // nor hit-tested.
            return array.PosInBitmap != RHArray.UndefinedPosInBitmap;
        }

        private PointF focusHandle(RHArray array)
        {
            // FocusPointInBitmap is an offset from the array's position, so the handle travels
            // with the array when the array is moved.
            return toPixel(new PointF(array.PosInBitmap.X + array.FocusPointInBitmap.X, array.PosInBitmap.Y + array.FocusPointInBitmap.Y));
        }

        private void panelLayout_Paint(object sender, PaintEventArgs e)
        {
            // Nothing is drawn until a project with a layout bitmap is set.
            if (project == null || project.LayoutBitmap == null) return;
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;
            // Layout Left/Bottom maps to the top-left pixel because Y is flipped; in layout terms,
            // Bottom is the larger Y.
            PointF topLeft = toPixel(new PointF(project.LayoutBitmapBounds.Left, project.LayoutBitmapBounds.Bottom));
            PointF bottomRight = toPixel(new PointF(project.LayoutBitmapBounds.Right, project.LayoutBitmapBounds.Top));
            g.DrawImage(project.LayoutBitmap, RectangleF.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y));
            g.DrawRectangle(Pens.Gray, topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
            // The setting defaults to 1, so the angle is shown unless the setting holds another
            // value.
            bool showAngle = Program.Settings.getValue("ShowHorizontalOpeningAngle", 1) == 1;
            for (int i = 0; i < project.ArrayCount; i++)
            {
                RHArray array = project.getArray(i);
                if (!isPlaced(array) || array.LayoutIcon == null) continue;
                PointF p = toPixel(array.PosInBitmap);
                PointF f = focusHandle(array);
                if (showAngle)
                {
                    // rad is the pixel distance to the focus handle, and angle is its direction in
                    // degrees measured on pixel deltas with Y down, as FillPie expects. The pie is
                    // centred on that direction: a direction of 30 with an opening of 60 sweeps
                    // from 0 to 60 degrees.
                    float rad = (float)Math.Sqrt((f.X - p.X) * (f.X - p.X) + (f.Y - p.Y) * (f.Y - p.Y));
                    float angle = (float)(Math.Atan2(f.Y - p.Y, f.X - p.X) * 180 / Math.PI);
                    // A handle within one pixel of the array draws no pie, since its direction
                    // would be meaningless.
                    if (rad > 1)
                    {
                        using (Brush b = new SolidBrush(Color.FromArgb(64, Color.Red)))
                        {
                            g.FillPie(b, p.X - rad, p.Y - rad, 2 * rad, 2 * rad, angle - 0.5f * array.OpeningAngle, array.OpeningAngle);
                        }
                        g.DrawLine(Pens.DarkGray, p, f);
                    }
                }
                // Only the selected array shows its focus handle, as the red dot that
                // panelLayout_MouseDown lets the user grab.
                if (array.ListOfArrayItem.Selected)
                {
                    g.FillEllipse(Brushes.Red, f.X - 4, f.Y - 4, 8, 8);
                }
                Bitmap icon = array.LayoutIcon;
                // The icon is drawn at its natural size, centred on the position. The label uses
                // the 1-based project index and sits just right of the icon.
                g.DrawImageUnscaled(icon, (int)(p.X - icon.Width / 2), (int)(p.Y - icon.Height / 2));
                g.DrawString((i + 1) + " " + array.Description, SBTools.SmallFontBold, Brushes.Black, p.X + icon.Width / 2 + 2, p.Y - icon.Height / 2);
            }
        }

        private RHArray arrayAt(Point pt)
        {
            // Searched from the last array down, the reverse of the drawing order, so where icons
            // overlap the one drawn on top wins.
            for (int i = project.ArrayCount - 1; i >= 0; i--)
            {
                RHArray array = project.getArray(i);
                if (!isPlaced(array) || array.LayoutIcon == null) continue;
                PointF p = toPixel(array.PosInBitmap);
                Size s = array.LayoutIcon.Size;
                // The hit box is the icon plus 2 pixels on each side, so a 32 by 32 icon accepts
                // clicks up to 18 pixels from its centre in x and y.
                if (Math.Abs(pt.X - p.X) <= s.Width / 2 + 2 && Math.Abs(pt.Y - p.Y) <= s.Height / 2 + 2) return array;
            }
            return null;
        }

        private void select(RHArray array)
        {
            // Selection is set through the list view items; a null array deselects every item.
            foreach (ListViewItem item in ListViewArrays.Items) item.Selected = item.Tag == array;
            if (array != null) array.ListOfArrayItem.Selected = true;
            panelLayout.Invalidate();
        }

        private void panelLayout_MouseDown(object sender, MouseEventArgs e)
        {
            if (project == null) return;
            RHArray selected = project.getSelectedArray();
            // The selected array's focus handle takes precedence over picking an array, within 5
            // pixels in x and y, and grabbing it keeps the current selection.
            if (e.Button == MouseButtons.Left && selected != null && isPlaced(selected))
            {
                PointF f = focusHandle(selected);
                if (Math.Abs(e.X - f.X) <= 5 && Math.Abs(e.Y - f.Y) <= 5)
                {
                    dragArray = selected;
                    dragFocus = true;
                    return;
                }
            }
            // A click on empty space deselects everything, and with the left button it also clears
            // dragArray, so no drag starts.
            RHArray array = arrayAt(e.Location);
            select(array);
            if (e.Button == MouseButtons.Left)
            {
                dragArray = array;
                dragFocus = false;
            }
            else if (e.Button == MouseButtons.Right && ContextMenuStripArrays != null)
            {
                // The first (hidden) entry carries the place where the menu was opened, for
                // arrays added from it.
                ContextMenuStripArrays.Items[0].Tag = toLayout(e.Location);
            }
        }

        private void panelLayout_MouseMove(object sender, MouseEventArgs e)
        {
            // Only left-button moves that follow a mouse down on an array or its handle change
            // anything.
            if (dragArray == null || e.Button != MouseButtons.Left) return;
            PointF p = toLayout(e.Location);
            if (dragFocus)
            {
                // Storing the cursor as an offset from the array turns the array while its
                // position stays put.
                dragArray.FocusPointInBitmap = new PointF(p.X - dragArray.PosInBitmap.X, p.Y - dragArray.PosInBitmap.Y);
            }
            else
            {
                // The array's position jumps to the cursor, so the click's offset inside the icon
                // is dropped on the first move.
                dragArray.PosInBitmap = p;
            }
            panelLayout.Invalidate();
        }

        private void panelLayout_DoubleClick(object sender, EventArgs e)
        {
            // MousePosition is in screen coordinates and is converted to the panel before
            // hit-testing.
            EditArray(arrayAt(panelLayout.PointToClient(MousePosition)));
        }

        private void EditArray(RHArray array)
        {
            FormBeamWare2 form = FindForm() as FormBeamWare2;
            // Editing is handed to the main form; outside a FormBeamWare2, or on empty space,
            // nothing happens.
            if (array != null && form != null) form.editArray(array);
        }

        private void panelLayout_DragDrop(object sender, DragEventArgs e)
        {
            RHArray array = (RHArray)e.Data.GetData(typeof(RHArray));
            if (array != null && project != null)
            {
                // DragEventArgs X and Y are screen coordinates and are converted to panel pixels
                // and then to layout coordinates. The drop point becomes the array's position even
                // if the array already had one.
                array.PosInBitmap = toLayout(panelLayout.PointToClient(new Point(e.X, e.Y)));
                select(array);
            }
        }

        #endregion
    }
}
