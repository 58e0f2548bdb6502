/*
 * Models one array of columns within a project: its type, description, layout position, lobes and
 * PreEQ settings. Its status comes from the columns that the owning RHProject assigns to it by
 * position. The same values are mirrored in a lazily built SBProperties set under "Szene." keys.
 * The getter builds that set from the fields, and the setter pushes its values back into the
 * fields and lobes. addProperties and loadProperties persist everything under a prefix.
 * EncodeExtra packs a byte block for the hardware, and UpdateFromHardwareExtraData and
 * UpdateFromHardware read data back, while setters keep a list row and group current and raise
 * events.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Windows.Forms;
using System.Drawing;

using BeamWare1;

using BwBase;

using BeamWare2.Communication;


namespace BeamWare2.Objects
{
    /// <summary>
    /// An array never holds its columns itself. Every column query scans myProject and matches
    /// RHColumn.Array against this instance, so the link lives on the column side.
    /// </summary>
    public class RHArray
    {
        /// <summary>
        /// Drives the column count, the DCCReader table index, the display label and the icon size.
        /// It stays Undefined until a type is given, and Undefined yields zero column slots.
        /// </summary>
        RHArrayType arrayType;

        /// <summary>
        /// Owning project. getColumns, HasColumnAssigned and FocusPointInBitmap read columns and
        /// layout bounds from it. The first constructor consults the project to pick a free
        /// description before storing this field.
        /// </summary>
        RHProject myProject;

        /// <summary>
        /// Shown as the list row text and, together with the type, as the group header; changing it
        /// through Description updates both.
        /// </summary>
        string description;
        /// <summary>
        /// May contain line breaks; CommentWithoutLineBreak strips them for the list row.
        /// </summary>
        string comment;

        /// <summary>
        /// Pixel length of the default focus vector. FocusPointInBitmap overwrites this shared
        /// static with 20% of the smaller layout bound each time it computes a default, so every
        /// array sees the latest value.
        /// </summary>
        public static int PixelStdOpeningAngle = 100;
        /// <summary>
        /// Position far outside any bitmap, given to new arrays until a real icon position is set.
        /// </summary>
        public static PointF UndefinedPosInBitmap = new PointF(-100000, -100000);
        PointF posInBitmap;
        /// <summary>
        /// A value of (0,0) counts as empty and makes FocusPointInBitmap compute a default instead
        /// of returning this field.
        /// </summary>
        PointF focusPointInBitmap;
        /// <summary>
        /// -1 means no canvas. CanvasArray resets it to -1 whenever a column slot is empty.
        /// </summary>
        int canvasid;

        //Layout-Position
        float x;  //m
        float y;  //m
        float z;  //m

        // focalpoint
        float h;
        /// <summary>
        /// h, v and r go to the BeamWare1 keys Real.H, Real.V and Real.R, next to x, y and z in
        /// Real.X, Real.Y and Real.Z.
        /// </summary>
        float v;
        float r;
        /// <summary>
        /// bw1_x maps to the key Position.Y, bw1_y to Position.Z and bw1_v to CradleAngle, so these
        /// names are shifted one axis against the keys they fill.
        /// </summary>
        float bw1_x, bw1_y, bw1_v;

        /// <summary>
        /// A public delegate field rather than an event. It is raised with the property name and
        /// this array when description, position, ID or the BeamWare1 set change.
        /// </summary>
        public SBPropertyChangedEventHandler HardwareDataChanged;

        #region LayoutData

        /// <summary>
        /// Drawn on the first LayoutIcon get and kept until LayoutIcon is assigned; column status
        /// changes alone do not redraw it.
        /// </summary>
        Bitmap layoutIcon;

        /// <summary>
        /// Lazily created row for the array list. Setters write into its sub-items by index, so
        /// that order must match the one ListOfArrayItem builds.
        /// </summary>
        ListViewItem listOfArrayItem;

        /// <summary>
        /// Lazily created with DescriptionWithType as header; the Description and ArrayType setters
        /// keep the header current.
        /// </summary>
        ListViewGroup columnGroup;


        /// <summary>
        /// Cached BeamWare1 property set. Null means the next get rebuilds it from the fields,
        /// which UpdateFromHardware uses to force a rebuild.
        /// </summary>
        BwBase.SBProperties beamware1properties;

        #endregion


        #region hardware data
        /// <summary>
        /// Random at construction and stamped into the property set as Szene.BeamWare2ArrayID on
        /// every get of BeamWare1Properties.
        /// </summary>
        uint id;

        /// <summary>
        /// Starts with one default lobe. Both the BeamWare1Properties setter and UpdateFromHardware
        /// clear and refill it.
        /// </summary>
        List<RHColumnDataLobe> lobes;

        /// <summary>
        /// Returns the list itself, not a copy, so callers' changes act on this array's lobes
        /// directly.
        /// </summary>
        public List<RHColumnDataLobe> Lobes
        {
            get { return lobes; }
        }

        #endregion


        #region BW1-compatibility
        /// <summary>
        /// Writes every persistent field as basename plus a suffix; basename "Array3" gives keys
        /// such as "Array3.X". The BeamWare1 set is nested as a single string via saveToString, and
        /// reading it here builds it if it was null. ID and CanvasID are stored as strings.
        /// </summary>
        public void addProperties(ref SBProperties data, string basename)
        {
            data.setValue(basename + ".ArrayType", (int)ArrayType);
            data.setValue(basename + ".Description", Description);
            data.setValue(basename + ".Comment", Comment);
            data.setValue(basename + ".PosInBitmap.X", posInBitmap.X);
            data.setValue(basename + ".PosInBitmap.Y", posInBitmap.Y);
            data.setValue(basename + ".FocusPointInBitmap.X", focusPointInBitmap.X);
            data.setValue(basename + ".FocusPointInBitmap.Y", focusPointInBitmap.Y);
            data.setValue(basename + ".X", x);
            data.setValue(basename + ".Y", y);
            data.setValue(basename + ".Z", z);
            data.setValue(basename + ".H", h);
            data.setValue(basename + ".V", v);
            data.setValue(basename + ".R", r);
            data.setValue(basename + ".BW1_X", bw1_x);
            data.setValue(basename + ".BW1_Y", bw1_y);
            data.setValue(basename + ".BW1_V", bw1_v);
            data.setValue(basename + ".ID", ID.ToString());
            data.setValue(basename + ".CanvasID", CanvasID.ToString());
            data.setValue(basename + ".BeamWare1Properties", BeamWare1Properties.saveToString());
        }

        /// <summary>
        /// Each key falls back to the current value, so a missing key leaves that field as it was.
        /// Setters are used where they exist, so the list row and events update while loading. The
        /// BeamWare1 set is applied last, and its setter overwrites Description, Comment, bw1_*, x,
        /// y, z, h, v and r from the values inside it, so those win over the separate keys.
        /// </summary>
        public void loadProperties(SBProperties data, string basename)
        {
            // The stored int is cast straight back to the enum. An int with no matching member
            // shows as "undef." in ArrayTypeStr and has zero column slots.
            ArrayType = (RHArrayType)data.getValue(basename + ".ArrayType", (int)arrayType);
            Description = data.getValue(basename + ".Description", description);
            Comment = data.getValue(basename + ".Comment", comment);
            float fX = data.getValue(basename + ".PosInBitmap.X", posInBitmap.X);
            float fY = data.getValue(basename + ".PosInBitmap.Y", posInBitmap.Y);
            // Goes through PosInBitmap so SBPropertyChangedEvent fires when the loaded point
            // differs.
            PosInBitmap = new PointF(fX, fY);
            fX = data.getValue(basename + ".FocusPointInBitmap.X", focusPointInBitmap.X);
            fY = data.getValue(basename + ".FocusPointInBitmap.Y", focusPointInBitmap.Y);
            FocusPointInBitmap = new PointF(fX, fY);
            X = data.getValue(basename + ".X", x);
            Y = data.getValue(basename + ".Y", y);
            Z = data.getValue(basename + ".Z", z);
            H = data.getValue(basename + ".H", h);
            V = data.getValue(basename + ".V", v);
            R = data.getValue(basename + ".R", r);
            // The bw1_* values have no setters, so they are assigned without any event.
            bw1_x = data.getValue(basename + ".BW1_X", bw1_x);
            bw1_y = data.getValue(basename + ".BW1_Y", bw1_y);
            bw1_v = data.getValue(basename + ".BW1_V", bw1_v);
            canvasid = data.getValue(basename + ".CanvasID", canvasid);
            // The ID was saved as text. uint.Parse throws a FormatException on anything but an
            // unsigned number, which ends the load before the BeamWare1 set is applied.
            id = uint.Parse(data.getValue(basename + ".ID", id.ToString()));
            // The fallback is the current set serialized, so a missing key reloads the same values
            // into a fresh object.
            string properties = data.getValue(basename + ".BeamWare1Properties", BeamWare1Properties.saveToString());
            SBProperties prop = new SBProperties();
            prop.loadFromString(properties);
            // A new object never equals the cached reference, so the setter always runs, rebuilds
            // lobes and PreEQ, and raises HardwareDataChanged.
            BeamWare1Properties = prop;
        }

        #endregion

        #region derived data

        /// <summary>
        /// True as soon as one assigned slot is online; an array with zero slots gives false.
        /// </summary>
        public bool HasColumnOnline
        {
            get
            {
                RHColumn[] columns = getColumns();
                for (int i = 0; i < columns.Length; i++)
                {
                    // Empty slots are skipped rather than counted as offline.
                    if (columns[i] != null && columns[i].IsOnline) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Every slot must be assigned and online. With zero slots (Undefined, or any type
        /// getColumnCount does not list) the loop never runs and the result is true.
        /// </summary>
        public bool HasAllColumnsOnline
        {
            get
            {
                RHColumn[] columns = getColumns();
                for (int i = 0; i < columns.Length; i++)
                {
                    if ((columns[i] == null) || (!columns[i].IsOnline)) return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Same vacuous rule: a type with zero slots reports all columns assigned.
        /// </summary>
        public bool HasAllColumnsAssigned
        {
            get
            {
                RHColumn[] columns = getColumns();
                for (int i = 0; i < columns.Length; i++)
                {
                    if (columns[i] == null) return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Requires HasAllColumnsOnline and every slot IsUpToDate; zero slots give true.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                if (!HasAllColumnsOnline) return false;
                RHColumn[] columns = getColumns();
                for (int i = 0; i < columns.Length; i++)
                {
                    if ((columns[i] == null) || (!columns[i].IsUpToDate))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

		/// <summary>
		/// A plain accessor; setting it raises no event and does not refresh the list row.
		/// </summary>
		public int CanvasID
		{
			get { return canvasid; }
			set
			{
				if (canvasid != value) {
					canvasid = value;
				}
			}
		}

		/// <summary>
		/// The getter has a side effect: if any slot is empty it sets canvasid to -1 for good, so
		/// the array keeps no canvas until one is set again. Ids 0 to 7 become a quoted one-based
		/// label. For example, canvasid 2 gives "array 3" with the double quotes included; any
		/// other id gives an empty string.
		/// </summary>
		public string CanvasArray
		{
			get
			{
				if (!HasAllColumnsAssigned) {
					canvasid = -1;
				}

				if (CanvasID >= 0 && CanvasID <= 7) {
					return "\"array " + (CanvasID + 1) + "\"";
				}
				return "";
			}
		}

        /// <summary>
        /// The first get builds the set from the fields, with one line array, one box, one audience
        /// area and fixed scene values. Later gets return that same object, so field changes made
        /// afterwards reach it only once the cache is cleared by UpdateFromHardware or replaced
        /// through the setter.
        /// </summary>
        public BwBase.SBProperties BeamWare1Properties
        {
            get
            {
                if (beamware1properties == null)
                {
                    beamware1properties = new SBProperties();
                    beamware1properties.setValue("Szene.ProjectTitle", description);
					beamware1properties.setValue("Szene.ProjectComment", comment);
                    beamware1properties.setValue("Szene.LineArrays.Count", "1");
                    // The fixing object and box identifiers are this type's DCCReader label
                    // prefixed with "frame" and "box". getIndexFromBW1FixingObject matches the
                    // "frame" form back to a type.
                    beamware1properties.setValue("Szene.LineArrays[0].FixingObject.Identifier", "frame" + DCCReader.DCCLabels[ArrayTypeBeamWare1Index]);
                    beamware1properties.setValue("Szene.LineArrays[0].CradleAngle", bw1_v);
                    beamware1properties.setValue("Szene.LineArrays[0].Position.Y", bw1_x);
                    beamware1properties.setValue("Szene.LineArrays[0].Position.Z", bw1_y);
                    beamware1properties.setValue("Szene.LineArrays[0].Real.X", x);
                    beamware1properties.setValue("Szene.LineArrays[0].Real.Y", y);
                    beamware1properties.setValue("Szene.LineArrays[0].Real.Z", z);
                    beamware1properties.setValue("Szene.LineArrays[0].Real.H", h);
                    beamware1properties.setValue("Szene.LineArrays[0].Real.V", v);
                    beamware1properties.setValue("Szene.LineArrays[0].Real.R", r);

                    beamware1properties.setValue("Szene.LineArrays[0].PreEQAreas.Count", PreEQAreas.Count);
                    for (int i = 0; i < PreEQAreas.Count; i++)
                    {
                        beamware1properties.setValue("Szene.LineArrays[0].PreEQAreas[" + i + "]", PreEQAreas[i]);
                    }
                    // preeq stays null until a property set with PreEQ keys is applied, so the
                    // count falls back to 0.
                    int preeqCount = preeq == null ? 0 : preeq.Length;
                    beamware1properties.setValue("Szene.LineArrays[0].PreEQ.Count", preeqCount);
                    for (int i = 0; i < preeqCount; i++)
                    {
                        beamware1properties.setValue("Szene.LineArrays[0].PreEQ[" + i + "]", preeq[i]);
                    }

                    beamware1properties.setValue("Szene.LineArrays[0].BoxCount", "1");
                    beamware1properties.setValue("Szene.LineArrays[0].Box[0].BoxType.Identifier", "box" + DCCReader.DCCLabels[ArrayTypeBeamWare1Index]);
                    beamware1properties.setValue("Szene.LineArrays[0].Box[0].Attenuation", "0");
                    beamware1properties.setValue("Szene.LineArrays[0].Connector[0].ActiveAngle", "0");

                    // One block of keys per lobe, indexed from 0; the setter below reads the same
                    // keys back with its own defaults.
                    beamware1properties.setValue("Szene.LineArrays[0].LobeParameter.LobeCount", Lobes.Count.ToString());
                    for(int i = 0;i<Lobes.Count;i++)
                    {
                        beamware1properties.setValue("Szene.LineArrays[0].LobeParameter.Lobes["+i+"].RelativeLevel", Lobes[i].RelativeLevel);
                        beamware1properties.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].SelectedCenter", Lobes[i].BeamCenter);
                        beamware1properties.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].IsDegrees", Lobes[i].IsAngleControlled ? 1 : 0);
                        beamware1properties.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].Degrees", Lobes[i].Degrees);
                        beamware1properties.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].FocalPoint.X", Lobes[i].FocalPointX);
                        beamware1properties.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].FocalPoint.Y", Lobes[i].FocalPointY);
                        beamware1properties.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].LobeSize", Lobes[i].LobeSize);
                        // An empty lobe color is written as DefaultFocalPointColor at the lobe's
                        // index, and any other color is written as its ARGB int.
                        beamware1properties.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].FocalPointColor", Lobes[i].FocalPointColor.IsEmpty ? DefaultFocalPointColor[i].ToArgb() : Lobes[i].FocalPointColor.ToArgb());
                        beamware1properties.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].HighPassFrequencyIndex", Lobes[i].HighPassFrequencyIndex);
                    }
                    // One default audience area runs from x 5 to x 20 at y 0, with the ear height
                    // taken from the application-wide GlobalEarHeight.
                    beamware1properties.setValue("Szene.AudienceAreas.Count", "1");
                    beamware1properties.setValue("Szene.AudienceArea[0].EarHeight", BeamWare1.LineArrayApplication.GlobalEarHeight);
                    beamware1properties.setValue("Szene.AudienceArea[0].EarHeightPreset", 2); // manuell
                    beamware1properties.setValue("Szene.AudienceArea[0].Identifier", "Audience Area 1");
                    beamware1properties.setValue("Szene.AudienceArea[0].P1.X", "5");
                    beamware1properties.setValue("Szene.AudienceArea[0].P1.Y", "0");
                    beamware1properties.setValue("Szene.AudienceArea[0].P2.X", "20");
                    beamware1properties.setValue("Szene.AudienceArea[0].P2.Y", "0");
                    beamware1properties.setValue("Szene.AirPressure", "100000");
                    beamware1properties.setValue("Szene.Temperature", "20");
                    beamware1properties.setValue("Szene.Humidity", "50");
                    beamware1properties.setValue("RHBeamwareProjectVersion", "3");
                }
                // The array ID is written on every get, not only when the set is built, so a later
                // ID change still reaches the set; any exception from setValue is swallowed.
                try
                {
                    beamware1properties.setValue("Szene.BeamWare2ArrayID", id.ToString());
                }
                catch
                {
                }



                return beamware1properties;

            }
            // Only a different reference starts a reload; assigning the cached object again does
            // nothing. Description and Comment go through their setters and raise events, while
            // the position values are written to the fields directly. ArrayType is not read from
            // the set and keeps its current value.
            set
            {
                if (beamware1properties != value)
                {
                    beamware1properties = value;
                    Description = beamware1properties.getValue("Szene.ProjectTitle", description);
					Comment = beamware1properties.getValue("Szene.ProjectComment", comment);
                    bw1_x = beamware1properties.getValue("Szene.LineArrays[0].Position.Y", bw1_x);
                    bw1_y = beamware1properties.getValue("Szene.LineArrays[0].Position.Z", bw1_y);
                    bw1_v = beamware1properties.getValue("Szene.LineArrays[0].CradleAngle", bw1_v);
                    x = beamware1properties.getValue("Szene.LineArrays[0].Real.X", x);
                    y = beamware1properties.getValue("Szene.LineArrays[0].Real.Y", y);
                    z = beamware1properties.getValue("Szene.LineArrays[0].Real.Z", z);
                    h = beamware1properties.getValue("Szene.LineArrays[0].Real.H", h);
                    v = beamware1properties.getValue("Szene.LineArrays[0].Real.V", v);
                    r = beamware1properties.getValue("Szene.LineArrays[0].Real.R", r);

                    // PreEQAreas and preeq are rebuilt from scratch, so a set without these keys
                    // leaves both empty.
                    PreEQAreas.Clear();
                    int count = beamware1properties.getValue("Szene.LineArrays[0].PreEQAreas.Count", 0);
                    for (int i = 0; i < count; i++)
                    {
                        PreEQAreas.Add(beamware1properties.getValue("Szene.LineArrays[0].PreEQAreas[" + i + "]", 0));
                    }

                    int preeqCount = beamware1properties.getValue("Szene.LineArrays[0].PreEQ.Count", 0);
                    preeq = new float[preeqCount];
                    for (int i = 0; i < preeqCount; i++)
                    {
                        preeq[i] = beamware1properties.getValue("Szene.LineArrays[0].PreEQ[" + i + "]", 0f);
                    }


                    lobes.Clear();
                    // LobeCount is read as text and parsed; int.Parse throws if the stored value
                    // is not an integer.
                    int lobecount = int.Parse(beamware1properties.getValue("Szene.LineArrays[0].LobeParameter.LobeCount", "0"));
                    for (int i = 0; i < lobecount; i++)
                    {
                        // Missing per-lobe keys fall back to fixed values: lobe size 25, center 5,
                        // angle control on, 0 degrees and level, focal point (10, 5), and
                        // high-pass index -1.
                        RHColumnDataLobe l = new RHColumnDataLobe();
                        l.LobeSize = beamware1properties.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].LobeSize", 25);
                        l.BeamCenter = beamware1properties.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].SelectedCenter", 5);
                        l.IsAngleControlled = beamware1properties.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].IsDegrees", 1) == 1;
                        l.Degrees = beamware1properties.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].Degrees", 0.0f);
                        l.RelativeLevel = beamware1properties.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].RelativeLevel", 0.0f);
                        l.FocalPointX = beamware1properties.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].FocalPoint.X", 10.0f);
                        l.FocalPointY = beamware1properties.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].FocalPoint.Y", 5.0f);
                        // A missing color falls back to the default color for index i; stored
                        // colors are ARGB ints turned back with Color.FromArgb.
                        l.FocalPointColor = Color.FromArgb(beamware1properties.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].FocalPointColor", DefaultFocalPointColor[i].ToArgb()));
                        l.HighPassFrequencyIndex = beamware1properties.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].HighPassFrequencyIndex", -1);
                        lobes.Add(l);
                    }

                    // A single event covers the whole reload rather than one per field.
                    RaiseHardwareDataChanged("BeamWare1Properties");
                }

            }
        }
        #endregion

        #region members/properties

        /// <summary>
        /// Writing the new label into the row and the group header creates both if they do not
        /// exist yet. Only SBPropertyChangedEvent is raised, not HardwareDataChanged, and the
        /// cached icon keeps its old size until LayoutIcon is reset.
        /// </summary>
        public RHArrayType ArrayType
        {
            get { return arrayType; }
            set
            {
                if (arrayType != value)
                {
                    arrayType = value;
                    ListOfArrayItem.SubItems[1].Text = ArrayTypeStr;
                    ColumnGroup.Header = DescriptionWithType;
                    RaiseSBPropertyChangedEvent("ArrayType");
                }
            }
        }

        /// <summary>
        /// Builds an image-list key from the type name with "Live" removed, an underscore, and one
        /// letter per slot, from the last position down to the first. N means empty or offline, S
        /// means up to date, O means online but outdated. For ICLive16 with position 1 up to date
        /// and position 2 empty, the key is "IC16" + "_" + "N" + "S", which is "IC16_NS".
        /// </summary>
        public string MyImageKey
        {
            get
            {
                string key = "";
                // Replace removes "Live" anywhere in the name, so ICLiveHybrid16 becomes
                // "ICHybrid16" and ICLiveXL becomes "ICXL".
                key += ArrayType.ToString().Replace("Live", "");
                key += "_";
                RHColumn[] cols = getColumns();
                for (int i = cols.Length - 1; i >= 0; i--)
                {
                    if (cols[i] == null || !cols[i].IsOnline)
                    {
                        key += "N";
                    }
                    else if (cols[i].IsUpToDate)
                    {
                        key += "S";
                    }
                    else
                    {
                        key += "O";
                    }
                }
                return key;
            }
        }

        /// <summary>
        /// Display label per type; values not listed show "undef.". Several labels differ from the
        /// enum name, for example IC168 shows as "IC16/8" and IC16_8 as "IC16-8".
        /// </summary>
        public string ArrayTypeStr
        {
            get
            {
                switch (arrayType)
                {
                    case RHArrayType.IC8: return "IC8";
                    case RHArrayType.IC16: return "IC16";
                    case RHArrayType.IC24: return "IC24";
                    case RHArrayType.IC32: return "IC32";
                    case RHArrayType.IC168: return "IC16/8";
                    case RHArrayType.IC3216: return "IC32/16";
                    case RHArrayType.ICLive8: return "ICLive8";
                    case RHArrayType.ICLive16: return "ICLive16";
                    case RHArrayType.ICLive24: return "ICLive24";
                    case RHArrayType.ICLive32: return "ICLive32";
                    case RHArrayType.ICLLM8: return "ICLLM8";
                    case RHArrayType.ICLiveHybrid16: return "ICLiveHybrid16";
                    case RHArrayType.ICLiveHybrid24: return "ICLiveHybrid24";
                    case RHArrayType.ICSquared8: return "ICSquared8";
                    case RHArrayType.ICSquared16: return "ICSquared16";
                    case RHArrayType.ICSquared24: return "ICSquared24";
                    case RHArrayType.ICSquared32: return "ICSquared32";
                    case RHArrayType.ICSquared40: return "ICSquared40";
                    case RHArrayType.ICSquared48: return "ICSquared48";
                    case RHArrayType.ICSquared64: return "ICSquared64";
                    case RHArrayType.ICSquared80: return "ICSquared80";
                    case RHArrayType.ICSquared96: return "ICSquared96";
                    case RHArrayType.IC48: return "IC48";
                    case RHArrayType.IC64: return "IC64";
                    case RHArrayType.IC16_8: return "IC16-8";
                    case RHArrayType.IC24_16: return "IC24-16";
                    case RHArrayType.IC32_24: return "IC32-24";
                    case RHArrayType.IC8_32: return "IC8-32";
                    case RHArrayType.DC12_2: return "DC12/2";
                    case RHArrayType.ICC12_3: return "ICC12/3";
                    case RHArrayType.ICC24_3: return "ICC24/3";
                    case RHArrayType.ICC36_3: return "ICC36/3";
                    case RHArrayType.ICC48_3: return "ICC48/3";
                    case RHArrayType.ICLiveX: return "ICLiveX";
                    case RHArrayType.ICLiveXX: return "ICLiveXX";
                    case RHArrayType.ICLiveXXX: return "ICLiveXXX";
                    case RHArrayType.ICLiveXXXX: return "ICLiveXXXX";
                    case RHArrayType.ICLiveXXXXX: return "ICLiveXXXXX";
                    case RHArrayType.ICLiveXXXXXX: return "ICLiveXXXXXX";
                    case RHArrayType.ICLiveXXXXXXX: return "ICLiveXXXXXXX";
                    case RHArrayType.ICLiveXXXXXXXX: return "ICLiveXXXXXXXX";
                    case RHArrayType.ICLiveXXXXXXXXXX: return "ICLiveXXXXXXXXXX";
                    case RHArrayType.ICLiveXXXXXXXXXXXX: return "ICLiveXXXXXXXXXXXX";
                    case RHArrayType.ICLiveXL: return "ICLiveXL";
                    case RHArrayType.ICLiveXLLX: return "ICLiveXLLX";
                    case RHArrayType.ICLiveXXL: return "ICLiveXXL";
                    case RHArrayType.ICLiveXLXX: return "ICLiveXLXX";
                    case RHArrayType.ICLiveXLXLX: return "ICLiveXLXLX";
                    case RHArrayType.ICLiveXLXXLX: return "ICLiveXLXXLX";
                    case RHArrayType.ICLiveLX: return "ICLiveLX";
                    case RHArrayType.ICLiveXLX: return "ICLiveXLX";
                    case RHArrayType.ICLiveXXLX: return "ICLiveXXLX";
                    case RHArrayType.ICLiveXXXLX: return "ICLiveXXXLX";
                    case RHArrayType.ICLiveXS: return "ICLiveXS";
                    case RHArrayType.ICLiveXSXLLX: return "ICLiveXSXLLX";

                    default: return "undef.";
                }
            }
        }

        /// <summary>
        /// Only the five mixed types listed here use the IC168 column type; every other type,
        /// Undefined included, gives IC8.
        /// </summary>
        public RHColumnType ColumnType
        {
            get
            {
                if (ArrayType == RHArrayType.IC168 ||
                    ArrayType == RHArrayType.IC3216 ||
                    ArrayType == RHArrayType.IC16_8 ||
                    ArrayType == RHArrayType.IC24_16 ||
                    ArrayType == RHArrayType.IC32_24) return RHColumnType.IC168; else return RHColumnType.IC8;
            }
        }

        /// <summary>
        /// Returns one slot per column of the type, indexed by PosInArray minus one, so position 1
        /// lands in slot 0, and unassigned slots stay null. A fresh array is built on each call, so
        /// the caller owns it.
        /// </summary>
        public RHColumn[] getColumns()
        {
            RHColumn[] columns = new RHColumn[getColumnCount(ArrayType)];
            for (int i = 0; i < myProject.ColumnCount; i++)
            {
                RHColumn column = myProject.getColumn(i);
                if (column.Array == this)
                {
                    try
                    {
                        // A position outside the slot range, such as position 5 on a four-slot
                        // IC32 or position 0, throws in the indexer, and the empty catch drops
                        // that column.
                        columns[column.PosInArray - 1] = column;
                    }
                    catch { }
                }
            }
            return columns;
        }

        /// <summary>
        /// Returns the COM port of the lowest assigned position that has a non-empty one; an empty
        /// string means no slot had a port.
        /// </summary>
        public string GetCOMPort()
        {
            RHColumn[] columns = getColumns();
            for (int i = 0; i < columns.Length; i++)
            {
                if (columns[i] != null && columns[i].COMPort != "")
                {
                    return columns[i].COMPort;
                }
            }
            return "";
        }

        /// <summary>
        /// Scans the project's columns directly instead of getColumns, so a column at a position
        /// beyond the type's slot count still counts as assigned here.
        /// </summary>
        public bool HasColumnAssigned(int posInArray)
        {
            for (int i = 0; i < myProject.ColumnCount; i++)
            {
                if (myProject.getColumn(i).Array == this && myProject.getColumn(i).PosInArray == posInArray)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Index into the DCCReader tables (labels and beam centers) and into the impulse-response
        /// calculation. The values do not follow enum order and skip 10 to 13. Types not listed,
        /// Undefined included, give -1.
        /// </summary>
        public int ArrayTypeBeamWare1Index
        {
            get
            {
                switch (arrayType)
                {
                    case RHArrayType.IC8: return 0;
                    case RHArrayType.IC16: return 1;
                    case RHArrayType.IC24: return 2;
                    case RHArrayType.IC32: return 3;
                    case RHArrayType.IC168: return 4;
                    case RHArrayType.IC3216: return 5;
                    case RHArrayType.ICLive8: return 6;
                    case RHArrayType.ICLive16: return 7;
                    case RHArrayType.ICLLM8: return 8;
                    case RHArrayType.ICLiveHybrid16: return 9;
                    case RHArrayType.ICSquared8: return 14;
                    case RHArrayType.ICSquared16: return 15;
                    case RHArrayType.ICSquared24: return 16;
                    case RHArrayType.ICSquared32: return 17;
                    case RHArrayType.ICSquared40: return 18;
                    case RHArrayType.ICSquared48: return 19;
                    case RHArrayType.ICLiveHybrid24: return 20;
                    case RHArrayType.ICLive24: return 21;
                    case RHArrayType.ICLive32: return 33;
                    case RHArrayType.ICSquared64: return 22;
                    case RHArrayType.ICSquared80: return 23;
                    case RHArrayType.ICSquared96: return 24;
                    case RHArrayType.IC48: return 25;
                    case RHArrayType.IC64: return 26;
                    case RHArrayType.IC16_8: return 27;
                    case RHArrayType.IC24_16: return 28;
                    case RHArrayType.IC32_24: return 29;
                    case RHArrayType.IC8_32: return 30;
                    case RHArrayType.DC12_2: return 31;
                    case RHArrayType.ICC12_3: return 32;
                    case RHArrayType.ICLiveX: return 34;
                    case RHArrayType.ICLiveXL: return 35;
                    case RHArrayType.ICLiveXXL: return 36;
                    case RHArrayType.ICLiveLX: return 37;
                    case RHArrayType.ICLiveXX: return 38;
                    case RHArrayType.ICLiveXLLX: return 39;
                    case RHArrayType.ICLiveXLXX: return 40;
                    case RHArrayType.ICLiveXXXX: return 41;
                    case RHArrayType.ICLiveXS: return 42;
                    case RHArrayType.ICLiveXSXLLX: return 43;
                    case RHArrayType.ICLiveXXXXXX: return 44;
                    case RHArrayType.ICLiveXXXXXXXX: return 45;
                    case RHArrayType.ICLiveXLXXLX: return 46;
                    case RHArrayType.ICLiveXXLX: return 47;
                    case RHArrayType.ICLiveXXX: return 48;
                    case RHArrayType.ICLiveXXXXX: return 49;
                    case RHArrayType.ICLiveXLXLX: return 50;
                    case RHArrayType.ICLiveXXXXXXX: return 51;
                    case RHArrayType.ICLiveXLX: return 52;
                    case RHArrayType.ICLiveXXXXXXXXXX: return 53;
                    case RHArrayType.ICLiveXXXXXXXXXXXX: return 54;
                    case RHArrayType.ICLiveXXXLX: return 55;
                    case RHArrayType.ICC24_3: return 56;
                    case RHArrayType.ICC36_3: return 57;
                    case RHArrayType.ICC48_3: return 58;

                    default: return -1;
                }
            }
        }

        /// <summary>
        /// Reverses ArrayTypeBeamWare1Index for indices 0 to 7 only; any other index, even one that
        /// belongs to a later type in that mapping, gives Undefined.
        /// </summary>
        public static RHArrayType getIndexFromBW1Index(int bw1index)
        {
            switch (bw1index)
            {
                case 0: return RHArrayType.IC8;
                case 1: return RHArrayType.IC16;
                case 2: return RHArrayType.IC24;
                case 3: return RHArrayType.IC32;
                case 4: return RHArrayType.IC168;
                case 5: return RHArrayType.IC3216;
                case 6: return RHArrayType.ICLive8;
                case 7: return RHArrayType.ICLive16;

                default: return RHArrayType.Undefined;
            }
        }

        /// <summary>
        /// Finds the DCCReader label whose "frame" form equals the identifier and maps its index
        /// back. An unknown identifier gives IC8, while a known label at index 8 or higher gives
        /// Undefined through getIndexFromBW1Index.
        /// </summary>
        public static RHArrayType getIndexFromBW1FixingObject(string fixingObjectIdentifier)
        {
            for (int i = 0; i < DCCReader.DCCLabels.Length; i++)
            {
                if (fixingObjectIdentifier == "frame" + DCCReader.DCCLabels[i])
                {
                    return getIndexFromBW1Index(i);
                }
            }
            return RHArrayType.IC8;
        }

        /// <summary>
        /// Changing the id through this setter raises HardwareDataChanged with the name "ArrayID".
        /// </summary>
        public uint ID
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    RaiseHardwareDataChanged("ArrayID");
                }
            }
        }

        /// <summary>
        /// Collects the slots before changing the id, then writes the field directly, so no
        /// HardwareDataChanged is raised. Each slot's column is then registered again with this
        /// array at its one-based position. Every slot is dereferenced, so all columns must be
        /// assigned before this is called.
        /// </summary>
        public void setArrayID(uint newID)
        {
            RHColumn[] cols = getColumns();
            id = newID;
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i].SetArrayAndPosition(this, i + 1);
            }
        }

        /// <summary>
        /// Sub-item order is fixed: 0 description, 1 type with the enum value as tag, 2 status, 3
        /// lobe count, 4 PreEQ yes/no, 5 to 7 X, Y and Z through SBTools.ConvertLength, 8 to 10 H,
        /// V and R, 11 canvas label, 12 comment. The X, Y and Z setters and UpdateListOfArrayItem
        /// write by these indices.
        /// </summary>
        public ListViewItem ListOfArrayItem
        {
            get
            {
                if (listOfArrayItem == null)
                {
                    listOfArrayItem = new ListViewItem(Description);
                    listOfArrayItem.Tag = this;
                    ListViewItem.ListViewSubItem li = new ListViewItem.ListViewSubItem(listOfArrayItem, ArrayTypeStr);
                    li.Tag = (int)arrayType;
                    listOfArrayItem.SubItems.Add(li);
                    listOfArrayItem.SubItems.Add(Status);
                    listOfArrayItem.SubItems.Add(Lobes.Count.ToString());
                    listOfArrayItem.SubItems.Add(PreEQAreas.Count > 0 ? "yes" : "no");
                    listOfArrayItem.SubItems.Add(string.Format("{0:F1}", BeamWare1.SBTools.ConvertLength(X)));
                    listOfArrayItem.SubItems.Add(string.Format("{0:F1}", BeamWare1.SBTools.ConvertLength(Y)));
                    listOfArrayItem.SubItems.Add(string.Format("{0:F1}", BeamWare1.SBTools.ConvertLength(Z)));
                    listOfArrayItem.SubItems.Add(string.Format("{0:F1}", H));
                    listOfArrayItem.SubItems.Add(string.Format("{0:F1}", V));
                    listOfArrayItem.SubItems.Add(string.Format("{0:F1}", R));
					// Reading CanvasArray here can already reset canvasid to -1 when a slot is
					// empty.
					listOfArrayItem.SubItems.Add(CanvasArray);
                    listOfArrayItem.SubItems.Add(CommentWithoutLineBreak);
                    listOfArrayItem.ImageKey = MyImageKey;
                }
                return listOfArrayItem;
            }
        }


        /// <summary>
        /// Refreshes sub-items 2 to 12 and the image key in the same order ListOfArrayItem created
        /// them. The text and type columns are kept current by the Description and ArrayType
        /// setters instead.
        /// </summary>
        public void UpdateListOfArrayItem()
        {
            ListViewItem item = ListOfArrayItem;
            int i = 2;
            item.SubItems[i++].Text = Status;
            item.SubItems[i++].Text = Lobes.Count.ToString();
            item.SubItems[i++].Text = PreEQAreas.Count > 0 ? "yes" : "no";
            item.SubItems[i++].Text = string.Format("{0:F1}", BeamWare1.SBTools.ConvertLength(X));
            item.SubItems[i++].Text = string.Format("{0:F1}", BeamWare1.SBTools.ConvertLength(Y));
            item.SubItems[i++].Text = string.Format("{0:F1}", BeamWare1.SBTools.ConvertLength(Z));
            item.SubItems[i++].Text = string.Format("{0:F1}", H);
            item.SubItems[i++].Text = string.Format("{0:F1}", V);
            item.SubItems[i++].Text = string.Format("{0:F1}", R);
            item.SubItems[i++].Text = CanvasArray;
            item.SubItems[i++].Text = CommentWithoutLineBreak;
            item.ImageKey = MyImageKey;

        }

        public ListViewGroup ColumnGroup
        {
            get
            {
                if (columnGroup == null)
                {
                    columnGroup = new ListViewGroup(DescriptionWithType);
                }
                return columnGroup;
            }
        }

        /// <summary>
        /// Updates the row text and group header, creating them if needed. It raises both events,
        /// since the label is part of the hardware data.
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                if (description != value)
                {
                    description = value;
                    ListOfArrayItem.Text = description;
                    ColumnGroup.Header = DescriptionWithType;
                    RaiseHardwareDataChanged("Description");
                    RaiseSBPropertyChangedEvent("Description");
                }
            }
        }


        /// <summary>
        /// Raises only SBPropertyChangedEvent; the row's comment column changes on the next
        /// UpdateListOfArrayItem.
        /// </summary>
        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                if (comment != value)
                {
                    comment = value;
                    RaiseSBPropertyChangedEvent("Comment");
                }
            }
        }


        /// <summary>
        /// Removes only Environment.NewLine sequences, so a lone line feed stays wherever NewLine
        /// is a carriage return plus line feed; null gives an empty string.
        /// </summary>
        public string CommentWithoutLineBreak
        {
            get
            {
                if (comment == null) return "";
                return comment.Replace(Environment.NewLine, "");
            }
        }

        public override string ToString()
        {
            return DescriptionWithType;
        }

        /// <summary>
        /// A new IC16 array shows as "new Array (IC16)"; a null description leaves just " (IC16)"
        /// because concatenation treats null as empty.
        /// </summary>
        public string DescriptionWithType
        {
            get
            {
                return description + " (" + ArrayTypeStr + ")";
            }
        }

        /// <summary>
        /// An empty slot returns "incomplete" at once. After that the up-to-date flag is tested
        /// before the online flag. So "synchronized" needs every column up to date, whatever its
        /// online state, and "not synchronized" needs all columns online with one outdated.
        /// Anything else is "offline". Zero slots give "synchronized".
        /// </summary>
        public string Status
        {
            get
            {
                RHColumn[] columns = getColumns();
                bool online = true;
                bool sync = true;
                for (int i = 0; i < columns.Length; i++)
                {
                    if (columns[i] == null)
                    {
                        return "incomplete";
                    }
                    if (!columns[i].IsOnline) online = false;
                    if (!columns[i].IsUpToDate) sync = false;
                }
                if (sync) return "synchronized";
                if (online) return "not synchronized";
                return "offline";
            }
        }

        /// <summary>
        /// Does nothing unless at least one column is online. One impulse-response matrix is
        /// computed from all lobes, the type's DCCReader index and PreEQ, and that same matrix is
        /// handed to every assigned column, online or not.
        /// </summary>
        public void CalculateCurrentTestFIR()
        {
            if (HasColumnOnline)
            {
                float[,] impResponse = RHCommunicationBase.getImpResponse(lobes, ArrayTypeBeamWare1Index, PreEQ);
                RHColumn[] columns = getColumns();
                for (int i = 0; i < columns.Length; i++)
                {
                    if (columns[i] != null)
                    {
                        columns[i].ExtractCurrentTestFIR(impResponse);
                    }
                }
            }
        }

        /// <summary>
        /// Indices of the audience areas the PreEQ applies to. EncodeExtra turns them into a bit
        /// mask, and UpdateFromHardwareExtraData reads back only areas 0 to 2.
        /// </summary>
        List<int> preEQAreas;

        public List<int> PreEQAreas
        {
            get
            {
                if (preEQAreas == null)
                {
                    preEQAreas = new List<int>();
                }
                return preEQAreas;
            }
        }

        /// <summary>
        /// Null until a property set with PreEQ keys is applied or EncodeExtra runs with
        /// includePreEQ.
        /// </summary>
        float[] preeq;

        int[] fir;

        /// <summary>
        /// Returns the stored array itself, or null; callers have to handle both.
        /// </summary>
        public float[] PreEQ
        {
            get
            {
                return preeq;
            }
        }

        #endregion



        public event SBPropertyChangedEventHandler SBPropertyChangedEvent;

        /// <summary>
        /// Sixteen colors indexed by lobe position, used when a lobe's color is empty on save or
        /// its key is missing on load.
        /// </summary>
        public static Color[] DefaultFocalPointColor = new Color[]{
            Color.Red,
            Color.Blue,
            Color.Green,
            Color.Yellow,
            Color.Violet,
            Color.Turquoise,
            Color.Magenta,
            Color.Cyan,
            Color.Khaki,
            Color.HotPink,
            Color.LightBlue,
            Color.LightCyan,
            Color.LightGreen,
            Color.Pink,
            Color.Plum,
            Color.DarkGray
        };

        /// <summary>
        /// Picks the first free description: "new Array", then "new Array 2", "new Array 3" and so
        /// on, each checked against the project. The array starts at the off-bitmap icon position,
        /// with no canvas, type Undefined, one default lobe and bw1_y at 2. The id is a random
        /// double scaled to the full uint range.
        /// </summary>
        public RHArray(RHProject myProject)
        {
            description = "new Array";
            int c = 2;
            while (myProject.getArray(description) != null)
            {
                description = "new Array " + c;
                c++;
            }
            posInBitmap = UndefinedPosInBitmap;
            focusPointInBitmap = new PointF(0, 0);
            canvasid = -1;
            x = 0;
            y = 0;
            z = 0;
            h = 0;
            v = 0;
            r = 0;
            bw1_v = 0;
            bw1_x = 0;
            bw1_y = 2;
            layoutIcon = null;
            listOfArrayItem = null;
            arrayType = RHArrayType.Undefined;
            beamware1properties = null;
            id = (uint)(SB.Commons.Random.NextDouble() * uint.MaxValue);
            lobes = new List<RHColumnDataLobe>();
            lobes.Add(new RHColumnDataLobe());
            this.myProject = myProject;
        }

        public RHArray(RHProject myProject, RHArrayType type)
            : this(myProject)
        {
            arrayType = type;
            // Places the first lobe's beam center at half of this type's DCCReader center value.
            lobes[0].BeamCenter = DCCReader.DCCCenters[ArrayTypeBeamWare1Index] / 2;
        }

        public RHArray(RHProject myProject, RHArrayType type, PointF iconPosition)
            : this(myProject, type)
        {
            posInBitmap = iconPosition;
        }

        /// <summary>
        /// Starts from the defaults of the first constructor and then overwrites them from the
        /// hardware data through UpdateFromHardware.
        /// </summary>
        public RHArray(RHProject myProject, RHColumnData onlinedata)
            : this(myProject)
        {
            UpdateFromHardware(onlinedata);
        }

        /// <summary>
        /// Extracts the informations of the extra data field in the dcc message
        /// </summary>
        /// <param name="_data"></param>
        public void UpdateFromHardwareExtraData(byte[] _data)
        {
            // Blocks that are empty or not a multiple of 128 bytes long are ignored. Byte 0 holds
            // the audience area count.
            if (_data.Length % 128 != 0 || _data.Length == 0) return;
            byte areas = _data[0];
            bool isCurrentLayout = true;

            // Tells two layouts apart: the newer one stores a float position at offset 61, while
            // the older one begins its comment there. A finite value between -1000 and 1000 that
            // is zero, or at least 0.001 in size, counts as the newer layout. A value such as
            // 1e-30, NaN or 5000 selects the older one.
            float lineArrayYAtOffset61 = BitConverter.ToSingle(_data, 61);
            if ((lineArrayYAtOffset61 >= -1000.0f) && (lineArrayYAtOffset61 <= 1000.0f) &&
                ((lineArrayYAtOffset61 == 0.0) || (lineArrayYAtOffset61 >= 0.001|| lineArrayYAtOffset61 <= -0.001)) &&
                    (!float.IsNaN(lineArrayYAtOffset61)) && (!float.IsInfinity((lineArrayYAtOffset61))))
            {

            }
            else
            {
                isCurrentLayout = false;
            }
            // Values go only into the cached property set, which is built first if needed. The
            // bw1_* fields, preeq and PreEQAreas are not updated by this method.
            if (isCurrentLayout)
            {
                // BeamWare aus BeamWare2 (aber keine aktuelle Version)

                if (areas > 0)
                {
                    BeamWare1Properties.setValue("Szene.AudienceAreas.Count", (int)areas);
                    // Newer layout: 20 bytes per area starting at offset 1, holding five floats
                    // P1.X, P1.Y, P2.X, P2.Y and ear height, so area 1 starts at 21. Non-finite
                    // values fall back to fixed defaults.
                    for (byte i = 0; i < areas; i++)
                    {
                        float p1x = BitConverter.ToSingle(_data, i * 20 + 1);
                        if (float.IsInfinity(p1x) || float.IsNaN(p1x)) p1x = 5f;
                        float p1y = BitConverter.ToSingle(_data, i * 20 + 5);
                        if (float.IsInfinity(p1y) || float.IsNaN(p1y)) p1y = 0f;
                        float p2x = BitConverter.ToSingle(_data, i * 20 + 9);
                        if (float.IsInfinity(p2x) || float.IsNaN(p2x)) p2x = 20f;
                        float p2y = BitConverter.ToSingle(_data, i * 20 + 13);
                        if (float.IsInfinity(p2y) || float.IsNaN(p2y)) p2y = 0f;
                        float earheight = BitConverter.ToSingle(_data, i * 20 + 17);
                        if (float.IsInfinity(earheight) || float.IsNaN(earheight)) earheight = 1.2f;
                        BeamWare1Properties.setValue("Szene.AudienceArea[" + i + "].P1.X", p1x);
                        BeamWare1Properties.setValue("Szene.AudienceArea[" + i + "].P1.Y", p1y);
                        BeamWare1Properties.setValue("Szene.AudienceArea[" + i + "].P2.X", p2x);
                        BeamWare1Properties.setValue("Szene.AudienceArea[" + i + "].P2.Y", p2y);
                        BeamWare1Properties.setValue("Szene.AudienceArea[" + i + "].EarHeight", earheight);
                        BeamWare1Properties.setValue("Szene.AudienceArea[" + i + "].EarHeightPreset", 2); // manuell
                    }
                }

                // Offsets 61, 65 and 69 are where EncodeExtra writes the three position floats
                // after padding to 61 bytes.
                float lineArrayY = BitConverter.ToSingle(_data, 61);
                if (float.IsInfinity(lineArrayY) || float.IsNaN(lineArrayY)) lineArrayY = 0f;
                float lineArrayZ = BitConverter.ToSingle(_data, 65);
                if (float.IsInfinity(lineArrayZ) || float.IsNaN(lineArrayZ)) lineArrayZ = 2f;
                float lineArrayAngle = BitConverter.ToSingle(_data, 69);
                if (float.IsInfinity(lineArrayAngle) || float.IsNaN(lineArrayAngle)) lineArrayAngle = 0f;
                BeamWare1Properties.setValue("Szene.LineArrays[0].Position.Y", lineArrayY);
                BeamWare1Properties.setValue("Szene.LineArrays[0].Position.Z", lineArrayZ);
                BeamWare1Properties.setValue("Szene.LineArrays[0].CradleAngle", lineArrayAngle);

                string comment = "";
                // The comment fills bytes 73 to 123, which is 51 bytes and matches the
                // 51-byte cut in EncodeExtra. A 255 byte, the padding value EncodeExtra uses,
                // ends it. The bytes are read as UTF-8.
                List<byte> commentBytes = new List<byte>();
                for (int k = 73; k < 124; k++)
                {
                    if (_data[k] == 255)
                    {
                        break;
                    }
                    commentBytes.Add(_data[k]);
                }
                comment = Encoding.UTF8.GetString(commentBytes.ToArray());
                BeamWare1Properties.setValue("Szene.ProjectComment", comment);
            }

            else
            {
                if (areas > 0)
                {
                    BeamWare1Properties.setValue("Szene.AudienceAreas.Count", (int)areas);
                    // Older layout: 16 bytes per area with no ear height, which comes from
                    // GlobalEarHeight instead; the position floats then sit at 49, 53 and 57.
                    for (byte i = 0; i < areas; i++)
                    {
                        float p1x = BitConverter.ToSingle(_data, i * 16 + 1);
                        if (float.IsInfinity(p1x) || float.IsNaN(p1x)) p1x = 5f;
                        float p1y = BitConverter.ToSingle(_data, i * 16 + 5);
                        if (float.IsInfinity(p1y) || float.IsNaN(p1y)) p1y = 0f;
                        float p2x = BitConverter.ToSingle(_data, i * 16 + 9);
                        if (float.IsInfinity(p2x) || float.IsNaN(p2x)) p2x = 20f;
                        float p2y = BitConverter.ToSingle(_data, i * 16 + 13);
                        if (float.IsInfinity(p2y) || float.IsNaN(p2y)) p2y = 0f;
                        BeamWare1Properties.setValue("Szene.AudienceArea[" + i + "].P1.X", p1x);
                        BeamWare1Properties.setValue("Szene.AudienceArea[" + i + "].P1.Y", p1y);
                        BeamWare1Properties.setValue("Szene.AudienceArea[" + i + "].P2.X", p2x);
                        BeamWare1Properties.setValue("Szene.AudienceArea[" + i + "].P2.Y", p2y);
                        BeamWare1Properties.setValue("Szene.AudienceArea[" + i + "].EarHeight", BeamWare1.LineArrayApplication.GlobalEarHeight);
                        BeamWare1Properties.setValue("Szene.AudienceArea[" + i + "].EarHeightPreset", 2); // manuell
                    }
                }

                float lineArrayY = BitConverter.ToSingle(_data, 49);
                if (float.IsInfinity(lineArrayY) || float.IsNaN(lineArrayY)) lineArrayY = 0f;
                float lineArrayZ = BitConverter.ToSingle(_data, 53);
                if (float.IsInfinity(lineArrayZ) || float.IsNaN(lineArrayZ)) lineArrayZ = 2f;
                float lineArrayAngle = BitConverter.ToSingle(_data, 57);
                if (float.IsInfinity(lineArrayAngle) || float.IsNaN(lineArrayAngle)) lineArrayAngle = 0f;
                BeamWare1Properties.setValue("Szene.LineArrays[0].Position.Y", lineArrayY);
                BeamWare1Properties.setValue("Szene.LineArrays[0].Position.Z", lineArrayZ);
                BeamWare1Properties.setValue("Szene.LineArrays[0].CradleAngle", lineArrayAngle);

                string comment = "";
                // The older comment runs from offset 61 up to 123, one byte per character by its
                // code value, and stops at the first 255.
                for (int k = 61; k < 124; k++)
                {
                    if (_data[k] == 255)
                    {
                        break;
                    }
                    comment += Convert.ToChar(_data[k]).ToString();
                }
                BeamWare1Properties.setValue("Szene.ProjectComment", comment);
            }

            // Bytes past 128 hold the PreEQ section: a count at 128, that many floats from 129,
            // then one area mask byte.
            if (_data.Length > 128)
            {
                int preeqCount = _data[128];
                // Only counts 1 to 31 are read. With 31 floats the mask sits at 129 + 4 * 31 =
                // 253, still inside a 256-byte block.
                if (preeqCount < 32 && preeqCount != 0) // BW2 Pro Hardware
                {
                    float[] preeq = new float[preeqCount];
                    for (int i = 0; i < preeqCount; i++)
                    {
                        preeq[i] = BitConverter.ToSingle(_data, 129 + 4 * i);
                    }
                    // Bits 0, 1 and 2 select areas 0, 1 and 2, and higher bits are ignored; mask 5
                    // gives areas 0 and 2.
                    byte areaMask = _data[129 + 4 * preeqCount];
                    List<int> preeqareas = new List<int>();
                    if ((areaMask & 1) == 1) preeqareas.Add(0);
                    if ((areaMask & 2) == 2) preeqareas.Add(1);
                    if ((areaMask & 4) == 4) preeqareas.Add(2);

                    BeamWare1Properties.setValue("Szene.LineArrays[0].PreEQ.Count", preeqCount);
                    for (int i = 0; i < preeqCount; i++)
                    {
                        BeamWare1Properties.setValue("Szene.LineArrays[0].PreEQ[" + i + "]", preeq[i]);
                    }

                    BeamWare1Properties.setValue("Szene.LineArrays[0].PreEQAreas.Count", preeqareas.Count);
                    for (int i = 0; i < preeqareas.Count; i++)
                    {
                        BeamWare1Properties.setValue("Szene.LineArrays[0].PreEQAreas[" + i + "]", preeqareas[i]);
                    }

                }
            }
        }


        /// <summary>
        /// Values are applied through setters, so each change raises events and updates the list
        /// row. The type is set first because the beam-center lookup below depends on it.
        /// </summary>
        public void UpdateFromHardware(RHColumnData onlinedata)
        {
            ArrayType = onlinedata.ArrayType;
            ID = onlinedata.ArrayID;
            Description = onlinedata.ArrayLabel;
            X = onlinedata.X;
            Y = onlinedata.Y;
            Z = onlinedata.Z;
            H = onlinedata.H;
            V = onlinedata.V;
            R = onlinedata.R;
            lobes.Clear();
            for (int i = 0; i < onlinedata.lobes.Count; i++)
            {
                // Lobes are copied with Clone. Any lobe whose beam center exceeds the type's
                // DCCReader center value is dropped.
                if (onlinedata.lobes[i].BeamCenter <= DCCReader.DCCCenters[ArrayTypeBeamWare1Index])
                {
                    lobes.Add(onlinedata.lobes[i].Clone());
                }
            }
            // Clearing the cache makes the next get rebuild the property set from the new fields,
            // and one HardwareDataChanged announces that.
            beamware1properties = null;
            RaiseHardwareDataChanged("BeamWare1Properties");
        }

        /// <summary>
        /// Listeners receive the property name and this array; nothing is raised when no handler is
        /// attached.
        /// </summary>
        public void RaiseSBPropertyChangedEvent(string property)
        {
            if (SBPropertyChangedEvent != null)
            {
                SBPropertyChangedEvent(property, this);
            }
        }

        public void RaiseHardwareDataChanged(string property)
        {
            if (HardwareDataChanged != null)
            {
                HardwareDataChanged(property, this);
            }
        }


        /// <summary>
        /// Returns null for Undefined and for types drawn through the default case that have zero
        /// columns. The icon is 13 pixels wide. A few types have fixed heights, and the rest get 3
        /// + 7 pixels per column, so six columns give 45.
        /// </summary>
        public Bitmap LayoutIcon
        {
            get
            {
                if (ArrayType == RHArrayType.Undefined) return null;
                if (layoutIcon == null)
                {
                    switch (arrayType)
                    {
                        case RHArrayType.IC8:
                        case RHArrayType.ICLive8:
                            layoutIcon = new Bitmap(13, 10);
                            break;
                        case RHArrayType.IC168:
                        case RHArrayType.IC16:
                        case RHArrayType.ICLive16:
                        case RHArrayType.IC16_8:
                            layoutIcon = new Bitmap(13, 17);
                            break;
                        case RHArrayType.IC24:
                            layoutIcon = new Bitmap(13, 24);
                            break;
                        case RHArrayType.IC3216:
                        case RHArrayType.IC32:
                            layoutIcon = new Bitmap(13, 31);
                            break;
                        default:
                            if (getColumnCount(arrayType) == 0) return null;
                            layoutIcon = new Bitmap(13, 3 + 7 * getColumnCount(arrayType));
                            break;
                    }
                    Graphics g = Graphics.FromImage(layoutIcon);
                    g.FillRectangle(Brushes.LightGray, 0, 0, layoutIcon.Width, layoutIcon.Height);
                    g.DrawLine(Pens.Black, 0, 0, layoutIcon.Width - 1, 0);
                    g.DrawLine(Pens.Black, layoutIcon.Width - 1, 0, layoutIcon.Width - 1, layoutIcon.Height - 1);
                    g.DrawLine(Pens.Black, 0, 0, 0, layoutIcon.Height - 1);
                    g.DrawLine(Pens.Black, 0, layoutIcon.Height - 1, layoutIcon.Width - 1, layoutIcon.Height - 1);
                    RHColumn[] columns = getColumns();
                    // Each slot is (height - 3) / column count pixels tall. IC168 has one column
                    // but height 17, so its slot is 14 pixels; ICSquared48 gets (45 - 3) / 6 = 7.
                    int slotHeight = (layoutIcon.Height - 3) / columns.Length;
                    for (int i = 0; i < columns.Length; i++)
                    {
                        // Reversed order puts the last position at the top of the icon and
                        // position 1 at the bottom.
                        int slotIndex = columns.Length - i - 1;
                        Brush slotColor = new SolidBrush(RHProject.ColorOffline);
                        if (columns[slotIndex] != null && columns[slotIndex].IsOnline)
                        {
                            if (columns[slotIndex].IsUpToDate)
                            {
                                slotColor = new SolidBrush(RHProject.ColorSynchronized);
                            }
                            else
                            {
                                slotColor = new SolidBrush(RHProject.ColorOutdated);
                            }
                        }
                        Rectangle rec = new Rectangle(2, 2 + slotHeight * i, 9, slotHeight - 1);
                        g.FillRectangle(slotColor, rec);
                        // An empty slot gets a white box inset 2 pixels on each side, on top of
                        // the offline color.
                        if (columns[slotIndex] == null)
                        {
                            rec.Width -= 4;
                            rec.X += 2;
                            rec.Height -= 4;
                            rec.Y += 2;
                            g.FillRectangle(Brushes.White, rec);
                        }
                    }
                }
                // When the row is selected, a new bitmap 4 pixels larger frames the cached icon
                // with a black border. The cache itself stays unframed, and each such call
                // allocates a fresh bitmap.
                if (ListOfArrayItem.Selected)
                {
                    Bitmap newIcon = new Bitmap(layoutIcon.Width + 4, layoutIcon.Height + 4);
                    Graphics g2 = Graphics.FromImage(newIcon);
                    g2.DrawRectangle(Pens.Black, 0, 0, newIcon.Width - 1, newIcon.Height - 1);
                    g2.DrawImageUnscaled(layoutIcon, 2, 2);
                    return newIcon;
                }
                else
                {
                    return layoutIcon;
                }
            }
            // Assigning null clears the cache so the next get redraws from the current type and
            // column states.
            set { layoutIcon = value; }
        }

        public PointF PosInBitmap
        {
            get { return posInBitmap; }
            set
            {
                if (posInBitmap != value)
                {
                    posInBitmap = value;
                    RaiseSBPropertyChangedEvent("PosInBitmap");
                }
            }
        }


        /// <summary>
        /// When the stored point is (0,0), a default is computed on every get and never stored. It
        /// is a vector PixelStdOpeningAngle pixels long pointing from the icon toward the layout
        /// center, taken relative to PosInBitmap. Bounds 500 by 300 at the origin give a length of
        /// 60 and center (250, 150), so an icon at (250, 50) gives (0, 60).
        /// </summary>
        public PointF FocusPointInBitmap
        {
            get
            {
                if (focusPointInBitmap.IsEmpty)
                {
                    try
                    {
                        RectangleF bounds = myProject.LayoutBitmapBounds;
                        PixelStdOpeningAngle = (int)(0.2 * Math.Min(bounds.Width, bounds.Height));
                        PointF center = new PointF(bounds.Left + 0.5f * bounds.Width, bounds.Top + 0.5f * bounds.Height);
                        PointF fp = new PointF(PixelStdOpeningAngle, 0);
                        // An icon exactly at the center has no direction, so the vector keeps its
                        // default along +X.
                        if (!center.Equals(PosInBitmap))
                        {
                            float norm = (float)Math.Sqrt((center.X - PosInBitmap.X) * (center.X - PosInBitmap.X) + (center.Y - PosInBitmap.Y) * (center.Y - PosInBitmap.Y));
                            fp.X = (center.X - PosInBitmap.X) * PixelStdOpeningAngle / norm;
                            fp.Y = (center.Y - PosInBitmap.Y) * PixelStdOpeningAngle / norm;
                        }
                        return fp;
                    }
                    catch
                    {
                        // Any exception during the calculation returns the stored (0,0).
                        return focusPointInBitmap;
                    }
                }
                else
                {
                    return focusPointInBitmap;
                }
            }
            set
            {
                if (focusPointInBitmap != value)
                {
                    focusPointInBitmap = value;
                    RaiseSBPropertyChangedEvent("FocusPointInBitmap");
                }
            }
        }

        /// <summary>
        /// Returns a fixed 130 regardless of type or layout.
        /// </summary>
        public float OpeningAngle
        {
            get
            {
                return 130;
            }
        }

        /// <summary>
        /// Updates row column 5 and raises both events; Y and Z do the same for columns 6 and 7.
        /// </summary>
        public float X
        {
            get { return x; }
            set
            {
                if (x != value)
                {
                    x = value;
                    ListOfArrayItem.SubItems[5].Text = string.Format("{0:F1}", BeamWare1.SBTools.ConvertLength(x));
                    RaiseHardwareDataChanged("X");
                    RaiseSBPropertyChangedEvent("X");
                }
            }
        }

        public float Y
        {
            get { return y; }
            set
            {
                if (y != value)
                {
                    y = value;
                    ListOfArrayItem.SubItems[6].Text = string.Format("{0:F1}", BeamWare1.SBTools.ConvertLength(y));
                    RaiseHardwareDataChanged("Y");
                    RaiseSBPropertyChangedEvent("Y");
                }
            }
        }

        public float Z
        {
            get { return z; }
            set
            {
                if (z != value)
                {
                    z = value;
                    ListOfArrayItem.SubItems[7].Text = string.Format("{0:F1}", BeamWare1.SBTools.ConvertLength(z));
                    RaiseHardwareDataChanged("Z");
                    RaiseSBPropertyChangedEvent("Z");
                }
            }
        }

        /// <summary>
        /// Unlike X, Y and Z, the row's H, V and R columns are refreshed only by
        /// UpdateListOfArrayItem.
        /// </summary>
        public float H
        {
            get { return h; }
            set
            {
                if (h != value)
                {
                    h = value;
                    RaiseHardwareDataChanged("H");
                    RaiseSBPropertyChangedEvent("H");
                }
            }
        }

        public float V
        {
            get { return v; }
            set
            {
                if (v != value)
                {
                    v = value;
                    RaiseHardwareDataChanged("V");
                    RaiseSBPropertyChangedEvent("V");
                }
            }
        }

        public float R
        {
            get { return r; }
            set
            {
                if (r != value)
                {
                    r = value;
                    RaiseHardwareDataChanged("R");
                    RaiseSBPropertyChangedEvent("R");
                }
            }
        }






        /// <summary>
        /// Number of column slots per type. Types not listed, such as Undefined, ICLLM8,
        /// ICLiveHybrid16, IC24_16, IC32_24 and IC8_32, give 0. A zero makes getColumns empty, and
        /// LayoutIcon returns null for those types.
        /// </summary>
        public static int getColumnCount(RHArrayType type)
        {
            switch (type)
            {
                case RHArrayType.IC8: return 1;
                case RHArrayType.IC16: return 2;
                case RHArrayType.IC24: return 3;
                case RHArrayType.IC32: return 4;
                case RHArrayType.IC168: return 1;
                case RHArrayType.IC3216: return 2;
                case RHArrayType.ICLive8: return 1;
                case RHArrayType.ICLive16: return 2;
                case RHArrayType.ICLive24: return 3;
                case RHArrayType.ICLive32: return 4;
                case RHArrayType.ICLiveHybrid24: return 3;
                case RHArrayType.ICSquared8: return 1;
                case RHArrayType.ICSquared16: return 2;
                case RHArrayType.ICSquared24: return 3;
                case RHArrayType.ICSquared32: return 4;
                case RHArrayType.ICSquared40: return 5;
                case RHArrayType.ICSquared48: return 6;
                case RHArrayType.ICSquared64: return 8;
                case RHArrayType.ICSquared80: return 10;
                case RHArrayType.ICSquared96: return 12;
                case RHArrayType.IC48: return 6;
                case RHArrayType.IC64: return 8;
                case RHArrayType.IC16_8: return 1;
                case RHArrayType.DC12_2: return 1;
                case RHArrayType.ICC12_3: return 1;
                case RHArrayType.ICC24_3: return 2;
                case RHArrayType.ICC36_3: return 3;
                case RHArrayType.ICC48_3: return 4;
                case RHArrayType.ICLiveX: return 1;
                case RHArrayType.ICLiveXX: return 2;
                case RHArrayType.ICLiveXXX: return 3;
                case RHArrayType.ICLiveXXXX: return 4;
                case RHArrayType.ICLiveXXXXX: return 5;
                case RHArrayType.ICLiveXXXXXX: return 6;
                case RHArrayType.ICLiveXXXXXXX: return 7;
                case RHArrayType.ICLiveXXXXXXXX: return 8;
                case RHArrayType.ICLiveXXXXXXXXXX: return 10;
                case RHArrayType.ICLiveXXXXXXXXXXXX: return 12;
                case RHArrayType.ICLiveXL: return 1;
                case RHArrayType.ICLiveXLLX: return 2;
                case RHArrayType.ICLiveXXL: return 2;
                case RHArrayType.ICLiveXLXX: return 3;
                case RHArrayType.ICLiveXLXLX: return 3;
                case RHArrayType.ICLiveXLXXLX: return 4;
                case RHArrayType.ICLiveLX: return 1;
                case RHArrayType.ICLiveXLX: return 2;
                case RHArrayType.ICLiveXXLX: return 3;
                case RHArrayType.ICLiveXXXLX: return 4;
                case RHArrayType.ICLiveXS: return 1;
                case RHArrayType.ICLiveXSXLLX: return 3;
            }
            return 0;
        }

        /// <summary>
        /// extrahiert die unterstützte Hardware und einige Beamwareeinstellungen zur Übermittlung an die Hardware
        /// 
        /// </summary>
        /// <returns></returns>
        public byte[] EncodeExtra(bool includePreEQ)
        {
            // Layout: offset 0 holds the area count, then 20 bytes per area, then 255 padding up
            // to 61. Three floats sit at 61, 65 and 69, the UTF-8 comment starts at 73 and is
            // padded with 255 up to 124, and checksum bytes over the first 124 follow. With
            // includePreEQ, a PreEQ count, its floats, an area mask and padding to 256 are
            // appended.
            List<byte> data = new List<byte>();

            // The count is cast to byte, and a missing key gives one area.
            byte areas = (byte)BeamWare1Properties.getValue("Szene.AudienceAreas.Count", 1);
            data.Add(areas);
            for (byte i = 0; i < areas; i++)
            {
                float p1x = BeamWare1Properties.getValue("Szene.AudienceArea[" + i + "].P1.X", 0f);
                float p1y = BeamWare1Properties.getValue("Szene.AudienceArea[" + i + "].P1.Y", 0f);
                float p2x = BeamWare1Properties.getValue("Szene.AudienceArea[" + i + "].P2.X", 0f);
                float p2y = BeamWare1Properties.getValue("Szene.AudienceArea[" + i + "].P2.Y", 0f);
                float earHeight = BeamWare1Properties.getValue("Szene.AudienceArea[" + i + "].EarHeight", 1.7f);
                data.AddRange(BitConverter.GetBytes(p1x));
                data.AddRange(BitConverter.GetBytes(p1y));
                data.AddRange(BitConverter.GetBytes(p2x));
                data.AddRange(BitConverter.GetBytes(p2y));
                data.AddRange(BitConverter.GetBytes(earHeight));
            }

            // 61 bytes is the count byte plus room for 12 areas of 20 bytes. With 2 areas, 41
            // bytes are written and 20 padding bytes follow.
            while (data.Count < 1 + 5 * 12)
            {
                // add dummy values
                data.Add(255);
            }

            // Missing position keys fall back to 1.23 here.
            float lineArrayY = BeamWare1Properties.getValue("Szene.LineArrays[0].Position.Y", 1.23f);
            float lineArrayZ = BeamWare1Properties.getValue("Szene.LineArrays[0].Position.Z", 1.23f);
            float lineArrayAngle = BeamWare1Properties.getValue("Szene.LineArrays[0].CradleAngle", 0f);
            data.AddRange(BitConverter.GetBytes(lineArrayY));
            data.AddRange(BitConverter.GetBytes(lineArrayZ));
            data.AddRange(BitConverter.GetBytes(lineArrayAngle));

            string comment = BeamWare1Properties.getValue("Szene.ProjectComment", "");
            // Cut until the UTF-8 bytes fit offsets 73 to 123.
            if (comment.Length > 51)
            {
                comment = comment.Substring(0, 51);
            }

            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            while (encoding.GetByteCount(comment) > 51)
            {
                comment = comment.Substring(0, comment.Length - 1);
            }
            data.AddRange(encoding.GetBytes(comment));

            while (data.Count < 124)
            {
                // add dummy values
                data.Add(255);
            }

            // Checksum over bytes 0 to 123; UpdateFromHardwareExtraData reads the PreEQ count at
            // offset 128.
            data.AddRange(RHColumnData.getChecksum(data.ToArray(), 0, 124));

            if (includePreEQ)
            {
                // PreEQAreas and preeq are first reloaded from the cached set, replacing what the
                // object held. The field is read directly because the BeamWare1Properties gets
                // above have already filled it.
                PreEQAreas.Clear();

                int preEQAreaCount = beamware1properties.getValue("Szene.LineArrays[0].PreEQAreas.Count", 0);
                for (int i = 0; i < preEQAreaCount; i++)
                {
                    PreEQAreas.Add(beamware1properties.getValue("Szene.LineArrays[0].PreEQAreas[" + i + "]", 0));
                }

                int preeqCount = beamware1properties.getValue("Szene.LineArrays[0].PreEQ.Count", 0);
                preeq = new float[preeqCount];
                for (int i = 0; i < preeqCount; i++)
                {
                    preeq[i] = beamware1properties.getValue("Szene.LineArrays[0].PreEQ[" + i + "]", 0f);
                }


                // PreEQ is never null at this point because it was just rebuilt; its length is
                // cast to byte.
                byte preeqCnt = PreEQ != null ? (byte)PreEQ.Length : (byte)0;
                byte preeqAreas = 0;
                for (int i = 0; i < PreEQAreas.Count; i++)
                {
                    // Each area index sets its own bit, so areas 0 and 2 give 1 + 4 = 5.
                    preeqAreas += (byte)(1 << preEQAreas[i]);
                }

                data.Add(preeqCnt);
                for (int i = 0; i < preeqCnt; i++)
                {
                    data.AddRange(BitConverter.GetBytes(PreEQ[i]));
                }
                data.Add(preeqAreas);

                // 256 is a multiple of 128, the length rule UpdateFromHardwareExtraData checks
                // before reading.
                while (data.Count < 256)
                {
                    // add dummy values
                    data.Add(255);
                }
            }
            return data.ToArray();
        }
    }
}
