/*
 * Wraps a PointF in a serializable class so a point can be shared and changed by reference; the
 * constructors accept float, double or PointF coordinates, and doubles are narrowed to float.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BeamWare1
{
    [Serializable]
    public class SBPointF
    {
        public SBPointF()
        {
            myPointF = new PointF(0, 0);
        }
        public SBPointF(float x, float y)
        {
            myPointF = new PointF(x, y);
        }
        public SBPointF(PointF anPoint)
        {
            myPointF = new PointF(anPoint.X, anPoint.Y);
        }
        public SBPointF(double x, double y)
        {
            myPointF = new PointF((float) x, (float) y);
        }

        public float X
        {
            get { return myPointF.X; }
            set {
                if (value != myPointF.X)
                {
                    myPointF.X = value;
                } 
            }
        }

        public float Y
        {
            get { return myPointF.Y; }
            set {
                if (value != myPointF.Y)
                {
                    myPointF.Y = value;
                } 
            }
        }

        /// <summary>
        /// Returns the PointF struct by value, so changing the result leaves this object unchanged.
        /// </summary>
        public PointF Point
        {
            get
            {
                return myPointF;
            }
        }

        private PointF myPointF;
    }
}
