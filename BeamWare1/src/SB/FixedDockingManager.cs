using System.Windows.Forms;
using Crownwood.Magic.Common;
using Crownwood.Magic.Docking;

namespace SB
{
    /// <summary>
    /// The docking manager of the editor and network views: contents dock around a fixed inner
    /// control of the host.
    /// </summary>
    public class FixedDockingManager : DockingManager
    {
        public FixedDockingManager(Control container, VisualStyle vs)
            : base(container, vs)
        {
        }
    }
}
