using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BeamWare2.Communication;

namespace BeamWare2.Objects
{
    /// <summary>
    /// One column of the project: the hardware unit (ICID, port, hardware ID, type), the array and
    /// position it is assigned to, and the data last read from it when it is online.
    /// </summary>
    public class RHColumn
    {
        private RHProject myProject;
        private RHArray array;
        private int posInArray;
        private RHColumnData onlineData;
        private ListViewItem listOfColumnsItem;
        private List<int> offlineFIRTestValues = new List<int>();

        public uint Identifier;
        public int HardwareID = -1;
        public string COMPort = "";
        public RHColumnType ColumnType = RHColumnType.Unknown;
        public bool IsCompatible = true;

        public RHColumn(RHProject project)
        {
            myProject = project;
        }

        /// <summary>
        /// The array this column belongs to, or null. Unassigning also clears the position.
        /// </summary>
        public RHArray Array
        {
            get { return array; }
            set
            {
                if (array != value)
                {
                    array = value;
                    if (array == null) posInArray = 0;
                    Changed();
                }
            }
        }

        /// <summary>
        /// 1-based position from the bottom of the array; 0 when unassigned.
        /// </summary>
        public int PosInArray
        {
            get { return posInArray; }
            set
            {
                if (posInArray != value)
                {
                    posInArray = value;
                    Changed();
                }
            }
        }

        public void SetArrayAndPosition(RHArray anArray, int position)
        {
            array = anArray;
            posInArray = position;
            Changed();
        }

        private void Changed()
        {
            if (listOfColumnsItem != null) UpdateListOfColumnsItem();
            if (myProject != null) myProject.OnColumnChanged(this);
        }

        public string IdentifierStr
        {
            get { return new RHColumnData { Identifier = Identifier }.IdentifierStr; }
        }

        /// <summary>
        /// What was read from the column in the last scan or write, or null when it is offline.
        /// Setting it takes over the column's identity from the data.
        /// </summary>
        public RHColumnData OnlineData
        {
            get { return onlineData; }
            set
            {
                onlineData = value;
                if (onlineData != null)
                {
                    Identifier = onlineData.Identifier;
                    HardwareID = onlineData.HardwareID;
                    COMPort = onlineData.COMPort;
                    ColumnType = onlineData.ColumnType;
                    IsCompatible = onlineData.IsCompatible;
                }
            }
        }

        /// <summary>
        /// The data this column should hold: its identity with the settings of its array.
        /// </summary>
        public RHColumnData OfflineData
        {
            get { return new RHColumnData(this); }
        }

        public bool IsOnline
        {
            get { return onlineData != null; }
        }

        public bool IsUpToDate
        {
            get { return IsOnline && onlineData.ValueEquals(OfflineData); }
        }

        /// <summary>
        /// The FIR coefficients at the test registers, as the array's current filters give them.
        /// </summary>
        public List<int> OfflineFIRTestValues
        {
            get { return offlineFIRTestValues; }
        }

        /// <summary>
        /// Takes the coefficient at RHColumnData.FIRTestRegisters[i] of each of the column's eight
        /// channels out of the impulse responses of the whole array (one row per source).
        /// </summary>
        public void ExtractCurrentTestFIR(float[,] impResponse)
        {
            offlineFIRTestValues = GetTestValues(impResponse, posInArray);
        }

        public static List<int> GetTestValues(float[,] impResponse, int posInArray)
        {
            List<int> values = new List<int>();
            for (int i = 0; i < RHColumnData.FIRTestRegisters.Length; i++)
            {
                int source = i + (posInArray - 1) * 8;
                if (source >= 0 && source < impResponse.GetLength(0) && RHColumnData.FIRTestRegisters[i] < impResponse.GetLength(1))
                {
                    values.Add(ToCoefficient(impResponse[source, RHColumnData.FIRTestRegisters[i]]));
                }
            }
            return values;
        }

        /// <summary>
        /// A filter value as the signed 24-bit coefficient the column stores.
        /// </summary>
        public static int ToCoefficient(float value)
        {
            return Math.Max(-8388608, Math.Min(8388607, (int)Math.Round(value * 8388608.0)));
        }

        public static Bitmap SelectBitmapForType(RHColumnType type, Bitmap bitmapIC8, Bitmap bitmapIC16)
        {
            switch (type)
            {
                case RHColumnType.IC8: return bitmapIC8;
                case RHColumnType.IC168: return bitmapIC16;
                default: return null;
            }
        }

        public string Status
        {
            get
            {
                if (!IsOnline) return "offline";
                if (Identifier == 0) return "online, not initialized";
                if (array == null) return "online";
                return IsUpToDate ? "online, up-to-date" : "online, outdated";
            }
        }

        /// <summary>
        /// Image index in the status image list of the network view: offline, outdated,
        /// synchronized, not initialized.
        /// </summary>
        public int StatusImageIndex
        {
            get
            {
                if (!IsOnline) return 0;
                if (Identifier == 0) return 3;
                return array != null && IsUpToDate ? 2 : 1;
            }
        }

        /// <summary>
        /// The row of the column list: ICID, position, status, type, hardware ID and port.
        /// </summary>
        public ListViewItem ListOfColumnsItem
        {
            get
            {
                if (listOfColumnsItem == null)
                {
                    listOfColumnsItem = new ListViewItem(new string[] { "", "", "", "", "", "" });
                    listOfColumnsItem.Tag = this;
                    UpdateListOfColumnsItem();
                }
                return listOfColumnsItem;
            }
        }

        public void UpdateListOfColumnsItem()
        {
            ListViewItem item = ListOfColumnsItem;
            item.SubItems[0].Text = IdentifierStr;
            item.SubItems[1].Text = array == null ? "-" : posInArray.ToString();
            item.SubItems[2].Text = Status;
            item.SubItems[3].Text = ColumnType == RHColumnType.IC168 ? "IC16/8" : ColumnType == RHColumnType.IC8 ? "IC8" : "?";
            item.SubItems[4].Text = HardwareID.ToString();
            item.SubItems[5].Text = COMPort;
            item.ImageIndex = StatusImageIndex;
            item.Group = array != null ? array.ColumnGroup : (myProject != null ? myProject.UnassignedColumnsGroup : null);
        }
    }
}
