/*
 * Orders list view items by the RHColumn in each item's Tag, so a ListView can use it as its
 * sorter.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using BeamWare2.Objects;

namespace BeamWare2.NetworkControl
{
    public class ListViewItemComparer : IComparer
    {
        public ListViewItemComparer()
        {
        }
        public int Compare(object x, object y)
        {
            ListViewItem item = (ListViewItem)x;
            ListViewItem item2 = (ListViewItem)y;
            RHColumn rx = (RHColumn)item.Tag;
            RHColumn ry = (RHColumn)item2.Tag;
            // A null tag on either item makes the pair compare equal.
            if (rx == null || ry == null)
                return 0;
            int returnVal = 0;
            // When the two positions sum to zero, as when both are zero, items sort ascending by
            // HardwareID.
            if ((rx.PosInArray + ry.PosInArray) == 0)
            {
                // Evaluate the relationship between the two items
                // in the List.
                returnVal = System.Math.Sign(rx.HardwareID - ry.HardwareID);
            }
            else
            {
                // Otherwise items sort by descending position: rx 2 and ry 5 give 3, placing x
                // after y.
                returnVal = ry.PosInArray - rx.PosInArray;
            }
            return returnVal;
        }
    }
}
