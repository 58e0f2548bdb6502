using System.Collections;
using System.Drawing;

namespace BwBase.BeamWare1
{
    public delegate void SideViewChangedDelegate(ISideView sender);

    /// <summary>
    /// An object the side view draws, in metres with y up, and whose changes it follows.
    /// </summary>
    public interface ISideView
    {
        event SideViewChangedDelegate SideViewChangedEvent;

        void drawOnSideView(Graphics canvas, float scale, Hashtable settings);

        RectangleF GetBoundingBox();
    }
}
