using System.Windows.Forms;

namespace BeamWare2.NetworkControl
{
    /// <summary>
    /// The list of columns in the network view: double-buffered, sorted by position in the array
    /// and, for unassigned columns, by hardware ID.
    /// </summary>
    public class ColumnListView : ListView
    {
        public ColumnListView()
        {
            DoubleBuffered = true;
            ListViewItemSorter = new ListViewItemComparer();
        }
    }
}
