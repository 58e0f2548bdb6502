/*
 * Hosts a LocationLevelView as docking content. Its full title carries the current level mode and
 * is rebuilt on every frequency change.
 */
using Crownwood.Magic.Docking;

namespace BeamWare1
{
    /// <summary>
    /// Docking window of the level chart of all audience areas.
    /// </summary>
    public class ContentLocationLevelView : Content
    {
        public ContentLocationLevelView(DockingManager manager, LocationLevelView levelView)
            : base(manager, levelView)
        {
            Control = levelView;
            SBTools.FrequencyChangedEvent += new SelectedFrequenzChangedEventHandler(updateTitle);
            updateTitle();
        }

        public void updateTitle()
        {
            Title = "All Audience Areas";
            // LevelModeStr is read on each call, so the title shows the mode as of the last
            // frequency change or construction.
            FullTitle = Title + " - " + SBTools.LevelModeStr;
        }
    }
}
