/*
 * Wraps an audience-area level view as a docking panel whose title follows the area's index and
 * the global level mode. Identifier and frequency-change events refresh the title. Selecting the
 * area raises the panel unless it is auto-hidden or its tabbed parent is showing a location level
 * view.
 */
using System;
using Crownwood.Magic.Docking;
using System.Windows.Forms;

namespace BeamWare1
{
    public class ContentAudienceAreaPegel : Crownwood.Magic.Docking.Content
    {
        private AudienceAreaLevelView myAudienceAreaLevelView;
        private DockingManager myDockingManager;

        public ContentAudienceAreaPegel(DockingManager manager, AudienceAreaLevelView anAudienceAreaLevelView)
            :base(manager, anAudienceAreaLevelView)
        {
            myAudienceAreaLevelView = anAudienceAreaLevelView;
            Control = myAudienceAreaLevelView;

            myAudienceAreaLevelView.MyAudienceArea.SBPropertyChangedEvent += new SBPropertyChangedEventHandler(OnSBPropertyChanged);
            SBTools.FrequencyChangedEvent += new SelectedFrequenzChangedEventHandler(updateTitle);
            myDockingManager = manager;
            HideButton = false;
            CloseButton = false;
            // Sets the initial title, since no event has fired yet.
            updateTitle();
 
        }

        private void OnSBPropertyChanged(string property, object sender)
        {
            // Any exception in the handler, including a failed cast of the parent, ends it
            // silently.
            try
            {
            if (property == "AudienceArea.Identifier")
            {
                updateTitle();
            }

            if (property == "AudienceArea.Selected")
            {
                if (myAudienceAreaLevelView.MyAudienceArea.IsSelected)
                {
                    if (!_autoHidden)
                    {
                        if(_parentWindowContent != null)
                        {
                            WindowContentTabbed tabbedParent =(WindowContentTabbed)_parentWindowContent;
                            Type activeContentType = tabbedParent.CurrentContent.GetType();
                            Type testtype= typeof(ContentLocationLevelView);
                            // Leaves a location level view in front rather than replacing it.
                            if (activeContentType != testtype)
                            {
                                BringToFront();
                            }
                        }

                    }
                }
            }
            }
            catch
            {
            }
        }

        public void updateTitle()
        {
            // The zero-based internal index is shown one-based, so index 0 gives "Audience Area
            // 1".
            Title = "Audience Area " + (myAudienceAreaLevelView.MyAudienceArea.InternalIndex + 1);
            FullTitle = Title +" - " + SBTools.LevelModeStr;
        }
    }
}
