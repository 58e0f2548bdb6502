using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using BeamWare1;
using BeamWare2.Communication;
using BeamWare2.NetworkControl;
using BwBase;

namespace BeamWare2.Objects
{
    /// <summary>
    /// A BeamWare II project: the arrays with their settings, the columns found in the network and
    /// their assignment to arrays, and the layout bitmap the arrays are placed on.
    /// </summary>
    public class RHProject
    {
        public static Color ColorOffline = Color.LightGray;
        public static Color ColorOutdated = Color.Orange;
        public static Color ColorSynchronized = Color.LimeGreen;
        public static Color ColorNotInitialized = Color.Yellow;

        public const string DefaultFilename = "New Project.bw2";

        private List<RHArray> arrays = new List<RHArray>();
        private List<RHColumn> columns = new List<RHColumn>();
        private ListView listViewArrays;
        private ColumnListView listViewColumns;
        private ListViewGroup unassignedColumnsGroup = new ListViewGroup("Unassigned Columns");
        private Bitmap layoutBitmap;
        private RectangleF layoutBitmapBounds;
        private string filename = DefaultFilename;
        private bool hasValidFilename = false;

        public string Title = "";
        public string Author = "";
        public string Notes = "";

        /// <summary>
        /// While above zero, SBPropertyChangedEvent is not raised.
        /// </summary>
        public int SuspendEvents = 0;

        /// <summary>
        /// The project as last saved or loaded, to tell whether it was changed since.
        /// </summary>
        public SBProperties SavedProjectData;

        public event SBPropertyChangedEventHandler SBPropertyChangedEvent;
        public event SBSinglePropertyChangedEventHandler ProjectNetworkViewChanged;

        #region files

        public string Filename
        {
            get { return filename; }
            set
            {
                hasValidFilename = true;
                if (filename != value)
                {
                    filename = value;
                    RaiseSBPropertyChangedEvent("Filename");
                }
            }
        }

        public string FilenameBase
        {
            get { return Path.GetFileName(filename); }
        }

        /// <summary>
        /// False for a new project until it is saved or loaded under a name.
        /// </summary>
        public bool HasValidFilename
        {
            get { return hasValidFilename; }
        }

        /// <summary>
        /// Writes the project under basename: title, author, notes, the layout bitmap (PNG) and its
        /// bounds, then arrays and columns.
        /// </summary>
        public void addProperties(ref SBProperties data, string basename)
        {
            data.setValue(basename + ".Title", Title);
            data.setValue(basename + ".Author", Author);
            data.setValue(basename + ".Notes", Notes);
            if (layoutBitmap != null)
            {
                MemoryStream ms = new MemoryStream();
                layoutBitmap.Save(ms, ImageFormat.Png);
                data.setValue(basename + ".LayoutBitmap", Convert.ToBase64String(ms.ToArray()));
            }
            data.setValue(basename + ".LayoutBitmapBounds.X", layoutBitmapBounds.X);
            data.setValue(basename + ".LayoutBitmapBounds.Y", layoutBitmapBounds.Y);
            data.setValue(basename + ".LayoutBitmapBounds.Width", layoutBitmapBounds.Width);
            data.setValue(basename + ".LayoutBitmapBounds.Height", layoutBitmapBounds.Height);
            data.setValue(basename + ".ArrayCount", arrays.Count);
            for (int i = 0; i < arrays.Count; i++)
            {
                arrays[i].addProperties(ref data, basename + ".Array[" + i + "]");
            }
            data.setValue(basename + ".ColumnCount", columns.Count);
            for (int i = 0; i < columns.Count; i++)
            {
                RHColumn c = columns[i];
                string key = basename + ".Column[" + i + "]";
                data.setValue(key + ".Identifier", c.Identifier.ToString());
                data.setValue(key + ".HardwareID", c.HardwareID);
                data.setValue(key + ".COMPort", c.COMPort);
                data.setValue(key + ".ColumnType", (int)c.ColumnType);
                data.setValue(key + ".ArrayID", c.Array == null ? "" : c.Array.ID.ToString());
                data.setValue(key + ".PosInArray", c.PosInArray);
            }
        }

        /// <summary>
        /// Replaces the project with the one written by addProperties.
        /// </summary>
        public void loadProperties(SBProperties data, string basename)
        {
            Clear();
            Title = data.getValue(basename + ".Title", "");
            Author = data.getValue(basename + ".Author", "");
            Notes = data.getValue(basename + ".Notes", "");
            string bitmap = data.getValue(basename + ".LayoutBitmap", "");
            if (bitmap.Length > 0)
            {
                Bitmap bmp = new Bitmap(new MemoryStream(Convert.FromBase64String(bitmap)));
                SetBitmap(bmp, new RectangleF(data.getValue(basename + ".LayoutBitmapBounds.X", 0f), data.getValue(basename + ".LayoutBitmapBounds.Y", 0f),
                    data.getValue(basename + ".LayoutBitmapBounds.Width", (float)bmp.Width), data.getValue(basename + ".LayoutBitmapBounds.Height", (float)bmp.Height)));
            }
            loadArraysAndColumns(data, basename);
        }

        /// <summary>
        /// Adds the arrays and columns written by addProperties to this project.
        /// </summary>
        public void loadArraysAndColumns(SBProperties data, string basename)
        {
            int arrayCount = data.getValue(basename + ".ArrayCount", 0);
            for (int i = 0; i < arrayCount; i++)
            {
                RHArray array = new RHArray(this);
                array.loadProperties(data, basename + ".Array[" + i + "]");
                addArray(array);
            }
            int columnCount = data.getValue(basename + ".ColumnCount", 0);
            for (int i = 0; i < columnCount; i++)
            {
                string key = basename + ".Column[" + i + "]";
                RHColumn c = new RHColumn(this);
                c.Identifier = uint.Parse(data.getValue(key + ".Identifier", "0"));
                c.HardwareID = data.getValue(key + ".HardwareID", -1);
                c.COMPort = data.getValue(key + ".COMPort", "");
                c.ColumnType = (RHColumnType)data.getValue(key + ".ColumnType", 0);
                string arrayID = data.getValue(key + ".ArrayID", "");
                if (arrayID.Length > 0)
                {
                    c.SetArrayAndPosition(getArray(uint.Parse(arrayID)), data.getValue(key + ".PosInArray", 0));
                }
                addColumn(c);
            }
        }

        /// <summary>
        /// Empties the project: no arrays, no columns, the default bitmap and no file name.
        /// </summary>
        public void Clear()
        {
            SuspendEvents++;
            for (int i = arrays.Count - 1; i >= 0; i--) removeArray(arrays[i]);
            for (int i = columns.Count - 1; i >= 0; i--) removeColumnAt(i);
            Title = "";
            Author = "";
            Notes = "";
            if (FormBeamWare2.DefaultBitmap != null)
            {
                SetBitmap(FormBeamWare2.DefaultBitmap, new RectangleF(0, 0, FormBeamWare2.DefaultBitmap.Width, FormBeamWare2.DefaultBitmap.Height));
            }
            Filename = DefaultFilename;
            hasValidFilename = false;
            SuspendEvents--;
            RaiseSBPropertyChangedEvent("Filename");
            RaiseNetworkViewChanged();
        }

        #endregion

        #region layout

        public Bitmap LayoutBitmap
        {
            get { return layoutBitmap; }
        }

        /// <summary>
        /// The layout area the bitmap shows, in the units of the arrays' positions in the bitmap
        /// (Y grows upward).
        /// </summary>
        public RectangleF LayoutBitmapBounds
        {
            get { return layoutBitmapBounds; }
        }

        public void SetBitmap(Bitmap bmp, RectangleF bounds)
        {
            layoutBitmap = bmp;
            layoutBitmapBounds = bounds;
            RaiseSBPropertyChangedEvent("LayoutBitmap");
        }

        #endregion

        #region arrays

        public int ArrayCount
        {
            get { return arrays.Count; }
        }

        /// <summary>
        /// The array at an index, or null for an index out of range.
        /// </summary>
        public RHArray getArray(int index)
        {
            return index >= 0 && index < arrays.Count ? arrays[index] : null;
        }

        /// <summary>
        /// The array with this ID, or null.
        /// </summary>
        public RHArray getArray(uint id)
        {
            return arrays.Find(a => a.ID == id);
        }

        /// <summary>
        /// The array with this description, or null.
        /// </summary>
        public RHArray getArray(string description)
        {
            return arrays.Find(a => a.Description == description);
        }

        public void addArray(RHArray array)
        {
            arrays.Add(array);
            array.SBPropertyChangedEvent += OnArrayPropertyChanged;
            array.HardwareDataChanged += OnArrayHardwareDataChanged;
            if (listViewArrays != null) listViewArrays.Items.Add(array.ListOfArrayItem);
            if (listViewColumns != null) listViewColumns.Groups.Add(array.ColumnGroup);
            RaiseSBPropertyChangedEvent("Arrays");
            RaiseNetworkViewChanged();
        }

        /// <summary>
        /// Removes an array; its columns stay in the project, unassigned.
        /// </summary>
        public void removeArray(RHArray array)
        {
            if (!arrays.Remove(array)) return;
            array.SBPropertyChangedEvent -= OnArrayPropertyChanged;
            array.HardwareDataChanged -= OnArrayHardwareDataChanged;
            foreach (RHColumn c in columns.ToArray())
            {
                if (c.Array == array) c.Array = null;
            }
            if (listViewArrays != null) listViewArrays.Items.Remove(array.ListOfArrayItem);
            if (listViewColumns != null) listViewColumns.Groups.Remove(array.ColumnGroup);
            RaiseSBPropertyChangedEvent("Arrays");
            RaiseNetworkViewChanged();
        }

        /// <summary>
        /// The first array selected in the array list, or null.
        /// </summary>
        public RHArray getSelectedArray()
        {
            return arrays.Find(a => a.ListOfArrayItem.Selected);
        }

        /// <summary>
        /// Arrays that have columns, all of them assigned and online.
        /// </summary>
        public RHArray[] GetArraysCompleteOnline()
        {
            return arrays.FindAll(a => a.getColumns().Length > 0 && a.HasAllColumnsOnline).ToArray();
        }

        public void UpdateListOfArrayItems()
        {
            foreach (RHArray a in arrays) a.UpdateListOfArrayItem();
        }

        private void OnArrayPropertyChanged(string property, object sender)
        {
            RaiseSBPropertyChangedEvent("Array." + property);
        }

        private void OnArrayHardwareDataChanged(string property, object sender)
        {
            RHArray array = (RHArray)sender;
            foreach (RHColumn c in columns)
            {
                if (c.Array == array) c.UpdateListOfColumnsItem();
            }
            RaiseNetworkViewChanged();
        }

        #endregion

        #region columns

        public int ColumnCount
        {
            get { return columns.Count; }
        }

        public RHColumn getColumn(int index)
        {
            return columns[index];
        }

        /// <summary>
        /// The initialized column with this ICID, or null.
        /// </summary>
        public RHColumn getColumn(uint identifier)
        {
            return columns.Find(c => c.Identifier == identifier && identifier != 0);
        }

        public void addColumn(RHColumn column)
        {
            columns.Add(column);
            if (listViewColumns != null) listViewColumns.Items.Add(column.ListOfColumnsItem);
            OnColumnChanged(column);
        }

        public void removeColumn(RHColumn column)
        {
            int index = columns.IndexOf(column);
            if (index >= 0) removeColumnAt(index);
        }

        public void removeColumnAt(int index)
        {
            RHColumn column = columns[index];
            columns.RemoveAt(index);
            if (listViewColumns != null) listViewColumns.Items.Remove(column.ListOfColumnsItem);
            RaiseNetworkViewChanged();
        }

        /// <summary>
        /// Called by a column whose array or position changed: updates the array rows.
        /// </summary>
        internal void OnColumnChanged(RHColumn column)
        {
            if (!columns.Contains(column)) return;
            if (column.Array != null) column.Array.CalculateCurrentTestFIR();
            UpdateListOfArrayItems();
            if (listViewColumns != null) listViewColumns.Sort();
            RaiseSBPropertyChangedEvent("Columns");
            RaiseNetworkViewChanged();
        }

        /// <summary>
        /// The column that data read from the network belongs to: the same ICID, or for a column
        /// not yet initialized the same port and hardware ID.
        /// </summary>
        private RHColumn findColumn(RHColumnData data)
        {
            if (data.Identifier != 0) return getColumn(data.Identifier);
            return columns.Find(c => c.Identifier == 0 && c.COMPort == data.COMPort && c.HardwareID == data.HardwareID);
        }

        #endregion

        #region network

        /// <summary>
        /// Marks the columns found in a network scan online and adds the new ones; all other
        /// columns go offline.
        /// </summary>
        public void OnColumnsDetected(List<RHColumnData> detected)
        {
            foreach (RHColumn c in columns) c.OnlineData = null;
            foreach (RHColumnData data in detected)
            {
                RHColumn c = findColumn(data);
                if (c == null)
                {
                    c = new RHColumn(this);
                    c.OnlineData = data;
                    addColumn(c);
                }
                else
                {
                    c.OnlineData = data;
                }
            }
            // The FIR test values the columns should hold follow from their arrays' filters.
            foreach (RHArray a in arrays) a.CalculateCurrentTestFIR();
            OnNetworkChange();
        }

        /// <summary>
        /// As OnColumnsDetected; in addition the arrays stored in the columns that the project
        /// does not have are added, and unassigned columns go to the array they belong to.
        /// </summary>
        public void OnArraysDetected(List<RHColumnData> detected)
        {
            OnColumnsDetected(detected);
            foreach (RHColumnData data in detected)
            {
                if (!data.IsInitialized || data.ArrayID == 0 || data.ArrayType == RHArrayType.Undefined) continue;
                RHArray array = getArray(data.ArrayID);
                if (array == null)
                {
                    array = new RHArray(this, data);
                    readExtraData(array, data);
                    addArray(array);
                }
                RHColumn c = findColumn(data);
                if (c.Array == null && !array.HasColumnAssigned(data.PosInArray))
                {
                    c.SetArrayAndPosition(array, data.PosInArray);
                }
            }
            OnNetworkChange();
        }

        /// <summary>
        /// Takes the audience areas, position and pre-EQ an array keeps in its columns' extra data
        /// into an array made from column data; a column that holds none (all 0xFF) leaves it.
        /// </summary>
        private void readExtraData(RHArray array, RHColumnData data)
        {
            RHCommunication comm = RHPorts.RHComm[data.COMPort] as RHCommunication;
            byte[] extra = comm == null ? null : comm.ReadExtraData(data.HardwareID);
            if (extra == null || System.Array.TrueForAll(extra, b => b == 0xFF)) return;
            array.UpdateFromHardwareExtraData(extra);
            // Assigned anew, so the array's pre-EQ follows the property set.
            SBProperties properties = new SBProperties();
            properties.loadFromString(array.BeamWare1Properties.saveToString());
            array.BeamWare1Properties = properties;
        }

        /// <summary>
        /// Builds the project anew from what the columns in the network hold.
        /// </summary>
        public void OnRestoreProjectFromNetwork(List<RHColumnData> detected)
        {
            Clear();
            OnArraysDetected(detected);
        }

        /// <summary>
        /// Refreshes everything that shows the state of the columns and arrays.
        /// </summary>
        public void OnNetworkChange()
        {
            foreach (RHColumn c in columns) c.UpdateListOfColumnsItem();
            UpdateListOfArrayItems();
            if (listViewColumns != null) listViewColumns.Sort();
            RaiseNetworkViewChanged();
        }

        #endregion

        #region views and events

        public ListView ListViewArrays
        {
            set
            {
                listViewArrays = value;
                listViewArrays.Items.Clear();
                foreach (RHArray a in arrays) listViewArrays.Items.Add(a.ListOfArrayItem);
            }
        }

        public ColumnListView ListViewColumns
        {
            set
            {
                listViewColumns = value;
                listViewColumns.Items.Clear();
                listViewColumns.Groups.Clear();
                listViewColumns.Groups.Add(unassignedColumnsGroup);
                foreach (RHArray a in arrays) listViewColumns.Groups.Add(a.ColumnGroup);
                foreach (RHColumn c in columns)
                {
                    listViewColumns.Items.Add(c.ListOfColumnsItem);
                    c.UpdateListOfColumnsItem();
                }
            }
        }

        internal ListViewGroup UnassignedColumnsGroup
        {
            get { return unassignedColumnsGroup; }
        }

        public void RaiseSBPropertyChangedEvent(string property)
        {
            if (SuspendEvents == 0 && SBPropertyChangedEvent != null)
            {
                SBPropertyChangedEvent(property, this);
            }
        }

        private void RaiseNetworkViewChanged()
        {
            if (ProjectNetworkViewChanged != null)
            {
                ProjectNetworkViewChanged(this);
            }
        }

        #endregion
    }
}
