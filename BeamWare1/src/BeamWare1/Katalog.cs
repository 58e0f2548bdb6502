/*
 * Builds a fixed catalog of box types and frame types from the data exposed by DCCReader, once per
 * process in the static constructor, and serves it through static lookups. For each DCC index i it
 * creates an acoustic source type, a frame type and a box type, so the lists share one index:
 * frame i belongs to box i. Most index lookups catch out-of-range errors and return null, while
 * CreateBox lets them propagate. MappingSpectrum is built on first read and then reused.
 */
using System;
using System.Collections.Generic;
using BwBase.BeamWare1;
using System.Drawing;

namespace BeamWare1
{
    public class Katalog
    {
        /// <summary>
        /// Box types in DCC index order; position i pairs with fixingObjectTypes[i], and
        /// GetBoxTypeForFixingObjectType relies on that pairing.
        /// </summary>
        protected static List<BoxType> boxTypes = new List<BoxType>();
        protected static List<FixingObjectType> fixingObjectTypes = new List<FixingObjectType>();
        /// <summary>
        /// Key lookups filled alongside the lists. Dictionary.Add throws on a duplicate key, so the
        /// DCCReader labels must be distinct, or the static constructor fails and the whole type
        /// becomes unusable.
        /// </summary>
        private static Dictionary<string, BoxType> dictBoxTypes = new Dictionary<string, BoxType>();
        private static Dictionary<string, FixingObjectType> dictFixingObjectTypes = new Dictionary<string, FixingObjectType>();
        /// <summary>
        /// Stays null until MappingSpectrum is first read.
        /// </summary>
        protected static ColorSpectrum mappingSpectrum = null;

        static Katalog()
        {
            DCCReader reader = new DCCReader();
            // Maps the generated source key back to its array slot, e.g. "rhboxballoon3" to 3.
            Dictionary<string, int> keyToDCCIndex = new Dictionary<string,int>();

            int cnt = DCCReader.DCCCount;

            AcousticSourceType[] ast = new AcousticSourceType[cnt];
            for (int i = 0; i < cnt; i++)
            {
                string key = "rhboxballoon" + i;
                keyToDCCIndex.Add(key, i);
                // The per-index tables are read from the reader and handed to the source type as
                // returned.
                float[,] maxSPL = reader.getMaxSPL(i);
                float[,] level = reader.getLevels(i);
                float[,] phase = reader.getPhases(i);

                ast[i] = new AcousticSourceType(key, maxSPL, level, phase);
            }

            // Frames must be built before the boxes, because the box loop picks its frame by the
            // same index i.
            // erst Frames erzeugen und merken:
            for (int i = 0; i < DCCReader.DCCCount; i++)
            {
                FixingObjectType fixingObjectType = new FixingObjectType("frame" + DCCReader.DCCLabels[i]);
                fixingObjectType.Label = DCCReader.DCCDisplayLabels[i];
                fixingObjectTypes.Add(fixingObjectType);
                dictFixingObjectTypes.Add(fixingObjectType.Key, fixingObjectType);
            }

            for (int i = 0; i < DCCReader.DCCCount; i++)
            {                
                // Serves here only to supply NumberOfSources for the source loop below, which is
                // read after its frame type has been assigned.
                LobeParameter lobeParameter = new LobeParameter(null); // kein aktives projektobjekt
                
                lobeParameter.FixingObjectType = fixingObjectTypes[i];
                
                BoxType boxType = new BoxType("box" + DCCReader.DCCLabels[i]);
                
                // The outline polygon gets one vertex per point reported by getPoints(i), copied
                // in order.
                PointF[] tempArray = new PointF[reader.getPoints(i)];
                for (int j = 0; j < tempArray.Length; j++)
                {
                    tempArray[j] = reader.getPoint(i, j);
                }

                boxType.Shape.AddPolygon(tempArray);

                Point3D pnt = null;

                string keyBalloon = "rhboxballoon" + i;
                // Each source sits at x = 0 with the reader's 2D point as its y and z, so all
                // sources of a box lie in one plane. Every source of box i uses the same acoustic
                // source type ast[i].
                for (int j = 0; j < lobeParameter.NumberOfSources; j++)
                {
                    PointF pnt2 = reader.getSource(i, j);
                    pnt = new Point3D(0.0D, pnt2.X, pnt2.Y);
                    boxType.AddAcousticSource(ast[keyToDCCIndex[keyBalloon]], pnt);
                }
                boxTypes.Add(boxType);
                dictBoxTypes.Add(boxType.Key, boxType);
            }
        }

        /// <summary>
        /// Returns null for a negative or too-large index, because the out-of-range exception is
        /// caught.
        /// </summary>
        public static BoxType GetBoxTypeAt(int index)
        {
            try
            {
                return boxTypes[index];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Seven color stops at equal sixths of 0..1, running from navy through blue, cyan, light
        /// green, yellow and red to a dark crimson.
        /// </summary>
        public static ColorSpectrum MappingSpectrum
        {
            get
            {
                if (mappingSpectrum == null)
                {
                    mappingSpectrum = new ColorSpectrum();
                    mappingSpectrum.addColor(Color.FromArgb(0, 0, 128), 0.0f);
                    mappingSpectrum.addColor(Color.FromArgb(0, 0, 255), 0.16666667f);
                    mappingSpectrum.addColor(Color.FromArgb(0, 255, 255), 0.33333334f);
                    mappingSpectrum.addColor(Color.FromArgb(128, 255, 128), 0.5f);
                    mappingSpectrum.addColor(Color.FromArgb(255, 255, 0), 0.6666667f);
                    mappingSpectrum.addColor(Color.FromArgb(255, 0, 0), 0.8333333f);
                    mappingSpectrum.addColor(Color.FromArgb(128, 0, 56), 1.0f);
                }
                return mappingSpectrum;
            }
        }

        /// <summary>
        /// Matches the frame type by reference and returns the box at the same index, e.g. frame 2
        /// gives box 2; returns null if the frame is not in the catalog.
        /// </summary>
        public static BoxType GetBoxTypeForFixingObjectType(FixingObjectType fixing)
        {
            for (int i = 0; i < fixingObjectTypes.Count; i++)
            {
                if (fixingObjectTypes[i]==fixing)
                {
                    return boxTypes[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns -1 when the frame type is not in the catalog.
        /// </summary>
        public static int GetIndexOf(FixingObjectType fixing)
        {
            return fixingObjectTypes.IndexOf(fixing);
        }

        /// <summary>
        /// Unlike the other index lookups, this throws for an invalid index.
        /// </summary>
        public static Box CreateBox(int typeIndex)
        {
            return new Box(boxTypes[typeIndex]);
        }

        /// <summary>
        /// Returns null for an invalid index, either because GetFixingObjectTypeAt returned null or
        /// because an exception from the constructor was caught.
        /// </summary>
        public static FixingObject CreateFixingObject(int index)
        {
            try
            {
                FixingObject fo = null;
                FixingObjectType fixingObjectType = GetFixingObjectTypeAt(index);
                if (fixingObjectType != null)
                {
                    fo = new FixingObject(fixingObjectType);
                }
                return fo;
            }
            catch
            {
                return null;
            }
        }
        
        public static int FixingObjectTypeCount
        {
            get
            {
                return fixingObjectTypes.Count;
            }
        }

        public static FixingObjectType GetFixingObjectTypeAt(int index)
        {
            try
            {
                return fixingObjectTypes[index];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null for an unknown key; a null key makes ContainsKey throw.
        /// </summary>
        public static FixingObjectType GetFixingObjectType(string key)
        {
            if (dictFixingObjectTypes.ContainsKey(key))
            {
                return dictFixingObjectTypes[key];
            }
            return null;
        }
    }
}
