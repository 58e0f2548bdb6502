/*
 * Keeps a per-lobe setup (position, mechanical angle and, for each lobe, size, center, angle,
 * focal point, level and high-pass choice) in parallel arrays, and reads or writes it as a
 * little-endian binary file. save picks format 1, which always holds exactly two lobe records,
 * when lobes is at most 2. Otherwise it picks format 2, which has a discarded marker word and one
 * 28-byte record per lobe. load accepts both formats and throws on any other version. Either
 * format may end with an optional trailer: the int 1, then one high-pass frequency per lobe, which
 * load turns back into an index into SBTools.Frequency.
 */
using System;
using System.IO;
using BeamWare1;

namespace GalraVex {
     public class RHSetup {

        public int ic;
        public float x;
        public float y;
        public float mechanicalAngle;
        /// <summary>
        /// Number of lobes. initArrays and the format 2 paths size and walk the arrays by it, but
        /// after a format 1 load the arrays have length 2 whatever this holds.
        /// </summary>
        public int lobes;
        public int[] lobeSize;
        public int[] lobeCenter;
        public float[] lobeAngle;
        public float[] focalPointHeight;
        public float[] focalPointDistance;
        public int[] useLobeAngle;
        public float[] relativeLevel;

        //
        // The lobe highpass
        // -1 no hp
        //

        public int[] highPassFrequencyIndex;

        /// <summary>
        /// Format number of the last file read or written; save sets it to 1 or 2 according to
        /// lobes.
        /// </summary>
        private int fileversion;

        /// <summary>
        /// Defaults to one lobe with size 5, center 9, a focal point 2 high and 10 away, the lobe
        /// angle in use and no high-pass.
        /// </summary>
        public RHSetup () {
            fileversion = 1;
            ic = 1;
            x = 0.0f;
            y = 0.0f;
            mechanicalAngle = 0.0f;
            lobes = 1;
            lobeSize = new int[] {5};
            lobeCenter = new int[] {9};
            lobeAngle = new float[1];
            focalPointHeight = new float[] {2.0f};
            focalPointDistance = new float[] {10.0f};
            useLobeAngle = new int[] {1};
            relativeLevel = new float[1];
            highPassFrequencyIndex = new int[] { -1 };
        }

        /// <summary>
        /// Returns true on success. Unknown versions and bad lobe counts throw instead of returning
        /// false, unlike save.
        /// </summary>
        public bool load (string filename) {

           BinaryReader f = new BinaryReader(File.OpenRead(filename));
           
           fileversion = f.ReadInt32();

           if (fileversion == 1) {
               ic = f.ReadInt32();
               x = f.ReadSingle();
               y = f.ReadSingle();
               mechanicalAngle = f.ReadSingle();
               lobes = f.ReadInt32();
               // Format 1 always stores two lobe records, so the arrays get length 2 whatever
               // lobes says. Lobe 0 has no stored relative level and gets 0.
               lobeSize = new int[2];
               lobeCenter = new int[2];
               lobeAngle = new float[2];
               focalPointHeight = new float[2];
               focalPointDistance = new float[2];
               useLobeAngle = new int[2];
               relativeLevel = new float[2];
               highPassFrequencyIndex = new int[2];
               lobeSize[0] = f.ReadInt32();
               lobeCenter[0] = f.ReadInt32();
               lobeAngle[0] = f.ReadSingle();
               focalPointHeight[0] = f.ReadSingle();
               focalPointDistance[0] = f.ReadSingle();
               useLobeAngle[0] = f.ReadInt32();
               relativeLevel[0] = 0.0f;
               highPassFrequencyIndex[0] = -1;

               lobeSize[1] = f.ReadInt32();
               lobeCenter[1] = f.ReadInt32();
               lobeAngle[1] = f.ReadSingle();
               focalPointHeight[1] = f.ReadSingle();
               focalPointDistance[1] = f.ReadSingle();
               useLobeAngle[1] = f.ReadInt32();
               relativeLevel[1] = f.ReadSingle();
               highPassFrequencyIndex[1] = -1;

           }
           else {
               if (fileversion == 2) {
                   // Skips the marker word that save writes after the version.
                   f.ReadInt32();
                   ic = f.ReadInt32();
                   x = f.ReadSingle();
                   y = f.ReadSingle();
                   mechanicalAngle = f.ReadSingle();
                   lobes = f.ReadInt32();
                   // Each format 2 lobe record is seven 4-byte fields, 28 bytes, so a count
                   // needing more bytes than remain is rejected before any allocation; for
                   // example, lobes = 3 needs 84 bytes left. The long cast keeps the product from
                   // overflowing.
                   if (lobes < 0 || (long)lobes * 28 > f.BaseStream.Length - f.BaseStream.Position) {
                       f.Close();
                       throw new InvalidDataException("Invalid lobe count in file.");
                   }
                   // Must come after lobes is read, since initArrays sizes every array from it.
                   initArrays();

                   for (int i = 0; i < lobes; i++) {
                       lobeSize[i] = f.ReadInt32();
                       lobeCenter[i] = f.ReadInt32();
                       lobeAngle[i] = f.ReadSingle();
                       focalPointHeight[i] = f.ReadSingle();
                       focalPointDistance[i] = f.ReadSingle();
                       useLobeAngle[i] = f.ReadInt32();
                       relativeLevel[i] = f.ReadSingle();
                       highPassFrequencyIndex[i] = -1;
                   }

               }
               else {
                   f.Close();
                   throw new Exception("You need to Upgrade DALROTO to read this file!");
               }

           }

           // A file without a trailer ends here: the EndOfStreamException leaves the flag at 0.
           // Any value other than 1 is ignored as well.
           int extraParameters = 0;

           try {
               extraParameters = f.ReadInt32();
               
           }
           catch (EndOfStreamException) {
           }

           if (extraParameters == 1) {
               // The Math.Min bound keeps a format 1 load, whose arrays have two slots, from
               // indexing past them when lobes is larger.
               int lobeCount = Math.Min(lobes, highPassFrequencyIndex.Length);
               for (int i = 0; i < lobeCount; i++) {
                   int frequency = f.ReadInt32();

                   if (frequency > 0) {
                       // Maps a stored frequency to a table index. An exact match with
                       // Frequency[j] gives j, and a value strictly between Frequency[j] and
                       // Frequency[j+1] gives the lower index j. A value matching neither keeps
                       // the -1 set while the records were read.
                       for (int j = 0; j < SBTools.Frequency.Length; j++) {

                           if (frequency == SBTools.Frequency[j]) {
                               highPassFrequencyIndex[i] = j;
                               break;
                           }
                           else 
                               if (j < SBTools.Frequency.Length - 1) {
                                   if (frequency > SBTools.Frequency[j] && frequency < SBTools.Frequency[j+1]) {
                                       highPassFrequencyIndex[i] = j;
                                       break;
                                   }
                               }
                       }
                   }
                   else {
                       // Zero or negative is how save writes "no high-pass".
                       highPassFrequencyIndex[i] = -1;
                   }

               }
           }


           f.Close();
           return true;
        }

        /// <summary>
        /// Resizes all eight per-lobe arrays to lobes and discards the old values. Every
        /// highPassFrequencyIndex entry becomes 0, which selects the first table frequency, so
        /// callers wanting no high-pass must set -1 themselves, as load does.
        /// </summary>
        public void initArrays() {
            lobeSize = new int[lobes];
            lobeCenter = new int[lobes];
            lobeAngle = new float[lobes];
            focalPointHeight = new float[lobes];
            focalPointDistance = new float[lobes];
            useLobeAngle = new int[lobes];
            relativeLevel = new float[lobes];
            highPassFrequencyIndex = new int[lobes];
        }
        
     
        /// <summary>
        /// Returns false instead of throwing when any step of the write fails.
        /// </summary>
        public bool save (string filename) {

           try {
               BinaryWriter f = new BinaryWriter(File.Create(filename));

               // Format 1 writes the first and last array elements as its two records, so with
               // one-element arrays lobe 0 is written twice. Only the second record carries
               // relativeLevel.
               if (lobes <= 2) {
                   fileversion = 1;
                   f.Write(fileversion);
                   f.Write(ic);
                   f.Write(x);
                   f.Write(y);
                   f.Write(mechanicalAngle);
                   f.Write(lobes);
                   f.Write(lobeSize[0]);
                   f.Write(lobeCenter[0]);
                   f.Write(lobeAngle[0]);
                   f.Write(focalPointHeight[0]);
                   f.Write(focalPointDistance[0]);
                   f.Write(useLobeAngle[0]);
                   f.Write(lobeSize[lobeSize.Length - 1]);
                   f.Write(lobeCenter[lobeSize.Length - 1]);
                   f.Write(lobeAngle[lobeSize.Length - 1]);
                   f.Write(focalPointHeight[lobeSize.Length - 1]);
                   f.Write(focalPointDistance[lobeSize.Length - 1]);
                   f.Write(useLobeAngle[lobeSize.Length - 1]);
                   f.Write(relativeLevel[lobeSize.Length - 1]);
               }
               else {
                   fileversion = 2;
                   f.Write(fileversion);
                   // Marker word that load reads and discards.
                   f.Write(Int32.MaxValue);
                   f.Write(ic);
                   f.Write(x);
                   f.Write(y);
                   f.Write(mechanicalAngle);
                   f.Write(lobes);

                   for (int i = 0; i < lobes; i++) {
                       f.Write(lobeSize[i]);
                       f.Write(lobeCenter[i]);
                       f.Write(lobeAngle[i]);
                       f.Write(focalPointHeight[i]);
                       f.Write(focalPointDistance[i]);
                       f.Write(useLobeAngle[i]);
                       f.Write(relativeLevel[i]);
                   }
               }

               //
               // Now check for extra parameters
               //
               bool extraParameters = false;

               // The trailer is written only if some lobe has a high-pass. Otherwise the file ends
               // after the records and load meets end of stream.
               foreach (int freqIndex in highPassFrequencyIndex) {
                   if (freqIndex >= 0){
                       extraParameters = true;
                   }
               }
               
               if (extraParameters == true) {
                   // Set the indicator
                   int extraParamIndicator = 1;
                   f.Write(extraParamIndicator);
                   
                   // Writes one value per array element. It stores the frequency itself rather
                   // than the index, so load maps it back through the table; 0 stands for -1.
                   for (int i = 0; i < highPassFrequencyIndex.Length; i++) {

                       if (highPassFrequencyIndex[i] == -1) {
                           f.Write(0);
                       }
                       else {
                           f.Write(SBTools.Frequency[highPassFrequencyIndex[i]]);
                       }
                       
                   }
               }

               f.Close();
               return true;
           }
           catch  {
               return false;
           }

        }

     }
}
