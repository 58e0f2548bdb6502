/*
 * Holds one beam lobe's settings (beam center, angle, relative level in dB, lobe size, focal point
 * and high-pass index) and converts them to and from the 32-bit word that RHColumnData stores per
 * lobe in the hardware block. GetCodedData scales the angle and level into integer fields, and the
 * coded-word constructor scales them back with an angle scale chosen by the block version.
 * writeToIni and loadFromIni persist the center, angle, level and size under a per-lobe key
 * prefix, and Clone copies a lobe for independent editing.
 */
using System;
using System.Linq;
using BeamWare2.Objects;
using AMS.Profile;
using System.Drawing;

namespace BeamWare2.Communication
{
    public class RHColumnDataLobe : BwBase.BeamWare2.Communication.IRHColumnDataLobe
    {
        protected int _beamCenter = 4;
        /// <summary>
        /// It is the degrees relative to the column axis.
        /// </summary>
        protected float _degrees = 0.0f;

        /// <summary>
        /// This is the relative level of the lobe in dB.
        /// 0 means maximum level, negative values mean
        /// increasing attenuation of the lobe.
        /// </summary>
        protected float _relativeLevel = 0.0f;
        /// <summary>
        /// Stored in 6 bits of the coded word, so values 0–63 survive a round trip.
        /// </summary>
        public int LobeSize = 20;
        /// <summary>
        /// This defines the location at which the beam lobe center should focus.
        /// </summary>
        public float FocalPointX = 0.0f;
        /// <summary>
        /// See <see cref="FocalPointX"/>
        /// </summary>
        public float FocalPointY = 0.0f;

        /// <summary>
        /// TRUE if "Angle Control" (<see cref="Degrees"/>) is used.
        /// </summary>
        public bool IsAngleControlled = true;

        /// <summary>
        /// Display value: the color of the beam lobe handle.
        /// </summary>
        public Color FocalPointColor = Color.Empty;

        /// <summary>
        /// High Pass frequency index for the high-pass filter of the lobe.
        ///
        /// If this value is negative, the high-pass is not used.
        /// </summary>
        public int HighPassFrequencyIndex = -1;
        
        #region C'tor
        public RHColumnDataLobe()
        {
            
            FocalPointX = 0;
            IsAngleControlled = true;
        }

        public RHColumnDataLobe(int beamCenter)
            : this()
        {
            try
            {
                BeamCenter = beamCenter;
            }
            catch
            {
                BeamCenter = 4;
            }
        }

        /// <summary>
        /// Bit layout: 0–7 level in 0.5 dB attenuation steps, 8–12 beam center (0–31), 13–18 lobe
        /// size, 19–31 angle code.
        /// </summary>
        public RHColumnDataLobe(uint coded, byte mainversion, byte subversion)
        {
            uint lvl;
            lvl = coded & 0x000000FF;

            uint center;
            center = coded & 0x00001F00;
            center = center >> 8;

            uint lobesiz;
            lobesiz = coded & 0x0007E000;
            lobesiz = lobesiz >> 13;

            uint degree;
            degree = coded & 0xFFF80000;
            degree = degree >> 19;


            BeamCenter = (int)center;
            // Level code 12 gives -6 dB.
            RelativeLevel = -0.5f * lvl;
            LobeSize = (int) lobesiz;

            // Versions 1.0 and 1.1 store (angle + 30) × 100, so 3000 is 0°; versions 1.2 and 2.x
            // store (angle + 90) × 10, so 900 is 0°. Any other version leaves Degrees at 0.
            if (mainversion == 1 && subversion <= 1)
                Degrees = (float)(degree / 100.0 - 30);
            else if ((mainversion == 1 && subversion == 2) ||
                     mainversion == 2)
                Degrees = (float)(degree/10.0 - 90);

            IsAngleControlled = true;
            FocalPointX = 0;
            FocalPointY = 0;
        }

        #endregion

        #region Accessors

        public float RelativeLevel
        {
            get { return _relativeLevel; }
            set
            {
                _relativeLevel = value;
            }
        }

        public int BeamCenter
        {
            get { return _beamCenter; }
            set
            {
                _beamCenter = value;
            }
        }

        public float Degrees
        {
            get { return _degrees; }
            set
            {
                _degrees = value;
            }
        }

        #endregion


        /// <summary>
        /// Fields are combined by addition in the layout the constructor reads for versions 1.2 and
        /// 2.x. The level code is capped at 240 (-120 dB) and loses its sign, so +3 dB encodes like
        /// -3 dB; an angle of -15.5° becomes (90 − 15.5) × 10 = 745.
        /// </summary>
        public uint GetCodedData()
        {
            uint lvl = (uint) Math.Min(240, Math.Abs(2 * RelativeLevel));

            uint ctr;


            ctr = (uint)BeamCenter;
            ctr = ctr << 8;

            uint lobesize = (uint) LobeSize;
            lobesize = lobesize << 13;

            uint degree = (uint) Math.Round((90 + Degrees)*10);
            degree = degree << 19;

            return lvl + ctr + lobesize + degree;
        }

        public void writeToIni(Ini theIni, string section, string basis)
        {

            theIni.SetValue(section, basis + ".SelectedCenter", BeamCenter.ToString());
            theIni.SetValue(section, basis + ".Degrees", Degrees.ToString());
            theIni.SetValue(section, basis + ".RelativeLevel", RelativeLevel.ToString());
            theIni.SetValue(section, basis + ".LobeSize", LobeSize.ToString());
        }

        /// <summary>
        /// The current values serve as defaults, so missing keys leave them unchanged; focal point,
        /// high-pass index and angle-control flag are neither written nor read.
        /// </summary>
        public void loadFromIni(Ini theIni, string section, string basis)
        {
            BeamCenter = Int32.Parse(theIni.GetValue(section, basis + ".SelectedCenter", BeamCenter.ToString()));
            Degrees = float.Parse(theIni.GetValue(section, basis + ".Degrees", Degrees.ToString()));
            RelativeLevel = float.Parse(theIni.GetValue(section, basis + ".RelativeLevel", RelativeLevel.ToString()));
            LobeSize = Int32.Parse(theIni.GetValue(section, basis + ".LobeSize", LobeSize.ToString()));
        }


        /// <summary>
        /// Copies every field except FocalPointColor, which stays Color.Empty.
        /// </summary>
        public RHColumnDataLobe Clone()
        {
            RHColumnDataLobe all = new RHColumnDataLobe();

            all.LobeSize = this.LobeSize;
            all.BeamCenter = this.BeamCenter;
            all.RelativeLevel = this.RelativeLevel;
            all.IsAngleControlled = this.IsAngleControlled;
            all.Degrees = this.Degrees;
            all.FocalPointX = this.FocalPointX;
            all.FocalPointY = this.FocalPointY;
            all.HighPassFrequencyIndex = this.HighPassFrequencyIndex;

            return all;
        }
    }
}
