/*
 * Maps a numeric value to a colour by linear interpolation between colour stops, each stop pairing
 * a colour with a fraction in the parallel colors and fractions arrays. MinValue and MaxValue
 * scale the input into 0..1 before the stop search. MyColorBlend exposes the same stops as a GDI+
 * ColorBlend for gradient brushes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BeamWare1
{
	public class ColorSpectrum
	{
		#region Membervariablen und Properties
        public event SBPropertyChangedEventHandler SBPropertyChangedEvent;
		/// <summary>
		/// Parallel to fractions: index i of both arrays describes one stop, in the order addColor
		/// received them.
		/// </summary>
		private Color[]	colors;
		private float[] fractions;
        private ColorBlend myColorBlend;
        private float minValue = 0;
        private float maxValue = 100;
		#endregion /Membervariablen und Properties

		public ColorSpectrum()
		{
			this.colors		= new Color[0];
			this.fractions	= new float[0];
            this.myColorBlend = new ColorBlend();
		}
        private void RaiseSBPropertyChangedEvent(string property, object newvalue)
        {
            if (LineArrayApplication.SuspendEvents != 0) return;
            if (this.SBPropertyChangedEvent != null)
            {
                this.SBPropertyChangedEvent(property, newvalue);
            }
        }
        public float MinValue
        {
            get { return this.minValue; }
            set
            {
                if (this.minValue != value)
                {
                    this.minValue = value;
                }
            }
        }
        public float MaxValue
        {
            get { return this.maxValue; }
            set
            {
                if (this.maxValue != value)
                {
                    this.maxValue = value;
                }
            }
        }
        /// <summary>
        /// Rebuilt from the stops only when null, and addColor clears it; until the first addColor
        /// the constructor's empty blend is returned.
        /// </summary>
        public ColorBlend MyColorBlend
        {
            get 
            {
                if (this.myColorBlend != null)
                    return this.myColorBlend;
                this.myColorBlend = new ColorBlend(this.colors.Length);
                for (int i=0; i<this.colors.Length; i++)
                {
                    this.myColorBlend.Positions[i] = this.fractions[i];
                    this.myColorBlend.Colors[i]	   = this.colors[i];
                }
                return this.myColorBlend; 
            }
        }
		/// <summary>
		/// Grows both arrays by one and appends without sorting, so stops must be added in
		/// ascending fraction order for GetColor's segment search to work.
		/// </summary>
		public void addColor(Color aColor, float aFraction)
		{
			Color[] c = new Color[this.colors.Length+1];
			float[] f = new float[this.fractions.Length+1];
			this.colors.CopyTo(c,0);
			this.fractions.CopyTo(f,0);
			c[c.Length-1] = aColor;
			f[f.Length-1] = aFraction;
			this.colors = c;
			this.fractions = f;
            this.myColorBlend = null;
		}
		public Color GetColor(float Value)
		{
			// Fewer than two stops always give black.
			if (this.colors.Length<2)
			{
                return Color.FromArgb(0, 0, 0);
			}
            // Example: Min 0, Max 100 and value 25 give fraction 0.25; with stops blue (0,0,255)
            // at 0 and red (255,0,0) at 1, red = 0 + round(63.75) = 64 and blue = 255 +
            // round(-63.75) = 191, so the result is (64,0,191).
            double fraction = (Value - this.MinValue) / (this.MaxValue - this.MinValue);
            if (fraction > 1.0)
            {
                fraction = 1.0;
            }else if (fraction<0)
            {
                fraction = 0;
            }
            // If no segment contains the fraction, the first two stops are used.
            int i1 = 0;
            int i2 = 1;
            for (int i=0; i<this.colors.Length-1; i++)
            {
                if (fraction >= this.fractions[i] && fraction <= this.fractions[i+1])
                {
                    i1 = i;
                    i2 = i+1;
                    break;
                }
            }
            int red = this.colors[i1].R + (int)Math.Round((this.colors[i2].R-this.colors[i1].R) * (fraction - this.fractions[i1])/(this.fractions[i2]-this.fractions[i1]));
            int green = this.colors[i1].G + (int)Math.Round((this.colors[i2].G - this.colors[i1].G) * (fraction - this.fractions[i1]) / (this.fractions[i2] - this.fractions[i1]));
            int blue = this.colors[i1].B + (int)Math.Round((this.colors[i2].B - this.colors[i1].B) * (fraction - this.fractions[i1]) / (this.fractions[i2] - this.fractions[i1]));
            // Keeps each channel within 0..255, the range Color.FromArgb accepts.
            red = Math.Abs(red % 256);
            green = Math.Abs(green % 256);
            blue = Math.Abs(blue % 256);
            return Color.FromArgb(red, green, blue);
		}
	}
}
