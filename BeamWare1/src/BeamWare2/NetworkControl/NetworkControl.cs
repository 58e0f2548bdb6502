/*
 * Draws a project's arrays as stacks of column bitmaps in a scrollable panel, next to a dockable
 * list of detected columns, and lets the user assign columns to array positions by dragging in the
 * panel, dragging from the list, or using a context menu. Painting and hit-testing share one
 * translation from getTransform, which centres an area ArrayCount*widthArray wide and
 * 4*heightColumn high. A drag lives in dragColumn, dragDelta and dragPosition: MouseDown or
 * DragOver starts it, Paint draws a ghost, and MouseUp, DragDrop or DragLeave ends it. The list's
 * docking layout and column widths are saved to and restored from a registry key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using Crownwood.Magic.Common;
using Crownwood.Magic.Docking;
using SB;
using BeamWare2.Objects;
using BeamWare2.Properties;
using BwBase;

namespace BeamWare2.NetworkControl
{
	public class NetworkControl : UserControl
	{
#region Constructor

		public NetworkControl()
		{
			// The bitmaps are set before InitializeComponent so they exist before any
			// designer-wired Paint or hit-test handler can use them.
			bitmapIC8           = Resources.Column_normal;
			bitmapIC8Marked     = Resources.Column_marked;
			bitmapIC8Off        = Resources.Column_off2;
			bitmapIC16          = Resources.Column16_normal;
			bitmapIC16Off       = Resources.Column16_off2;
			bitmapIC16Marked    = Resources.Column16_marked;

			InitializeComponent();

#region Create docking for the widgets
			// The docking manager hosts panelNetworkContainer as its inner area and docks the
			// column list on the right at 350x300.
			_networkDockingManager = new FixedDockingManager(panelDockingBasePanel, VisualStyle.IDE);
			_networkDockingManager.InnerControl = panelNetworkContainer;
			_networkDockingManager.ZoneMinMax = false;       
			_networkDockingManager.AutoResize = false;

			contentListOfColumns = new Content(_networkDockingManager, ListViewColumns,
				                               "Columns in Network");
			ListViewColumns.Dock = DockStyle.Fill;
			_networkDockingManager.Contents.Add(contentListOfColumns);
			WindowContent wcNetwork = _networkDockingManager.AddContentWithState(
				contentListOfColumns, State.DockRight);
			contentListOfColumns.HideButton = false;
			_networkDockingManager.ShowContent(contentListOfColumns);
			contentListOfColumns.DisplaySize = new Size(350,300);
			contentListOfColumns.FloatingSize = new Size(350, 300);
			contentListOfColumns.AutoHideSize = new Size(350,300);
#endregion

			// create images for list of columns
			{
				// Replaces the designer's image list with four generated 16x16 squares, so image
				// indices 0 to 3 mean offline, outdated, synchronized and not initialized, in that
				// order.
				imageListColumnStatus.Images.Clear();
				Color[] colors = new Color[] { RHProject.ColorOffline, RHProject.ColorOutdated,
					RHProject.ColorSynchronized, RHProject.ColorNotInitialized };
				for (int i = 0; i < colors.Length; i++)
				{
					// Each square is transparent outside a 14x14 fill starting at (1,1), framed by
					// four black lines along its edges.
					Bitmap bmp = new Bitmap(16,16);
					Graphics g = Graphics.FromImage(bmp);
					g.FillRectangle(Brushes.Transparent, 0, 0 ,16, 16);
					g.FillRectangle(new SolidBrush(colors[i]), 1, 1, 14, 14);
					g.DrawLine(Pens.Black, 1, 1, 14, 1);
					g.DrawLine(Pens.Black, 14, 1, 14, 14);
					g.DrawLine(Pens.Black, 1, 1, 1, 14);
					g.DrawLine(Pens.Black, 1, 14, 14, 14);

					imageListColumnStatus.Images.Add(bmp);
				}
			}
		}

		#endregion

		#region Migration
		public void saveLayoutToRegistry(Microsoft.Win32.RegistryKey key)
		{
			// When a layout reset was requested, the stored values are deleted rather than
			// written. Any exception, such as one from a value that does not exist, ends the
			// deletions quietly.
			if (FormBeamWare2.ResetLayoutFlag)
			{
				try
				{
					key.DeleteValue("NetworkDocking");
					for(int i = 0; i < ListViewColumns.Columns.Count; i++)
					{
						key.DeleteValue("ListOfColumns.Column[" + i.ToString() + "].Width");
					}
				}
				catch
				{
				}
			}
			else
			{
				// Hidden contents are shown again first, so the saved configuration includes them
				// in their normal state.
				showContents();
				byte[] config = _networkDockingManager.SaveConfigToArray();
				// The docking configuration is stored as one Base64 string, and each column width
				// as a separate value named by its index.
				key.SetValue("NetworkDocking", Convert.ToBase64String(config));
				for(int i = 0; i < ListViewColumns.Columns.Count; i++)
				{
					key.SetValue("ListOfColumns.Column[" + i.ToString()+"].Width", ListViewColumns.Columns[i].Width);
				}
			}
		}

		public void loadLayoutFromRegistry(Microsoft.Win32.RegistryKey key)
		{
			// An empty default means nothing was saved. Undecodable Base64 or a rejected
			// configuration is ignored and the current layout stays.
			string doc = key.GetValue("NetworkDocking", "").ToString();
			if (doc.Length > 0)
			{
				try
				{
					byte[] config = Convert.FromBase64String(doc);
					_networkDockingManager.LoadConfigFromArray(config);
				}
				catch
				{
				}
			}
			for(int i = 0; i < ListViewColumns.Columns.Count; i++)
			{
				// Each missing width falls back to the column's current width. The cast expects
				// the value to be stored as an integer.
				ListViewColumns.Columns[i].Width = (int)key.GetValue("ListOfColumns.Column[" + i.ToString()+"].Width", ListViewColumns.Columns[i].Width);
			}
		}

		/// <summary>
		/// Static, so one list is shared by every instance. It holds the contents hidden by
		/// hideContents and is null when nothing is pending.
		/// </summary>
		static List<Content> dockingStatus = null;

		public void hideContents()
		{
			// Only the first call in a hide/show pair records contents, so a second hide does not
			// overwrite the list before showContents restores it.
			if (dockingStatus == null)
			{
				dockingStatus = new List<Content>();
				for (int i = 0; i < _networkDockingManager.Contents.Count; i++)
				{
					// Only contents that are not docked, such as floating or auto-hidden ones, are
					// recorded and hidden.
					if (! _networkDockingManager.Contents[i].Docked)
					{
						dockingStatus.Add(_networkDockingManager.Contents[i]);
						_networkDockingManager.HideContent(_networkDockingManager.Contents[i]);
					}
				}
				// An empty list is reset to null so showContents has nothing to do.
				if (dockingStatus.Count == 0)
					dockingStatus = null;
			}
		}

		public void showContents() 
		{
			// Re-shows exactly the contents recorded by hideContents and then forgets them, so
			// repeated calls do nothing.
			if (dockingStatus != null)
			{
				for (int i = 0; i < dockingStatus.Count; i++)
				{
					_networkDockingManager.ShowContent(dockingStatus[i]);
				}
				dockingStatus = null;
			}
		}
		#endregion
		#region Properties
		public RHProject Project
		{
			get
			{
				return myProject;
			}
			set
			{
				// Setting the same project again does nothing. Otherwise the handler is moved from
				// the old project to the new one, so only the current project can trigger
				// repaints.
				if (myProject != value)
				{
					if (myProject != null)
					{
						myProject.ProjectNetworkViewChanged -= new SBSinglePropertyChangedEventHandler(OnProjectNetworkViewChanged);
					}
					myProject = value;
					if (myProject != null)
						myProject.ProjectNetworkViewChanged += new SBSinglePropertyChangedEventHandler(OnProjectNetworkViewChanged);
				}
			}
		}
		#endregion

		#region Handle Project Events
		public void OnProjectNetworkViewChanged(object sender)
		{
			// Both views read the project while painting, so both are redrawn on any network view
			// change.
			ListViewColumns.Invalidate();
			panelNetwork.Invalidate();
		}
		#endregion
		#region Drawing of Arrays
		/// <summary>
		/// expects the graphics object to be translated so that the origin point (0,0) 
		/// is at the center of the array, that will be drawn
		/// </summary>
		/// <param name="g"></param>
		/// <param name="index"></param>
		void drawArray(Graphics g, int index)
		{
			// With no project the panel stays blank. The caller has already translated g so this
			// array starts at x = 0.
			if (myProject == null)
				return;

 			// y translation
			int offsetY = 4 * heightColumn;

			// Slots are drawn upward from the bottom edge. offsetY starts at 4*heightColumn = 452
			// and drops by one slot height per drawn column.
			RHArray array = myProject.getArray(index);

			// draw the array name
			GraphicsContainer gc = g.BeginContainer();
			g.SmoothingMode = SmoothingMode.HighQuality;
			// The name is drawn from the bottom-left corner, rotated 270 degrees so it reads
			// upward. The container keeps this rotation off the column drawing.
			g.TranslateTransform(0, offsetY);
			g.RotateTransform(270);
			if (array.ListOfArrayItem.Selected)
			{
				// A bold name marks the array whose list item is selected.
				Font fontBoldFace = new Font(Font, FontStyle.Bold);
				g.DrawString(array.DescriptionWithType, fontBoldFace, Brushes.Black, 0, 0);
			}
			else
			{
				g.DrawString(array.DescriptionWithType, Font, Brushes.Black, 0, 0);
			}				
			g.EndContainer(gc);
			
			// draw the columns
			RHColumn[] columns = array.getColumns();

			for (int i = 0; i < columns.Length; i++)				
			{
				Bitmap bitmap;
				// An empty slot uses the off bitmap, a column whose list item is selected uses the
				// marked bitmap, and any other column uses the normal one.
				if (columns[i] == null)
				{
					bitmap = RHColumn.SelectBitmapForType(array.ColumnType, bitmapIC8Off, bitmapIC16Off);
				}
				else	if (columns[i].ListOfColumnsItem.Selected)
				{
					bitmap = RHColumn.SelectBitmapForType(array.ColumnType, bitmapIC8Marked, bitmapIC16Marked);
				}
				else
				{
					bitmap = RHColumn.SelectBitmapForType(array.ColumnType, bitmapIC8, bitmapIC16);
				}

				if (bitmap != null)
				{
					// heights differ...
					int increment = array.ColumnType == RHColumnType.IC8 ? heightColumn : 2 * heightColumn;

					// For IC8, entry 0 fills y 339 to 452 and entry 1 fills y 226 to 339. For the
					// other type, each slot is 226 high, so entry 0 fills y 226 to 452. This
					// matches the positions isMouseOverColumn computes.
					g.DrawImageUnscaled(bitmap, xOffsetImage, offsetY - increment);
					offsetY -= increment;
				}
			}
		}

		Matrix getTransform()
		{
			int panelNetworkHeight = 4 * heightColumn;
			// Has a side effect: AutoScrollMinSize becomes the drawing area plus a 20 pixel
			// margin, so scrollbars appear once the panel is smaller.
			int panelNetworkWidth = myProject.ArrayCount  * widthArray;
			panelNetwork.AutoScrollMinSize = new Size(panelNetworkWidth + 20, panelNetworkHeight + 20);

			Matrix m = new Matrix();

			// component-size is greater than minimum AutoScrollSize
			int width = panelNetwork.ClientSize.Width;
			// The client size is clamped up to the scroll minimum, so when scrolled the area is
			// centred within the larger scroll extent.
			if (width < panelNetwork.AutoScrollMinSize.Width)
			{
				width = panelNetwork.AutoScrollMinSize.Width;
			}
			int height = panelNetwork.ClientSize.Height;
			if (height < panelNetwork.AutoScrollMinSize.Height)
			{
				height = panelNetwork.AutoScrollMinSize.Height;
			}
			// Example: 3 arrays give 180x452 in a 691x498 client, so the origin moves to (255.5,
			// 23). AutoScrollPosition is zero or negative and then shifts it for scrolling.
			m.Translate(0.5f * (width - panelNetworkWidth), 0.5f * (height - panelNetworkHeight));
			m.Translate(panelNetwork.AutoScrollPosition.X, panelNetwork.AutoScrollPosition.Y);
			return m;
		}

		Matrix getTransformInverted()
		{
			Matrix m = getTransform();
			// The matrix only translates, so inverting it maps panel client points back into
			// network coordinates.
			m.Invert();
			return m;
		}

		// x, y: mouse position in panelNetwork client area
		// return: null if not on a column, arrayIndex, arrayPosition
		int[] isMouseOverColumn(int x, int y)
		{
			if (myProject == null)
				return null;

			Matrix m = getTransformInverted();
			PointF[] p = new PointF[] { new PointF(x, y) };
			m.TransformPoints(p);

			// Points outside the drawing area are not over any slot.
			if (p[0].X < 0 || p[0].X > myProject.ArrayCount  * widthArray || p[0].Y < 0 || p[0].Y> heightColumn * 4)
			{
				return null;
			}

			// find array
			int arrayIndex = (int)Math.Floor(p[0].X / widthArray);
			RHArray array = myProject.getArray(arrayIndex);

			// find horizontal position and filter out when in calculated column area
			int xc = (int)(p[0].X - arrayIndex * widthArray);
			// Only the strip of the column bitmap counts, from xOffsetImage to xOffsetImage plus
			// the IC8 bitmap width. Points on the name or in the gaps return null.
			if (xc < xOffsetImage || xc > xOffsetImage + bitmapIC8.Width)
			{
				return null;
			}
			// Position 1 is the bottom slot. With heightColumn 113, y = 400 gives floor 3 and
			// position 1, and y = 10 gives position 4. The bottom edge y = 452 gives 0, which the
			// range check rejects.
			int posInArray = 4 - (int)Math.Floor(p[0].Y / heightColumn);

			// adjust IC16 to PosInArray in Range 1-4
			if (array.ColumnType == RHColumnType.IC168)
			{
				// Maps the four 113-pixel bands onto two double-height slots: 1 and 2 become 1, 3
				// and 4 become 2, and 0 stays 0.
				posInArray = (int)Math.Ceiling(posInArray / 2.01);
			}

			// compare with array dimension
			if (posInArray < 1 || posInArray > RHArray.getColumnCount(array.ArrayType))
			{
				return null;
			}

			// find a column in project that is at that position
			int index = -1;
			// A linear search of the project's columns finds the one assigned to this array and
			// position.
			for (int i = 0; i < myProject.ColumnCount; i++)
			{
				RHColumn c = myProject.getColumn(i);
				if (c.Array == array && c.PosInArray == posInArray)
				{
					index = i;
					break;
				}
			}
			// return result (-1 if no column is at this position)
			return new int[] {arrayIndex, posInArray, index};
		}
		#endregion
		#region Networkpanel Events
		// repaint the whole background
		private void panelNetwork_Paint(object sender, PaintEventArgs e)
		{
			if (myProject == null)
				return;

			try 
			{
				// The hint checks, in order: no listed columns, no arrays, and no assigned column.
				// Only the first missing condition is shown.
				bool colsPresent = (ListViewColumns.Items.Count > 0);
				// show a hint if network panel has no columns
				if (! colsPresent)
				{
					labelHint.Text = "Scan the network for available columns. After this you can assign them to the arrays in this project.";
					labelHint.Visible = true;
				}
				else
				{
					if (myProject.ArrayCount == 0)
					{
						labelHint.Text = "Add arrays to your project. After this you can assign the available columns to these arrays.";
						labelHint.Visible = true;
					}
					else
					{// there are arrays and columns present
						// is at least one column assigned?
						bool assignedColPresent = false; 
						// The outer loop stops as soon as any array has a non-empty slot.
						for(int a = 0; (! assignedColPresent) && a < myProject.ArrayCount; a++)
						{
							RHColumn[] cols = myProject.getArray(a).getColumns();
							for (int i = 0; i < cols.Length; i++)
							{
								if (cols[i] != null)
								{
									assignedColPresent = true;
									break;
								}
							}
						}
						if (assignedColPresent)
						{
							// no hint necessary
							labelHint.Visible = false;
						}
						else
						{
							// hint drag column from list view ...
							labelHint.Text = "Drag a column from the list of columns into the appropriate position of an array.";
							labelHint.Visible = true;
						}
					}
				}

				e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
				// Sets the shared translation. Each array is drawn, then the origin moves
				// widthArray to the right for the next one.
				e.Graphics.Transform = getTransform();

				for (int i = 0; i < myProject.ArrayCount; i++)
				{
					drawArray(e.Graphics, i);
					e.Graphics.TranslateTransform(widthArray, 0);
				}

				// draw a ghost image if theere is a dragColumn selected
				if (dragColumn != null)
				{
					// not fully dragged, draw floating image
					e.Graphics.Transform = getTransform();
					// dragPosition is in network coordinates. Subtracting dragDelta keeps the
					// point where the column was grabbed under the pointer. This works because the
					// transform only translates, so client offsets and network offsets are the
					// same.
					e.Graphics.TranslateTransform(dragPosition.X - dragDelta.X, dragPosition.Y - dragDelta.Y);
					Bitmap bmp = null;
					if (dragColumn.ColumnType == RHColumnType.IC8)
					{
						bmp = bitmapIC8Marked;
					}
					else if (dragColumn.ColumnType == RHColumnType.IC168)
					{
						bmp = bitmapIC16Marked;
					}
					// The ghost bitmap is centred on the translated origin.
					e.Graphics.DrawImageUnscaled(bmp, - bmp.Width / 2, - bmp.Height / 2);
				}
			}
			catch 
			{
				// use this catch to avoid exceptions during generating of all this stuff...
			}
		}

		// event if you select a different listview item (column)
		private void listViewColumns_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The marked bitmaps follow list selection, so the panel must repaint.
			panelNetwork.Invalidate();
		}

		// move a column inside the network panel
		private void panelNetwork_MouseMove(object sender, MouseEventArgs e)
		{
			if (dragColumn != null)
			{
				// Starting to move the column unassigns it at once. Its old slot then counts as
				// free, so it can be dropped back there, and it is drawn only as the ghost.
				dragColumn.Array = null;
				setDragPosition(e.X, e.Y);
				int[] result = isMouseOverColumn(e.X, e.Y);
				// The move cursor appears only over a free slot in an array of the same column
				// type.
				if (result != null && result[2] < 0 && myProject.getArray(result[0]).ColumnType == dragColumn.ColumnType)
				{
					panelNetwork.Cursor = FormBeamWare2.CursorDropEffectMove;
				}
				else
				{
					panelNetwork.Cursor = FormBeamWare2.CursorDropEffectNone;
				}
			}
			else
			{
				panelNetwork.Cursor = Cursors.Default;
			}
		}

		// x, y: mouse position in panelNetwork client area
		private void setDragPosition(int x, int y)
		{
			PointF[] p = new PointF[] { new PointF(x, y) };
			Matrix m = getTransformInverted();
			m.TransformPoints(p);
			// Only a whole-pixel change repaints, so small sub-pixel mouse moves do not force
			// redraws.
			if (dragPosition.X != (int)p[0].X || dragPosition.Y != (int)p[0].Y)
			{
				dragPosition = new Point((int)p[0].X, (int)p[0].Y);
				panelNetwork.Invalidate();
			}
		}

		// start of dragging a column inside the network panel
		private void panelNetwork_MouseDown(object sender, MouseEventArgs e)
		{
			int[] result = isMouseOverColumn(e.X, e.Y);
			// Only a single left click starts a drag. A double click or other button leaves the
			// state unchanged, although the hit-test has already run.
			if (e.Button == MouseButtons.Left && e.Clicks == 1)
			{
				ListViewColumns.SelectedItems.Clear();
				if (result != null && result[2] >= 0)
				{
					dragColumn = myProject.getColumn(result[2]);
					Point center = getColumnCenter(result[0], result[1]);
					// dragDelta is the pointer's offset from the slot centre in client pixels, so
					// the ghost does not jump on the first move.
					dragDelta = new Point(e.X - center.X, e.Y - center.Y);
					setDragPosition(e.X, e.Y);
					// Selecting the list item makes the dragged column draw marked, and the list
					// follows the panel.
					myProject.getColumn(result[2]).ListOfColumnsItem.Selected = true;
				}
			}
		}

		// return: center of the column position in panelNetwork client area
		private Point getColumnCenter(int arrayIndex, int posInArray)
		{
			// Returns Point.Empty when the array's type has no bitmap.
			RHColumnType columnType = myProject.getArray(arrayIndex).ColumnType;
			Bitmap bitmap = RHColumn.SelectBitmapForType(columnType, bitmapIC8, bitmapIC16);
			if (bitmap == null)
			{
				return Point.Empty;
			}

			int x = arrayIndex * widthArray + xOffsetImage + bitmap.Width / 2;
			int y = 0;
			if (columnType == RHColumnType.IC8)
			{
				// Inverts the drawing layout. IC8 position 1 gives y = 339 + height/2. For the
				// other type, position 1 gives 226 + height/2 and position 2 gives height/2.
				y = (4 - posInArray) * heightColumn + bitmap.Height / 2;
			}
			else
			{
				y = (2 - posInArray) * 2 * heightColumn + bitmap.Height / 2;
			}

			PointF[] p = new PointF[] { new PointF(x, y) };
			Matrix m = getTransform();
			m.TransformPoints(p);
			// The result is in panel client coordinates, the same space as mouse events.
			return new Point((int)Math.Round(p[0].X), (int)Math.Round(p[0].Y));
		}
		
		// start of drag'n'drop from the columns/listview in direction of networkinterface
		private void listViewColumns_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// The RHColumn itself is the drag data, and panelNetwork_DragOver reads it back by
			// type.
			this.DoDragDrop((RHColumn)ListViewColumns.SelectedItems[0].Tag,DragDropEffects.Move);
		}

		// start of drag'n'drop from the networkinterface in direction of networkinterface
		private void panelNetwork_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Any effect is accepted on entry. DragOver narrows it once the pointer's slot is
			// known.
			e.Effect = DragDropEffects.All;
		}

		private void panelNetwork_DragOver(object sender, DragEventArgs e)
		{
			// Data that is not an RHColumn leaves the effect as it is and starts no ghost.
			RHColumn col = (RHColumn)e.Data.GetData(typeof(RHColumn));
			if (col != null)
			{
				// Drag event coordinates are screen coordinates and must be converted to client
				// coordinates before hit-testing.
				Point localPoint = panelNetwork.PointToClient(new Point(e.X, e.Y));
				int[] result = isMouseOverColumn(localPoint.X, localPoint.Y);
				if (result != null && result[2] < 0 && myProject.getArray(result[0]).ColumnType == col.ColumnType)
				{
					e.Effect = DragDropEffects.All;
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
				// set new position of dragColumn;
				col.Array = null;
				dragColumn = col;
				dragDelta = Point.Empty;
				setDragPosition(localPoint.X, localPoint.Y);
			}
		}

		private void panelNetwork_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{	
			if (dragColumn != null)
			{
				setDragPosition(e.X, e.Y);
				int[] result = isMouseOverColumn(e.X, e.Y);
				// Assigns only on a free slot of a matching type. Otherwise a column whose Array
				// was cleared during the move stays unassigned.
				if (result != null && result[2] < 0)
				{
					RHArray target = myProject.getArray(result[0]);
					if (target.ColumnType == dragColumn.ColumnType)
					{
						dragColumn.Array = myProject.getArray(result[0]);
						dragColumn.PosInArray = result[1];
					}
				}
			}
			// Clearing the drag state and repainting removes the ghost in every case.
			dragColumn = null;
			panelNetwork.Invalidate();
		}

		private void panelNetwork_DragDrop(object sender, DragEventArgs e)
		{
			// Converts the screen drop point and assigns to a free slot, then ends the drag as
			// MouseUp does.
			Point localPoint = panelNetwork.PointToClient(new Point(e.X, e.Y));
			int[] result = isMouseOverColumn(localPoint.X, localPoint.Y);
			if (result != null && result[2] < 0)
			{
				dragColumn.Array = myProject.getArray(result[0]);
				dragColumn.PosInArray = result[1];
			}
			dragColumn = null;
			panelNetwork.Invalidate();
		}

		private void panelNetwork_DragLeave(Object sender, EventArgs e)
		{
			// Leaving the panel drops the ghost. A column unassigned by DragOver stays unassigned.
			dragColumn = null;
			panelNetwork.Invalidate();
		}
		#endregion

		/// <summary>
		/// Designer container for the image list and context menu, disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region context menu events
		private void contextMenuStripColumn_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// build a context menu for assign an autodetected column
			// no column selected: disable whole assignments
			if (ListViewColumns.SelectedItems.Count == 1)
			{
				RHColumn col = (RHColumn)ListViewColumns.SelectedItems[0].Tag;
				initializeColumnToolStripMenuItem.Enabled = col.IsOnline && col.OnlineData.IsCompatible;
				// The wording switches to re-initialization when the action is enabled and the
				// column has an identifier of zero or more.
				initializeColumnToolStripMenuItem.Text = (initializeColumnToolStripMenuItem.Enabled && col.Identifier >= 0) ? "Re-&Initialize Column" : "&Initialize Column";
				testToneToolStripMenuItem.Enabled = col.IsOnline;
				testToneToolStripMenuItem.Tag = col;
				assignToArrayToolStripMenuItem.Enabled = Project.ArrayCount > 0;
				// The clicked column is kept in this item's Tag, where unassignMenuItem_Click and
				// positionMenuItem_Click read it back.
				assignToArrayToolStripMenuItem.Tag = col;
				// Removal is allowed only for columns that are offline and unassigned. Its Tag is
				// set only in that case.
				removeToolStripMenuItem.Enabled = col.IsOnline == false && col.Array == null;
				if (removeToolStripMenuItem.Enabled)
				{
					removeToolStripMenuItem.Tag =  col;
				}
				// create entries for arrays
				assignToArrayToolStripMenuItem.DropDownItems.Clear();
				for (int a = 0; a < Project.ArrayCount; a++)
				{
					RHArray array = Project.getArray(a);
					ToolStripMenuItem ni = new ToolStripMenuItem(array.DescriptionWithType);
					// The array's ID is used as the item name.
					ni.Name = array.ID.ToString();
					ni.Enabled = col.ColumnType == array.ColumnType;
					RHColumn[] cols = array.getColumns();

					// show positions, if array is complete or column is different type,
					// ignore complete arrays
					bool complete = true;
					// Positions are listed from the highest down, matching the bottom-to-top
					// drawing. Example: four slots appear as Position 4 down to Position 1.
					for (int c = cols.Length - 1; c >= 0; c--)
					{
						string p = System.String.Format("Position &{0}", c + 1);
						p += cols[c] == null ? "" : " (ICID "+cols[c].IdentifierStr+")";
						ToolStripMenuItem np = new ToolStripMenuItem(p);
						np.Tag = new ArrayAndPosition(array, c + 1);
						// A free slot is clickable only if the array type matches. An occupied
						// slot is shown checked and disabled, with the occupant's identifier.
						if (cols[c] == null)
						{
							complete = false;
							if (array.ColumnType == col.ColumnType)
								np.Click += new EventHandler(positionMenuItem_Click);
							else
								np.Enabled = false;
						}
						else
						{
							np.Enabled = false;
							np.Checked = true;
						}
						ni.DropDownItems.Add(np);
					}
					assignToArrayToolStripMenuItem.DropDownItems.Add(ni);
					// A full array is disabled as a whole, as is one whose type differs from the
					// column.
					if (complete)
					{
						ni.Enabled = false;
					}
				}
				assignToArrayToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());
				// items for unassignment
				ToolStripMenuItem un = new ToolStripMenuItem("&Unassign");
				// Unassign is offered only when the column has an array.
				if (col.Array != null)
					un.Click += new EventHandler(unassignMenuItem_Click);
				else
					un.Enabled = false;
				assignToArrayToolStripMenuItem.DropDownItems.Add(un);
			}
			else
			{
				assignToArrayToolStripMenuItem.Enabled = false;
				testToneToolStripMenuItem.Enabled = false;
				initializeColumnToolStripMenuItem.Enabled = false;
				removeToolStripMenuItem.Enabled = false;
			}
		}

		private void unassignMenuItem_Click(object sender, EventArgs e)
		{
			RHColumn col = (RHColumn)assignToArrayToolStripMenuItem.Tag;
			col.Array = null;
		}

		private void positionMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem ni = (ToolStripMenuItem) sender;
			ArrayAndPosition ap = (ArrayAndPosition) ni.Tag;
			RHColumn col = (RHColumn)assignToArrayToolStripMenuItem.Tag;
			// Assigns the column through SetArrayAndPosition, using the 1-based position in the
			// item's ArrayAndPosition tag.
			col.SetArrayAndPosition(ap.array, ap.posInArray);
		}

		private void testToneToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem mi = (ToolStripMenuItem)sender;
			RHColumn col = (RHColumn) mi.Tag;
			FormTestTone f = new FormTestTone();
			// The dialog works on the column's online data, so the item is enabled only when the
			// column is online.
			f.TargetColumn = col.OnlineData;
			f.ShowDialog(this);
		}

		private void removeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem mi = (ToolStripMenuItem)sender;
			RHColumn col = (RHColumn)mi.Tag;
			// The state is checked again because the column may have changed since the menu
			// opened.
			if (col.IsOnline == false && col.Array == null)
			{
				if (MessageBox.Show(this, "Do you really want to remove the selected Column from project?\n(It will reappear if it is detected by Network-Scan)", FormBeamWare2.PROGRAMMNAMEVERSION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					Project.removeColumn(col);
				}
			}
		}

		private void viewToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			// Keeps the check mark in step with the docked list's real visibility.
			listOfColumnsToolStripMenuItem.Checked = contentListOfColumns.Visible;
		}

		private void listOfColumnsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (contentListOfColumns.Visible)
			{
				_networkDockingManager.HideContent(contentListOfColumns);
			}
			else
			{
				_networkDockingManager.ShowContent(contentListOfColumns);
			}
		}

		private void initializeColumnToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (ListViewColumns.SelectedItems.Count > 0)
			{
				RHColumn col = (RHColumn)ListViewColumns.SelectedItems[0].Tag;
				// ask if we realy want to complete reinitialize this column
				if (col.Identifier != 0 && MessageBox.Show(this, "A new ICID will be assigned to the selected column and\nyou will have to re-assign this column in all existing projects using it.\nA re-initialization is only useful, if you erroneously assigned\na wrong column-type before.\n\nDo you really want to re-initialize this column?", FormBeamWare2.PROGRAMMNAMEVERSION, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
				{
					return;
				}
				FormInitializer fi = new FormInitializer(col);
				fi.ShowDialog(this);
			}
		}
		#endregion
		private void resetLayoutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Only sets the flag. The stored layout is deleted the next time saveLayoutToRegistry
			// runs.
			FormBeamWare2.ResetLayoutFlag = true;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases designer components only on an explicit dispose, then lets the base class
			// clean up.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkControl));
			System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Unassigned Columns", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Unassigned Columns", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewGroup listViewGroup3 = new System.Windows.Forms.ListViewGroup("Unassigned Columns", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewGroup listViewGroup4 = new System.Windows.Forms.ListViewGroup("Unassigned Columns", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewGroup listViewGroup5 = new System.Windows.Forms.ListViewGroup("Unassigned Columns", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewGroup listViewGroup6 = new System.Windows.Forms.ListViewGroup("Main Array (IC32)", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewGroup listViewGroup7 = new System.Windows.Forms.ListViewGroup("First Balcony (IC16)", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "B4:23:48:16",
            "3",
            "online, up-to-date"}, 0);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "B4:23:40:23",
            "2",
            "online, outdated"}, 0);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
            "B4:23:43:43",
            "1",
            "online"}, 0);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new string[] {
            "B4:23:42:01",
            "-",
            "online"}, 0);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new string[] {
            "B4:23:40:40",
            "1",
            "offline"}, 1);
			this.imageListColumnStatus = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuStripColumn = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.assignToArrayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.array1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.position4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.position3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.position2AvailableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.position1AvailableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.unassignToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.testToneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.initializeColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStripView = new System.Windows.Forms.MenuStrip();
			this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.listOfColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.resetLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.panelDockingBasePanel = new SB.TransparentPanel();
			this.panelNetworkContainer = new System.Windows.Forms.Panel();
			this.labelHint = new System.Windows.Forms.Label();
			this.ListViewColumns = new BeamWare2.NetworkControl.ColumnListView();
			this.columnHeaderColumnID = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderPosInArray = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderStatus = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderHWID = new System.Windows.Forms.ColumnHeader();
			this.panelNetwork = new SB.TransparentPanel();
			this.columnHeaderPort = new System.Windows.Forms.ColumnHeader();
			this.contextMenuStripColumn.SuspendLayout();
			this.menuStripView.SuspendLayout();
			this.panelDockingBasePanel.SuspendLayout();
			this.panelNetworkContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageListColumnStatus
			// 
			this.imageListColumnStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListColumnStatus.ImageStream")));
			this.imageListColumnStatus.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListColumnStatus.Images.SetKeyName(0, "green.gif");
			this.imageListColumnStatus.Images.SetKeyName(1, "rot.gif");
			this.imageListColumnStatus.Images.SetKeyName(2, "blue.gif");
			// 
			// contextMenuStripColumn
			// 
			this.contextMenuStripColumn.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.assignToArrayToolStripMenuItem,
            this.removeToolStripMenuItem,
            this.toolStripMenuItem2,
            this.testToneToolStripMenuItem,
            this.toolStripMenuItem3,
            this.initializeColumnToolStripMenuItem});
			this.contextMenuStripColumn.Name = "contextMenuStripColumn";
			this.contextMenuStripColumn.Size = new System.Drawing.Size(163, 104);
			this.contextMenuStripColumn.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripColumn_Opening);
			// 
			// assignToArrayToolStripMenuItem
			// 
			this.assignToArrayToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.array1ToolStripMenuItem,
            this.toolStripMenuItem1,
            this.unassignToolStripMenuItem});
			this.assignToArrayToolStripMenuItem.Name = "assignToArrayToolStripMenuItem";
			this.assignToArrayToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
			this.assignToArrayToolStripMenuItem.Text = "&Assign to Array";
			// 
			// array1ToolStripMenuItem
			// 
			this.array1ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.position4ToolStripMenuItem,
            this.position3ToolStripMenuItem,
            this.position2AvailableToolStripMenuItem,
            this.position1AvailableToolStripMenuItem});
			this.array1ToolStripMenuItem.Name = "array1ToolStripMenuItem";
			this.array1ToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
			this.array1ToolStripMenuItem.Text = "Array 1";
			// 
			// position4ToolStripMenuItem
			// 
			this.position4ToolStripMenuItem.Name = "position4ToolStripMenuItem";
			this.position4ToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
			this.position4ToolStripMenuItem.Text = "Position &4 = available";
			// 
			// position3ToolStripMenuItem
			// 
			this.position3ToolStripMenuItem.Name = "position3ToolStripMenuItem";
			this.position3ToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
			this.position3ToolStripMenuItem.Text = "Position &3 = 12:34:56:78";
			// 
			// position2AvailableToolStripMenuItem
			// 
			this.position2AvailableToolStripMenuItem.Name = "position2AvailableToolStripMenuItem";
			this.position2AvailableToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
			this.position2AvailableToolStripMenuItem.Text = "Position &2 = available";
			// 
			// position1AvailableToolStripMenuItem
			// 
			this.position1AvailableToolStripMenuItem.Name = "position1AvailableToolStripMenuItem";
			this.position1AvailableToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
			this.position1AvailableToolStripMenuItem.Text = "Position &1 = available";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(125, 6);
			// 
			// unassignToolStripMenuItem
			// 
			this.unassignToolStripMenuItem.Name = "unassignToolStripMenuItem";
			this.unassignToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
			this.unassignToolStripMenuItem.Text = "Unassign";
			// 
			// removeToolStripMenuItem
			// 
			this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
			this.removeToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
			this.removeToolStripMenuItem.Text = "&Remove ...";
			this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(159, 6);
			// 
			// testToneToolStripMenuItem
			// 
			this.testToneToolStripMenuItem.Name = "testToneToolStripMenuItem";
			this.testToneToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
			this.testToneToolStripMenuItem.Text = "&Test Tone";
			this.testToneToolStripMenuItem.Click += new System.EventHandler(this.testToneToolStripMenuItem_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(159, 6);
			// 
			// initializeColumnToolStripMenuItem
			// 
			this.initializeColumnToolStripMenuItem.Name = "initializeColumnToolStripMenuItem";
			this.initializeColumnToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
			this.initializeColumnToolStripMenuItem.Text = "&Initialize Column";
			this.initializeColumnToolStripMenuItem.Click += new System.EventHandler(this.initializeColumnToolStripMenuItem_Click);
			// 
			// menuStripView
			// 
			this.menuStripView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewToolStripMenuItem});
			this.menuStripView.Location = new System.Drawing.Point(0, 0);
			this.menuStripView.Name = "menuStripView";
			this.menuStripView.Size = new System.Drawing.Size(691, 24);
			this.menuStripView.TabIndex = 2;
			this.menuStripView.Text = "menuStrip1";
			this.menuStripView.Visible = false;
			// 
			// viewToolStripMenuItem
			// 
			this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.listOfColumnsToolStripMenuItem,
            this.toolStripMenuItem4,
            this.resetLayoutToolStripMenuItem});
			this.viewToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
			this.viewToolStripMenuItem.Text = "&View";
			this.viewToolStripMenuItem.DropDownOpening += new System.EventHandler(this.viewToolStripMenuItem_DropDownOpening);
			// 
			// listOfColumnsToolStripMenuItem
			// 
			this.listOfColumnsToolStripMenuItem.Name = "listOfColumnsToolStripMenuItem";
			this.listOfColumnsToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
			this.listOfColumnsToolStripMenuItem.Text = "&List of Columns";
			this.listOfColumnsToolStripMenuItem.Click += new System.EventHandler(this.listOfColumnsToolStripMenuItem_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(154, 6);
			// 
			// resetLayoutToolStripMenuItem
			// 
			this.resetLayoutToolStripMenuItem.Name = "resetLayoutToolStripMenuItem";
			this.resetLayoutToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
			this.resetLayoutToolStripMenuItem.Text = "&Reset Layout";
			this.resetLayoutToolStripMenuItem.Click += new System.EventHandler(this.resetLayoutToolStripMenuItem_Click);
			// 
			// panelDockingBasePanel
			// 
			this.panelDockingBasePanel.Controls.Add(this.panelNetworkContainer);
			this.panelDockingBasePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelDockingBasePanel.Location = new System.Drawing.Point(0, 0);
			this.panelDockingBasePanel.Name = "panelDockingBasePanel";
			this.panelDockingBasePanel.Size = new System.Drawing.Size(691, 498);
			this.panelDockingBasePanel.TabIndex = 15;
			// 
			// panelNetworkContainer
			// 
			this.panelNetworkContainer.Controls.Add(this.labelHint);
			this.panelNetworkContainer.Controls.Add(this.ListViewColumns);
			this.panelNetworkContainer.Controls.Add(this.panelNetwork);
			this.panelNetworkContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelNetworkContainer.Location = new System.Drawing.Point(0, 0);
			this.panelNetworkContainer.Name = "panelNetworkContainer";
			this.panelNetworkContainer.Size = new System.Drawing.Size(691, 498);
			this.panelNetworkContainer.TabIndex = 14;
			// 
			// labelHint
			// 
			this.labelHint.BackColor = System.Drawing.SystemColors.Info;
			this.labelHint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelHint.Location = new System.Drawing.Point(18, 23);
			this.labelHint.Name = "labelHint";
			this.labelHint.Size = new System.Drawing.Size(125, 86);
			this.labelHint.TabIndex = 13;
			this.labelHint.Text = "labelHint";
			this.labelHint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ListViewColumns
			// 
			this.ListViewColumns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderColumnID,
            this.columnHeaderPosInArray,
            this.columnHeaderStatus,
            this.columnHeaderType,
            this.columnHeaderHWID,
            this.columnHeaderPort});
			this.ListViewColumns.ContextMenuStrip = this.contextMenuStripColumn;
			this.ListViewColumns.FullRowSelect = true;
			listViewGroup1.Header = "Unassigned Columns";
			listViewGroup1.Name = null;
			listViewGroup2.Header = "Unassigned Columns";
			listViewGroup2.Name = null;
			listViewGroup3.Header = "Unassigned Columns";
			listViewGroup3.Name = null;
			listViewGroup4.Header = "Unassigned Columns";
			listViewGroup4.Name = null;
			listViewGroup5.Header = "Unassigned Columns";
			listViewGroup5.Name = null;
			listViewGroup6.Header = "Main Array (IC32)";
			listViewGroup6.Name = "GroupMainArray";
			listViewGroup7.Header = "First Balcony (IC16)";
			listViewGroup7.Name = "GroupFirstBalcony";
			this.ListViewColumns.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2,
            listViewGroup3,
            listViewGroup4,
            listViewGroup5,
            listViewGroup6,
            listViewGroup7});
			this.ListViewColumns.HideSelection = false;
			listViewItem1.Group = listViewGroup6;
			listViewItem2.Group = listViewGroup6;
			listViewItem3.Group = listViewGroup6;
			listViewItem5.Group = listViewGroup7;
			this.ListViewColumns.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5});
			this.ListViewColumns.Location = new System.Drawing.Point(191, 42);
			this.ListViewColumns.MinimumSize = new System.Drawing.Size(200, 200);
			this.ListViewColumns.MultiSelect = false;
			this.ListViewColumns.Name = "ListViewColumns";
			this.ListViewColumns.Size = new System.Drawing.Size(294, 223);
			this.ListViewColumns.SmallImageList = this.imageListColumnStatus;
			this.ListViewColumns.TabIndex = 1;
			this.ListViewColumns.UseCompatibleStateImageBehavior = false;
			this.ListViewColumns.View = System.Windows.Forms.View.Details;
			this.ListViewColumns.SelectedIndexChanged += new System.EventHandler(this.listViewColumns_SelectedIndexChanged);
			this.ListViewColumns.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listViewColumns_ItemDrag);
			// 
			// columnHeaderColumnID
			// 
			this.columnHeaderColumnID.Text = "Column-ID";
			this.columnHeaderColumnID.Width = 127;
			// 
			// columnHeaderPosInArray
			// 
			this.columnHeaderPosInArray.Text = "Pos.";
			this.columnHeaderPosInArray.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeaderPosInArray.Width = 34;
			// 
			// columnHeaderStatus
			// 
			this.columnHeaderStatus.Text = "Status";
			this.columnHeaderStatus.Width = 110;
			// 
			// columnHeaderType
			// 
			this.columnHeaderType.Text = "Type";
			// 
			// columnHeaderHWID
			// 
			this.columnHeaderHWID.Text = "HW-ID";
			this.columnHeaderHWID.Width = 50;
			// 
			// panelNetwork
			// 
			this.panelNetwork.AllowDrop = true;
			this.panelNetwork.AutoScroll = true;
			this.panelNetwork.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelNetwork.ContextMenuStrip = this.contextMenuStripColumn;
			this.panelNetwork.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelNetwork.Location = new System.Drawing.Point(0, 0);
			this.panelNetwork.Name = "panelNetwork";
			this.panelNetwork.Size = new System.Drawing.Size(691, 498);
			this.panelNetwork.TabIndex = 0;
			this.panelNetwork.Paint += new System.Windows.Forms.PaintEventHandler(this.panelNetwork_Paint);
			this.panelNetwork.DragOver += new System.Windows.Forms.DragEventHandler(this.panelNetwork_DragOver);
			this.panelNetwork.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelNetwork_MouseMove);
			this.panelNetwork.DragDrop += new System.Windows.Forms.DragEventHandler(this.panelNetwork_DragDrop);
			this.panelNetwork.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelNetwork_MouseDown);
			this.panelNetwork.Resize += new System.EventHandler(this.panelNetwork_Resized);
			this.panelNetwork.DragLeave += new System.EventHandler(this.panelNetwork_DragLeave);
			this.panelNetwork.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelNetwork_MouseUp);
			this.panelNetwork.DragEnter += new System.Windows.Forms.DragEventHandler(this.panelNetwork_DragEnter);
			// 
			// columnHeaderPort
			// 
			this.columnHeaderPort.Text = "Port";
			this.columnHeaderPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// NetworkControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelDockingBasePanel);
			this.Controls.Add(this.menuStripView);
			this.Name = "NetworkControl";
			this.Size = new System.Drawing.Size(691, 498);
			this.contextMenuStripColumn.ResumeLayout(false);
			this.menuStripView.ResumeLayout(false);
			this.menuStripView.PerformLayout();
			this.panelDockingBasePanel.ResumeLayout(false);
			this.panelNetworkContainer.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void panelNetwork_Resized(Object sender, EventArgs e)
		{
			// Centring depends on the client size, so any resize moves the drawing and needs a
			// repaint.
			panelNetwork.Invalidate();
		}

		private SB.FixedDockingManager _networkDockingManager;
		private Content contentListOfColumns;

		/// <summary>
		/// widthArray is the horizontal pitch per array, heightColumn is one IC8 slot with four
		/// stacked per array, and xOffsetImage is the column bitmap's left inset within an array.
		/// </summary>
		int widthArray = 60;
		int heightColumn = 113;
		int xOffsetImage = 15;
		RHProject myProject;
		public ColumnListView ListViewColumns;

		private Bitmap bitmapIC8 ;
		private Bitmap bitmapIC8Marked ;
		private Bitmap bitmapIC8Off;
		private Bitmap bitmapIC16;
		private Bitmap bitmapIC16Off;
		private Bitmap bitmapIC16Marked ;

		/// <summary>
		/// dragColumn is non-null only while a drag is active. dragDelta is the client-pixel grab
		/// offset from the slot centre, and dragPosition is the pointer in network coordinates.
		/// </summary>
		private RHColumn dragColumn = null;
		private Point dragDelta = Point.Empty;
		private Point dragPosition = Point.Empty;
		private TransparentPanel panelNetwork;
#region context menu
		/// <summary>
		/// Tag payload for a position menu item: the target array and a 1-based position.
		/// </summary>
		public class ArrayAndPosition
		{
			public ArrayAndPosition(RHArray myArray, int myPosInArray)
			{
				array = myArray;
				posInArray = myPosInArray;
			}
			public RHArray array;
			public int posInArray;
		}
		private System.Windows.Forms.ContextMenuStrip contextMenuStripColumn;
		private ToolStripMenuItem assignToArrayToolStripMenuItem;
		private ToolStripMenuItem array1ToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem unassignToolStripMenuItem;
		private ToolStripMenuItem position4ToolStripMenuItem;
		private ToolStripMenuItem position3ToolStripMenuItem;
		private ToolStripMenuItem position2AvailableToolStripMenuItem;
		private ToolStripMenuItem position1AvailableToolStripMenuItem;
		private System.Windows.Forms.ColumnHeader columnHeaderColumnID;
		private System.Windows.Forms.ColumnHeader columnHeaderPosInArray;
		private System.Windows.Forms.ColumnHeader columnHeaderHWID;
		private System.Windows.Forms.ImageList imageListColumnStatus;
		private System.Windows.Forms.ColumnHeader columnHeaderStatus;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem testToneToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem3;
		private ToolStripMenuItem initializeColumnToolStripMenuItem;
		private ToolStripMenuItem removeToolStripMenuItem;
		private ToolStripMenuItem viewToolStripMenuItem;
		private ToolStripMenuItem listOfColumnsToolStripMenuItem;
		/// <summary>
		/// Public and hidden here. Its View item uses MergeAction.Replace when merged into another
		/// menu strip.
		/// </summary>
		public MenuStrip menuStripView;
		private System.Windows.Forms.ColumnHeader columnHeaderType;
		private ToolStripSeparator toolStripMenuItem4;
		private ToolStripMenuItem resetLayoutToolStripMenuItem;
		private System.Windows.Forms.Label labelHint;
		private System.Windows.Forms.Panel panelNetworkContainer;
		private TransparentPanel panelDockingBasePanel;
		private System.Windows.Forms.ColumnHeader columnHeaderPort;
#endregion
	}
}
