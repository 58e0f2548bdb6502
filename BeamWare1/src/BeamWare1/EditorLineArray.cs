/*
 * A WinForms control that shows and edits one LineArray's placement and the settings of its beams.
 * registerLineArray attaches a LineArray and subscribes to its side-view and lobe-parameter change
 * events. Those events and other triggers call updateData, which copies the model into the
 * controls: pick point, cradle angle, lobe count, the first lobe's size, center, angle or focal
 * point, high-pass and pre-EQ areas. It also hands each later lobe to one of fifteen
 * EditorLobeParameter panels. User edits go back to the model through the event handlers; text
 * boxes commit on Leave or Enter and then refresh through updateData. The static SBTools unit and
 * detailed-beam-control events are subscribed in the constructor and removed again in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BwBase.BeamWare1;

namespace BeamWare1
{
    public partial class EditorLineArray : UserControl
    {
        /// <summary>
        /// The array being edited; null until registerLineArray is called. Most handlers use it
        /// without a null check, so they expect an array to be registered before the user can touch
        /// the controls.
        /// </summary>
        public LineArray myLineArray = null;

        /// <summary>
        /// Backing field of AutoUpdateDisabled; while true, updateData skips its main block.
        /// </summary>
        private bool autoUpdateDisabled = false;

        public EditorLineArray()
        {
            // Double buffering with all painting in WM_PAINT reduces flicker while the many child
            // controls are refreshed.
            this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);

            // Holds the panels for the second and later lobes; panel i always receives Lobes[i +
            // 1], because the first lobe is edited in groupBoxLobeParameter1.
            groupBoxLobeParameters = new List<EditorLobeParameter>();

            InitializeComponent();

            // Hooks the inner ComboBox of the setup control, so choosing another fixing object
            // type runs comboBoxFixingObject_SelectedIndexChanged.
            if (!this.DesignMode)
            {
                comboBoxSetup.ComboBox.SelectedIndexChanged += new EventHandler(comboBoxFixingObject_SelectedIndexChanged);
            }

            panelBeamParameters.SuspendLayout();
            // Stacks fifteen panels below groupBoxLobeParameter1, each one panel height plus a 2
            // pixel gap further down; for example, panel 2 gets Top = Bottom + 2 + (Height + 2) *
            // 2.
            for (int i = 0; i < 15; i++)
            {
                EditorLobeParameter parameters = new EditorLobeParameter();
                parameters.Location = new Point(groupBoxLobeParameter1.Left, groupBoxLobeParameter1.Bottom + 2 + (parameters.Height + 2) * i);
                parameters.Anchor = groupBoxLobeParameter1.Anchor;

                groupBoxLobeParameters.Add(parameters);
                panelBeamParameters.Controls.Add(parameters);
                parameters.BringToFront();

            }

            // At this point a panel is visible only if it already has a lobe assigned; updateData
            // later assigns or clears the lobes.
            for (int i = 0; i < 15; i++)
            {
                groupBoxLobeParameters[i].Visible = (groupBoxLobeParameters[i].SingleLobeParameter != null);
            }

            // HP Filter
            comboBoxHighPassFreq.BeginUpdate();
            // Entry 0 is "Off" and the frequencies follow in reverse order, so combo index k (k ≥
            // 1) shows Frequency[Length - k]. With 10 frequencies, index 1 shows Frequency[9] and
            // index 10 shows Frequency[0]; updateData and
            // comboBoxHighPassFreq_SelectedIndexChanged use the same Length - k mapping.
            comboBoxHighPassFreq.Items.Clear();
            comboBoxHighPassFreq.Items.Add("Off");
            for (int i = SBTools.Frequency.Length - 1; i >= 0; i--)
            {
                comboBoxHighPassFreq.Items.Add(SBTools.Frequency[i].ToString());
            }
            comboBoxHighPassFreq.EndUpdate();

            panelBeamParameters.ResumeLayout();

            // Sizes the border control to frame the track bar with one pixel on each side.
            borderForControlCenter1.Left = trackBarCenter1.Left - 1;
            borderForControlCenter1.Top = trackBarCenter1.Top - 1;
            borderForControlCenter1.Width = trackBarCenter1.Width + 2;
            borderForControlCenter1.Height = trackBarCenter1.Height + 2;

            // These events are static, so Dispose in the designer part removes both subscriptions.
            SBTools.UnitChangedEvent += this.updateUnits;
            SBTools.DetailedBeamControlChangedEvent += SBTools_DetailedBeamControlChangedEvent;

            // Writes the backing field directly because the property setter only re-lays out on a
            // change; the explicit call applies the starting layout once.
            _detailedBeamControl = SBTools.DetailedBeamControl;
            adaptToDetailedBeamControl(detailedBeamControl);
        }

        /// <summary>
        /// Copies the global flag; the property setter then re-lays out only if the value really
        /// changed.
        /// </summary>
        void SBTools_DetailedBeamControlChangedEvent ()
        {
            detailedBeamControl = SBTools.DetailedBeamControl;
        }

        bool _detailedBeamControl;
        bool detailedBeamControl
        {
            get { return _detailedBeamControl; }
            set
            {
                if (_detailedBeamControl != value)
                {
                    _detailedBeamControl = value;
                    adaptToDetailedBeamControl(_detailedBeamControl);
                }
            }
        }

        /// <summary>
        /// In detailed mode the auto-focus and beam parameter panels are shown; otherwise both are
        /// hidden and only the Show Details button remains, which switches detailed mode back on.
        /// </summary>
        void adaptToDetailedBeamControl(bool newValue)
        {
            /// Auto Focus
            panelAutoFocus.Visible = newValue;

            /// Beam Parameters:
            panelBeamParameters.Visible = newValue;

            showDetailsButton.Visible = !newValue;
        }

        /// <summary>
        /// Specifies whether the text boxes should be updated with the
        /// values from the <see cref="Project"/> directly.
        /// </summary>
        /// <remarks>
        /// Does a complete update when set to <c>true</c>.
        /// </remarks>
        public bool AutoUpdateDisabled
        {
            get { return autoUpdateDisabled; }
            set
            {
                // Only a real change counts; switching from true to false runs a full updateData
                // so the controls catch up with edits made meanwhile, and switching to true does
                // nothing more.
                if (autoUpdateDisabled != value)
                {
                    autoUpdateDisabled = value;
                    if (!autoUpdateDisabled)
                    {
                        updateData();
                    }
                }
            }
        }

        public void registerLineArray(LineArray aLineArray)
        {
            // Detaches the previous array's handlers so that it no longer refreshes this control;
            // any failure during detaching is ignored.
            if (myLineArray != null)
            {
                try
                {
                    myLineArray.SideViewChangedEvent -= new SideViewChangedDelegate(this.OnLineArrayChanged);
                    myLineArray.LobeParameter.LobeParameterChangedEvent -= new LobeParameterChangedEventHandler(updateData);
                }
                catch
                {
                }
            }
            myLineArray = aLineArray;
            // updateData can write into the lobe parameters, both directly (LobeCount) and through
            // the combo box handlers it triggers, so the lobe change handler is attached only
            // after this first fill.
            myLineArray.SideViewChangedEvent += new SideViewChangedDelegate(this.OnLineArrayChanged);

            updateData();
            updateUnits();

            myLineArray.LobeParameter.LobeParameterChangedEvent += new LobeParameterChangedEventHandler(updateData);
        }

        private void updateUnits()
        {
            // Both labels take their unit from SBTools, replacing the designer texts with the unit
            // currently in use.
            labelPosition.Text = String.Format("Position [{0}]:", SBTools.GetUnitOfLength());

            radioButtonFocalPoint1.Text = String.Format("Focal Point [{0}]", SBTools.GetUnitOfLength());
        }

        public void OnLineArrayChanged(ISideView sender)
        {
            updateData();
        }

        /// <summary>
        /// Rebuilds the list of fixing object types from Katalog when the count differs or the
        /// displayed text is not the array's current type, then selects that type. The combo is
        /// always left disabled, so the type is only shown here. Needs myLineArray to be set.
        /// </summary>
        public void updateComboBoxFrame()
        {
            if (comboBoxSetup.ComboBox.Items == null
                   || (comboBoxSetup.ComboBox.Items.Count != Katalog.FixingObjectTypeCount
                        || comboBoxSetup.Text != myLineArray.FixingObject.FixingObjectType.ToString()))
            {
                comboBoxSetup.ComboBox.Items.Clear();
                for (int i = 0; i < Katalog.FixingObjectTypeCount; i++)
                {
                    comboBoxSetup.ComboBox.Items.Add(Katalog.GetFixingObjectTypeAt(i));
                }

                comboBoxSetup.Text = myLineArray.FixingObject.FixingObjectType.ToString();
            }
            comboBoxSetup.Enabled = false;
        }

        public void updateData()
        {
            // fill up combo boxes
            if (myLineArray != null && !AutoUpdateDisabled)
            {
                // preload combo boxes

                updateComboBoxFrame();

                // Offers half as many lobe counts as there are centers, labelled "1" to n; for
                // example, 16 centers give the entries 1 to 8. The list is rebuilt only when its
                // size differs.
                if (comboBoxLobeCount.Items.Count != myLineArray.LobeParameter.NumberOfCenters / 2)
                {
                    comboBoxLobeCount.Items.Clear();
                    for (int i = 0; i < myLineArray.LobeParameter.NumberOfCenters / 2; i++)
                    {
                        comboBoxLobeCount.Items.Add("" + (i + 1));
                    }
                }

                // Setting SelectedIndex fires comboBoxLobeCount_SelectedIndexChanged, which writes
                // index + 1 back as LobeCount. A count of zero or less is replaced by a single
                // lobe.
                if (myLineArray.LobeParameter.LobeCount > 0)
                {
                    comboBoxLobeCount.SelectedIndex = myLineArray.LobeParameter.LobeCount - 1;
                }
                else
                {
                    comboBoxLobeCount.SelectedIndex = 0;
                    myLineArray.LobeParameter.LobeCount = 1;
                }

                // The text box labelled X shows Position.Y and the one labelled Y shows
                // Position.Z, in display units with two decimals; textBox_Leave compares against
                // exactly these strings to detect edits.
                textBoxPickX.Text = String.Format("{0:F2}", SBTools.ConvertLength((float)myLineArray.Position.Y));
                textBoxPickY.Text = String.Format("{0:F2}", SBTools.ConvertLength((float)myLineArray.Position.Z));

                textBoxAngleFixing.Text = String.Format("{0:F1}", myLineArray.CradleAngle);

                panelBeamParameters.SuspendLayout();

                // With LobeCount 3, panels 0 and 1 get Lobes[1] and Lobes[2] and are told to
                // refresh, while the other thirteen are cleared.
                for (int i = 0; i < 15; i++)
                {
                    if (i < myLineArray.LobeParameter.LobeCount - 1)
                    {
                        groupBoxLobeParameters[i].SingleLobeParameter = myLineArray.LobeParameter.Lobes[i + 1];
                        groupBoxLobeParameters[i].OnSingleLobeParameterChanged();
                    }
                    else
                    {
                        groupBoxLobeParameters[i].SingleLobeParameter = null;
                    }
                }

                // Compares the sizes with the current entries as strings and rebuilds the list
                // only when the count or any text differs.
                int[] LobeSizes = myLineArray.LobeParameter.LobeSizes;
                bool changed = false;

                if (LobeSizes.Length != comboBoxLobeSize1.Items.Count)
                {
                    changed = true;
                }
                else
                {
                    for (int i = 0; i < LobeSizes.Length; i++)
                    {
                        if (!LobeSizes[i].ToString().Equals(comboBoxLobeSize1.Items[i].ToString()))
                        {
                            changed = true;
                            break;
                        }
                    }
                }

                if (changed)
                {
                    comboBoxLobeSize1.Items.Clear();
                    for (int i = 0; i < LobeSizes.Length; i++)
                    {
                        String aValue = LobeSizes[i].ToString();
                        String aKey = myLineArray.FixingObject.Label;


                        // The "U" prefix is added when the fixing object's label starts with one
                        // of the three listed prefixes, or when the size is 0 (shown as "U0").
                        if ((aKey.StartsWith("ICC") || aKey.StartsWith("ICLive X") || aKey.StartsWith("ICLive LX")) || (LobeSizes[i] == 0))
                            aValue = "U" + aValue;

                        comboBoxLobeSize1.Items.Add(aValue);
                    }
                }


                if (myLineArray.LobeParameter.LobeCount > 0)
                {
                    // The size is selected by index, so LobeSizeIndex must lie within the list
                    // built above.
                    comboBoxLobeSize1.SelectedIndex = myLineArray.LobeParameter.Lobes[0].LobeSizeIndex;

                    // update HP Filter
                    if (myLineArray.LobeParameter.Lobes[0].HighPassFrequencyIndex < 0)
                    {
                        comboBoxHighPassFreq.SelectedIndex = 0;
                    }
                    else
                    {
                        // Inverse of the list order: for example, with 10 frequencies,
                        // HighPassFrequencyIndex 9 selects entry 1. A negative index selects
                        // "Off".
                        comboBoxHighPassFreq.SelectedIndex = SBTools.Frequency.Length - myLineArray.LobeParameter.Lobes[0].HighPassFrequencyIndex;
                    }

                    bool hfNumberAsInteger = true;

                    // go to parent form if inside one, don't use any other forms.
                    Control ParentForm = this;
                    // Walks up the Parent chain to the enclosing LineArrayApplication. Outside
                    // one, hfNumberAsInteger stays true; inside, it is true unless engineering
                    // mode is on.
                    while (!(ParentForm is LineArrayApplication) && ParentForm != null)
                    {
                        ParentForm = ParentForm.Parent;
                    }

                    if (ParentForm is LineArrayApplication)
                    {
                        hfNumberAsInteger = !(ParentForm as LineArrayApplication).EngineeringMode;
                    }

                    comboBoxCenter1.Items.Clear();
                    // The centers are listed from last to first, and the track bar spans 0 to
                    // Length - 1, so a track bar value v matches combo index Count - 1 - v; with 8
                    // centers, combo index 0 gives value 7.
                    int[] centers = myLineArray.LobeParameter.Lobes[0].getAllCenters();

                    trackBarCenter1.Minimum = 0;
                    trackBarCenter1.Maximum = centers.Length - 1;

                    for (int i = centers.Length - 1; i >= 0; i--)
                    {
                        int center = centers[i] + 1;
                        if (myLineArray.LobeParameter.Array.FixingObject.Key.Contains("SQUARE") && hfNumberAsInteger)
                        {
                            // For SQUARE fixing objects the 1-based center c is shown as "HF"
                            // followed by c/2 rounded up: centers 5 and 6 both show as HF3.
                            // Otherwise the plain number is shown.
                            comboBoxCenter1.Items.Add("HF" + ((center % 2 == 0 ? center / 2 : (center + 1) / 2)).ToString());
                        }
                        else
                        {
                            comboBoxCenter1.Items.Add(center.ToString() ?? "");
                        }

                    }

                    int actualCenter = myLineArray.LobeParameter.Lobes[0].BeamCenter + 1;

                    // Selects by text using the same labelling as the list. If no entry matches,
                    // SelectedIndex becomes -1 and the track bar assignment below goes out of
                    // range.
                    comboBoxCenter1.SelectedItem = myLineArray.LobeParameter.Array.FixingObject.Key.Contains("SQUARE") && hfNumberAsInteger ? "HF" + ((actualCenter % 2 == 0 ? actualCenter / 2 : (actualCenter + 1) / 2)).ToString() : actualCenter.ToString();


                    // Leaves the track bar alone while the user is dragging it.
                    if (!trackBarCenter1.Focused)
                    {
                        try
                        {
                            trackBarCenter1.Value = comboBoxCenter1.Items.Count - 1 - comboBoxCenter1.SelectedIndex;
                        }
                        catch
                        {
                            // Recovery path: selects the first entry, which is the highest center,
                            // and writes it back to the model. A plain number n gives BeamCenter n
                            // - 1; "HFn" gives 2n for even n and 2n - 1 for odd n, so HF3 becomes
                            // center 5 and BeamCenter 4.
                            trackBarCenter1.Value = trackBarCenter1.Maximum;
                            comboBoxCenter1.SelectedIndex = 0;

                            string comboText = comboBoxCenter1.SelectedItem.ToString();
                            int parsedInt = -1;

                            if (int.TryParse(comboText, out parsedInt))
                            {
                                actualCenter = parsedInt;
                                myLineArray.LobeParameter.Lobes[0].BeamCenter = actualCenter - 1;
                            }
                            else
                            {
                                parsedInt = int.Parse(comboText.Substring(2));
                                actualCenter = parsedInt % 2 == 0 ? parsedInt * 2 : parsedInt * 2 - 1;
                                myLineArray.LobeParameter.Lobes[0].BeamCenter = actualCenter - 1;
                            }
                        }
                    }

                    // Setting the radio buttons fires radioButtonDegrees1_CheckedChanged, which
                    // enables the matching text boxes and writes IsAngleControlled back.
                    radioButtonDegrees1.Checked = myLineArray.LobeParameter.Lobes[0].IsAngleControlled;
                    radioButtonFocalPoint1.Checked = !myLineArray.LobeParameter.Lobes[0].IsAngleControlled;
                    textBoxDegrees1.Text = String.Format("{0:F1}", myLineArray.LobeParameter.Lobes[0].BeamAngle);
                    // FocalPoint.X is shown as distance from the front and FocalPoint.Y as height
                    // from the floor, both in display units.
                    textBoxDistanceFromFront1.Text = String.Format("{0:F2}", SBTools.ConvertLength(myLineArray.LobeParameter.Lobes[0].FocalPoint.X));
                    textBoxHeightFromFloor1.Text = String.Format("{0:F2}", SBTools.ConvertLength(myLineArray.LobeParameter.Lobes[0].FocalPoint.Y));

                    labelLobeShape.Text = "Beams:";

                    comboBoxLobeCount.Visible = true;

                    buttonFocalPointColor.BackColor = myLineArray.LobeParameter.Lobes[0].FocalPointColor;

                    // Each check box's Tag (0, 1 or 2) is the area number stored in PreEQAreas.
                    checkBoxPreEQ1.Checked = myLineArray.PreEQAreas.Contains(0);
                    checkBoxPreEQ2.Checked = myLineArray.PreEQAreas.Contains(1);
                    checkBoxPreEQ3.Checked = myLineArray.PreEQAreas.Contains(2);
                }
            }

            // These lines run even when auto update is disabled, but only once an array is
            // registered.
            if (myLineArray != null)
            {
                // The first lobe's group is only usable while at least one lobe exists.
                groupBoxLobeParameter1.Enabled = myLineArray.LobeParameter.LobeCount > 0;

                panelBeamParameters.ResumeLayout();

                // Runs on every refresh, so the one-beam restriction on the high-pass filter is
                // reapplied.
                checkPreEQAndHighPassForOneBeam();
            }

        }


        /// <summary>
        /// Commits one text box edit, whether triggered by Leave or by Enter via textBox_KeyPress.
        /// The input is normalised with correctDecimalSeparator and cut to 12 characters. Parse or
        /// model errors are shown in a message box, and the finally block runs updateData, so the
        /// box then shows the model's value again.
        /// </summary>
        private void textBox_Leave(object sender, EventArgs e)
        {
            if (myLineArray != null)
                try
                {
                    try
                    {
                        TextBox textBox = (TextBox)sender;
                        textBox.Text = SBTools.correctDecimalSeparator(textBox.Text);
                        if (textBox.Text.Length > 12)
                            textBox.Text = textBox.Text.Substring(0, 12);

                        // The position is written only when either box differs from the model's
                        // formatted value, so leaving an unchanged box does not move the array.
                        if (sender.Equals(textBoxPickX) || sender.Equals(textBoxPickY))
                        {
                            textBoxPickX.Text = SBTools.correctDecimalSeparator(textBoxPickX.Text);
                            textBoxPickY.Text = SBTools.correctDecimalSeparator(textBoxPickY.Text);

                            String value1 = String.Format("{0:F2}", SBTools.ConvertLength((float)myLineArray.Position.Y));
                            String value2 = String.Format("{0:F2}", SBTools.ConvertLength((float)myLineArray.Position.Z));

                            if (textBoxPickX.Text.Length > 12)
                                textBoxPickX.Text = textBoxPickX.Text.Substring(0, 12);

                            if (textBoxPickY.Text.Length > 12)
                                textBoxPickY.Text = textBoxPickY.Text.Substring(0, 12);

                            if (textBoxPickX.Text != value1 || textBoxPickY.Text != value2)
                            {
                                float x = float.Parse(textBoxPickX.Text);
                                float y = float.Parse(textBoxPickY.Text);

                                // The audience area limits are looked up from the position of
                                // source 8. A pick X beyond lastPoint.X only triggers a warning;
                                // the position is still applied.
                                Point3D sourcePosition = myLineArray.GetSourcePosition(8);
                                PointF firstPoint;
                                PointF lastPoint;
                                LineArrayApplication.ProjectStatic.GetAudienceAreaLimits(new PointF((float)sourcePosition.Y, (float)sourcePosition.Z), out firstPoint, out lastPoint);

                                if (SBTools.ConvertToMeter(x) > lastPoint.X)
                                {
                                    MessageBox.Show(this, "You have placed the array further out than the audience Starting Distance."
                                                + Environment.NewLine + "You may not have optimal coverage for the entire audience area.");
                                }

                                // A negative height is refused; the return still passes through
                                // the finally block, so updateData restores the old values.
                                if (y < 0)
                                {
                                    MessageBox.Show(this, "Invalid placement of array. Please fix.");
                                    return;
                                }

                                // Both values are capped at 10000 in display units before they are
                                // converted to meters.
                                x = Math.Min(x, 10000);
                                y = Math.Min(y, 10000);

                                myLineArray.SetPosition(SBTools.ConvertToMeter(x), SBTools.ConvertToMeter(y));

                                // Stores the placement in meters;
                                // comboBoxFixingObject_SelectedIndexChanged passes these values to
                                // setFixingObject.
                                LineArrayApplication.Settings.lastX_groundstacked = SBTools.ConvertToMeter(x);
                                LineArrayApplication.Settings.lastY_groundstacked = SBTools.ConvertToMeter(y);
                            }
                        }


                        else if (sender.Equals(textBoxAngleFixing))
                        {
                            textBoxAngleFixing.Text = SBTools.correctDecimalSeparator(textBoxAngleFixing.Text);
                            if (textBoxAngleFixing.Text.Length > 12)
                                textBoxAngleFixing.Text = textBoxAngleFixing.Text.Substring(0, 12);

                            // Unchanged text is skipped; a changed value is parsed with the
                            // current culture.
                            if (textBoxAngleFixing.Text != String.Format("{0:F1}", myLineArray.CradleAngle))
                            {
                                String value = textBoxAngleFixing.Text;
                                myLineArray.SetCradleAngle(double.Parse(value, System.Globalization.CultureInfo.CurrentCulture));
                            }
                        }

                        else if (sender.Equals(textBoxDegrees1))
                        {
                            myLineArray.LobeParameter.Lobes[0].BeamAngle = float.Parse(textBox.Text);
                        }

                        else if (sender.Equals(textBoxDistanceFromFront1) || sender.Equals(textBoxHeightFromFloor1))
                        {
                            // Both boxes are read together, so editing either one writes the
                            // complete focal point in meters.
                            float x = SBTools.ConvertToMeter(float.Parse(textBoxDistanceFromFront1.Text));
                            float y = SBTools.ConvertToMeter(float.Parse(textBoxHeightFromFloor1.Text));

                            myLineArray.LobeParameter.Lobes[0].FocalPoint = new PointF(x, y);
                        }
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show("The position data entered for the loudspeaker is invalid. " + exception.Message, LineArrayApplication.MESSAGEBOXTITLE);
                    }
                }
                finally
                {
                    updateData();
                }
        }

        private void comboBoxFixingObject_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo is filled with FixingObjectType items by updateComboBoxFrame. Choosing the
            // type already in use returns early; another type is applied using the last stored
            // placement.
            FixingObjectType item = (FixingObjectType)comboBoxSetup.ComboBox.SelectedItem;
            if (myLineArray.FixingObject.FixingObjectType.ToString() == item.ToString())
                return;

            myLineArray.setFixingObject(item.Key, LineArrayApplication.Settings.lastX_groundstacked, LineArrayApplication.Settings.lastY_groundstacked);

            updateData();
        }

        /// <summary>
        /// Lets callers refresh all displayed values, for example after the length unit changes.
        /// </summary>
        public void OnUnitChanged()
        {
            updateData();
        }

        #region helpers


        /// <summary>
        /// Enter commits the box like leaving it does and marks the key as handled. If the commit
        /// throws, the key is passed on.
        /// </summary>
        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                try
                {
                    this.textBox_Leave(sender, null);
                    e.Handled = true;
                }
                catch
                {
                    e.Handled = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Shared by both radio buttons: angle mode enables the degree box, focal point mode
        /// enables the two position boxes, and the choice is written to the first lobe.
        /// </summary>
        private void radioButtonDegrees1_CheckedChanged(object sender, EventArgs e)
        {
            textBoxDegrees1.Enabled = radioButtonDegrees1.Checked;

            textBoxDistanceFromFront1.Enabled = !radioButtonDegrees1.Checked;
            textBoxHeightFromFloor1.Enabled = !radioButtonDegrees1.Checked;

            myLineArray.LobeParameter.Lobes[0].IsAngleControlled = radioButtonDegrees1.Checked;
        }

        /// <summary>
        /// The combo index is written directly as LobeSizeIndex; the list order follows LobeSizes.
        /// </summary>
        private void comboBoxLobeSize1_SelectedIndexChanged(object sender, EventArgs e)
        {
            myLineArray.LobeParameter.Lobes[0].LobeSizeIndex = comboBoxLobeSize1.SelectedIndex;
        }


        /// <summary>
        /// Reacts only while the track bar has focus, so value changes made by updateData are
        /// ignored. Combo index = Maximum - Value, and the entry's label is turned back into a
        /// 0-based BeamCenter; "HFn" becomes 2n or 2n - 1 as in updateData.
        /// </summary>
        private void trackBarCenter1_ValueChanged(object sender, EventArgs e)
        {
            if (trackBarCenter1.Focused)
            {
                bool hfNumberAsInteger = true;
                // go to parent form if inside one, don't use any other forms.
                Control ParentForm = this;
                while (!(ParentForm is LineArrayApplication) && ParentForm != null)
                {
                    ParentForm = ParentForm.Parent;
                }
                if (ParentForm is LineArrayApplication)
                {
                    hfNumberAsInteger = !(ParentForm as LineArrayApplication).EngineeringMode;
                }

                comboBoxCenter1.SelectedIndex = trackBarCenter1.Maximum - trackBarCenter1.Value;

                if (myLineArray.LobeParameter.Array.FixingObject.Key.Contains("SQUARE") && hfNumberAsInteger)
                {
                    int center = int.Parse(comboBoxCenter1.SelectedItem.ToString().Substring(2));

                    myLineArray.LobeParameter.Lobes[0].BeamCenter = (center % 2 == 0 ? center * 2 : center * 2 - 1) - 1;
                }
                else
                {
                    myLineArray.LobeParameter.Lobes[0].BeamCenter = int.Parse(comboBoxCenter1.SelectedItem.ToString()) - 1;
                }

            }

        }

        /// <summary>
        /// Same conversion as the track bar handler, driven by the combo box. The track bar is
        /// moved without focus, so its own handler does not write the center a second time.
        /// </summary>
        private void comboBoxCenter1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxCenter1.SelectedItem != null)
            {
                if (comboBoxCenter1.Focused)
                {
                    bool hfNumberAsInteger = true;
                    // go to parent form if inside one, don't use any other forms.
                    Control ParentForm = this;
                    while (!(ParentForm is LineArrayApplication) && ParentForm != null)
                    {
                        ParentForm = ParentForm.Parent;
                    }
                    if (ParentForm is LineArrayApplication)
                    {
                        hfNumberAsInteger = !(ParentForm as LineArrayApplication).EngineeringMode;
                    }

                    trackBarCenter1.Value = comboBoxCenter1.Items.Count - 1 - comboBoxCenter1.SelectedIndex;

                    if (myLineArray.LobeParameter.Array.FixingObject.Key.Contains("SQUARE") && hfNumberAsInteger)
                    {
                        int center = int.Parse(comboBoxCenter1.SelectedItem.ToString().Substring(2));

                        myLineArray.LobeParameter.Lobes[0].BeamCenter = (center % 2 == 0 ? center * 2 : center * 2 - 1) - 1;
                    }
                    else
                    {
                        myLineArray.LobeParameter.Lobes[0].BeamCenter = int.Parse(comboBoxCenter1.SelectedItem.ToString()) - 1;
                    }
                }
            }
        }

        private void comboBoxLobeCount_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also fires when updateData selects an entry, writing the same count back into the
            // model.
            myLineArray.LobeParameter.LobeCount = comboBoxLobeCount.SelectedIndex + 1;
        }

        private void buttonFocalPointColor_Click(object sender, EventArgs e)
        {
            // The model and the button color change only when the dialog returns OK.
            ColorDialog aColorDialog = new ColorDialog();
            aColorDialog.Color = myLineArray.LobeParameter.Lobes[0].FocalPointColor;

            if (aColorDialog.ShowDialog(this) == DialogResult.OK)
            {
                myLineArray.LobeParameter.Lobes[0].FocalPointColor = aColorDialog.Color;
                buttonFocalPointColor.BackColor = aColorDialog.Color;
            }
        }

        /// <summary>
        /// Removes areas the project no longer has: a count of 2 drops area 2, and a count of 1
        /// drops areas 1 and 2; area 0 is never removed here. The check boxes are then synced,
        /// which fires checkBoxPreEQ_CheckedChanged without changing the set again.
        /// </summary>
        public void SetNumberOfAudienceAreas(int count)
        {
            if (count < 3)
            {
                myLineArray.PreEQAreas.Remove(2);
            }
            if (count < 2)
            {
                myLineArray.PreEQAreas.Remove(1);
            }

            checkBoxPreEQ3.Checked = myLineArray.PreEQAreas.Contains(2);
            checkBoxPreEQ2.Checked = myLineArray.PreEQAreas.Contains(1);
            checkBoxPreEQ1.Checked = myLineArray.PreEQAreas.Contains(0);
        }

        private void checkBoxPreEQ_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null && cb.Tag != null)
            {
                // The Tag holds the area number. The set is changed, and the audio event raised,
                // only when the box state differs from the set, so syncing the boxes from the
                // model raises nothing.
                int area = int.Parse(cb.Tag.ToString());
                if (cb.Checked)
                {
                    if (!myLineArray.PreEQAreas.Contains(area))
                    {
                        myLineArray.PreEQAreas.Add(area);
                        myLineArray.RaiseAudioPropertiesChangedEvent();
                    }
                }
                else
                {
                    if (myLineArray.PreEQAreas.Contains(area))
                    {
                        myLineArray.PreEQAreas.Remove(area);
                        myLineArray.RaiseAudioPropertiesChangedEvent();
                    }
                }
            }

            checkPreEQAndHighPassForOneBeam();
        }

        private void comboBoxHighPassFreq_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "Off" is stored as -1; any other entry k is stored as Length - k, the inverse of the
            // list order.
            if (comboBoxHighPassFreq.SelectedIndex == 0)
            {
                myLineArray.LobeParameter.Lobes[0].HighPassFrequencyIndex = -1;
            }
            else
            {
                myLineArray.LobeParameter.Lobes[0].HighPassFrequencyIndex = SBTools.Frequency.Length - comboBoxHighPassFreq.SelectedIndex;
            }

            checkPreEQAndHighPassForOneBeam();
        }

        /// <summary>
        /// Re-enables both controls first. With exactly one beam the high-pass selector is disabled
        /// and reset to "Off", whose handler stores -1; the pre-EQ group stays enabled.
        /// </summary>
        private void checkPreEQAndHighPassForOneBeam()
        {
            comboBoxHighPassFreq.Enabled = true;
            groupBoxPreEQ.Enabled = true;

            if (myLineArray.LobeParameter.LobeCount == 1)
            {
                comboBoxHighPassFreq.Enabled = false;
                comboBoxHighPassFreq.SelectedIndex = 0;
            }
        }


        private void showDetailsButton_Click(object sender, EventArgs e)
        {
            // Sets the global flag; the change event then reaches
            // SBTools_DetailedBeamControlChangedEvent, which shows the detailed panels.
            SBTools.DetailedBeamControl = true;
        }
    }
}
