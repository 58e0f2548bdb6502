/*
 * Loads a fixed set of binary data files at construction and slices each one into points, sources,
 * per-frequency maximum levels, levels and phases. Index i means the same entry in every public
 * static table (labels, display labels, source and center counts, filter-start names), in the
 * private file list and in the loaded data list, so all tables must keep DCCCount entries in the
 * same order. Each file is held as a flat array of doubles whose first value is the point count,
 * and every accessor derives its offsets from counts stored earlier in that array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using BeamWare2;

namespace BeamWare1
{
    public class DCCReader
    {
        #region Membervariablen
        /// <summary>
        /// One double array per index, in the order of DCCFilenames.
        /// </summary>
        private List<double[]> dccs;
        /// <summary>
        /// Number of files loaded and the loop bound used against every parallel table.
        /// </summary>
        public static int DCCCount = 59;
        private static string[] DCCFilenames = new[] { "DCC8.dcc", "DCC16.dcc", "DCC24.dcc", "DCC32.dcc", "DCC1608.dcc", "DCC3216.dcc", "DCC8LIVE.dcc", "DCC16LIVE.dcc", "DCC8LIVE.dcc", "DCC16LHYB.dcc", "DCC8.dcc", "DCC8.dcc", "DCC8.dcc", "DCC8.dcc", "DCC8SQUARE.dcc", "DCC16SQUARE.dcc", "DCC24SQUARE.dcc", "DCC32SQUARE.dcc", "DCC40SQUARE.dcc", "DCC48SQUARE.dcc", "DCC24LHYB.dcc", "DCC24LIVE.dcc", "DCC64SQUARE.dcc", "DCC80SQUARE.dcc", "DCC96SQUARE.dcc", "DCC48.dcc", "DCC64.dcc", "DCC16-8.dcc", "DCC24-16.dcc", "DCC32-24.dcc", "DCC8-32.dcc", "DCC12_2.dcc", "DCC12_3.dcc", "DCC32LIVE.dcc", "DCC8X.dcc", "DCC8XL.dcc", "DCC16XXL.dcc", "DCC8LX.dcc", "DCC16XX.dcc", "DCC16XLLX.dcc", "DCC24XLXX.dcc", "DCC32X4.dcc", "DCC8XS.dcc", "DCC24XSXLLX.dcc", "DCC48X6.dcc", "DCC64X8.dcc", "DCC32XLXXLX.dcc", "DCC24XXLX.dcc", "DCC24X3.dcc", "DCC40X5.dcc", "DCC24XLXLX.dcc", "DCC56X7.dcc", "DCC16XLX.dcc", "DCC80X10.dcc", "DCC96X12.dcc", "DCC32XXXLX.dcc", "DCC24_3.dcc", "DCC36_3.dcc", "DCC48_3.dcc" };
        public static string[] DCCLabels = new[] { "DCC-8", "DCC-16", "DCC-24", "DCC-32", "DCC-1608", "DCC-3216", "DCC-8LIVE", "DCC-16LIVE", "DCC-8LLM", "DCC-16LHYB", "DCC-BLANK1", "DCC-BLANK2", "DCC-BLANK3", "DCC-BLANK4", "DCC-8SQUARE", "DCC-16SQUARE", "DCC-24SQUARE", "DCC-32SQUARE", "DCC-40SQUARE", "DCC-48SQUARE", "DCC-24LHYB", "DCC-24LIVE", "DCC-64SQUARE", "DCC-80SQUARE", "DCC-96SQUARE", "DCC-48", "DCC-64", "DCC-16-8", "DCC-24-16", "DCC-32-24", "DCC-8-32", "DCC-12_2", "DCC-12_3", "DCC-32LIVE", "DCC-8X", "DCC-8XL", "DCC-16XXL", "DCC-8LX", "DCC-16XX", "DCC-16XLLX", "DCC-24XLXX", "DCC-32XXXX", "DCC-8XS", "DCC-24XSXLLX", "DCC-48XXXXXX", "DCC-64XXXXXXXX", "DCC-32XLXXLX", "DCC-24XXLX", "DCC-24XXX", "DCC-40XXXXX", "DCC-24XLXLX", "DCC-56X7", "DCC-16XLX", "DCC-80X10", "DCC-96X12", "DCC-32XXXLX", "DCC-24_3", "DCC-36_3", "DCC-48_3" };
        public static string[] DCCDisplayLabels = new[] { "IC8", "IC16", "IC24", "IC32", "IC16/8", "IC32/16", "ICLive Single", "ICLive Dual", "ICL-LM Single", "ICLive/ICL-LM Dual", "IC Blank", "IC Blank", "IC Blank", "IC Blank", "IC² x 1", "IC² x 2", "IC² x 3", "IC² x 4", "IC² x 5", "IC² x 6", "ICLive/ICL-LM Triple", "ICLive Triple", "IC² x 8", "IC² x 10", "IC² x 12", "IC48", "IC64", "IC16-8", "IC24-16", "IC32-24", "IC8-HD", "DC12/2", "ICC12/3", "ICLive XLXXLX", "ICLive X", "ICLive XL", "ICLive XXL", "ICLive LX", "ICLive XX", "ICLive XLLX", "ICLive XLXX", "ICLive XXXX", "ICLive XS", "ICLive XSXLLX", "ICLive XXXXXX", "ICLive XXXXXXXX", "ICLive XLXXLX", "ICLive XXLX", "ICLive XXX", "ICLive XXXXX", "ICLive XLXLX", "ICLive XXXXXXX", "ICLive XLX", "ICLive XXXXXXXXXX", "ICLive XXXXXXXXXXXX", "ICLive XXXLX", "ICC24/3", "ICC36/3", "ICC48/3" };
        public static int[] DCCSources = new[] { 8, 16, 24, 32, 16, 32, 8, 16, 8, 16, 8, 8, 8, 8, 8, 16, 24, 32, 40, 48, 24, 24, 64, 80, 96, 48, 64, 8, 16, 24, 32, 12, 12, 32, 8, 8, 16, 8, 16, 16, 24, 32, 8, 24, 48, 64, 32, 24, 24, 40, 24, 56, 16, 80, 96, 32, 24, 36, 48 };
        public static int[] DCCCenters = new[] { 8, 16, 24, 32, 8, 16, 8, 16, 8, 16, 8, 8, 8, 8, 8, 16, 24, 32, 40, 48, 24, 24, 64, 80, 96, 48, 64, 8, 16, 24, 32, 12, 12, 32, 8, 8, 16, 8, 16, 16, 24, 32, 8, 24, 48, 64, 32, 24, 24, 40, 24, 56, 16, 80, 96, 32, 24, 36, 48 };
        public static string[] DCCFilterStart = new[] { "DCC_S_08", "DCC_S_16", "DCC_S_24", "DCC_S_32", "DCC_D_16", "DCC_D_32", "DCC_S_L8", "DCC_S_L16", "DCC_S_LM8", "DCC_S_LH16", "DCC_S_08", "DCC_S_08", "DCC_S_08", "DCC_S_08", "DCC_S_S8", "DCC_S_S16", "DCC_S_S24", "DCC_S_S32", "DCC_S_S40", "DCC_S_S48", "DCC_S_LH24", "DCC_S_L24", "DCC_S_S64", "DCC_S_S80", "DCC_S_S96", "DCC_S_48", "DCC_S_64", "DCC_H_16", "DCC_H_24", "DCC_H_32", "DCC_HD_08", "DCC_S2_12", "DCC_S3_12", "DCC_S_L32", "DCC_S_X8", "DCC_S_XL8", "DCC_S_XXL16", "DCC_S_LX8", "DCC_S_XX16", "DCC_S_XLLX16", "DCC_S_XLXX24", "DCC_S_4X32", "DCC_S_8XS", "DCC_S_24XSXLLX", "DCC_S_6X48", "DCC_S_8X64", "DCC_S_XLXXLX32", "DCC_S_XXLX24", "DCC_S_3X24", "DCC_S_5X40", "DCC_S_XLXLX24", "DCC_S_7X56", "DCC_S_XLX16", "DCC_S_10X80", "DCC_S_12X96", "DCC_S_XXXLX32", "DCC_S3_24", "DCC_S3_36", "DCC_S3_48" };

        #endregion Membervariablen

        #region Funktionen

        public DCCReader()
        {
            this.dccs = new List<double[]>();
            for (int i = 0; i < DCCReader.DCCCount; i++)
            {
                // Files are looked up next to the executable, not in the current directory.
                string dir = Application.StartupPath;

                BinaryReader br;
                string filename = dir + System.IO.Path.DirectorySeparatorChar + DCCReader.DCCFilenames[i];
                if (!filename.EndsWith("\\"))
                {
                    try
                    {
                        br = new BinaryReader(new FileStream(filename, FileMode.Open, FileAccess.Read));
                    }
                    catch
                    {
                        // Any failure to open a file is fatal: after the message box,
                        // Environment.FailFast ends the process, so the return is never reached.
                        MessageBox.Show("File " + filename + " not found." + Environment.NewLine + "Please Re-Install " + FormBeamWare2.PROGRAMMNAME + ".", FormBeamWare2.PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Environment.FailFast(FormBeamWare2.PROGRAMMNAMEVERSION + " / Error: File " + filename + " not found.");
                        return;
                    }
                    // Length / 8 because each value is an 8-byte double, read by BinaryReader in
                    // little-endian order; trailing bytes that do not form a whole double are
                    // ignored.
                    double[] values = new double[br.BaseStream.Length / 8];
                    for (int j = 0; j < values.Length; j++)
                    {
                        values[j] = br.ReadDouble();
                    }
                    this.dccs.Add(values);
                    br.Close();
                }
                else
                {
                    this.dccs.Add(new double[0]);
                }
            }
        }

        /// <summary>
        /// Value 0 holds the point count, stored as a double and rounded to the nearest integer by
        /// Convert.ToInt32.
        /// </summary>
        public int getPoints(int dccindex)
        {
            double[] dccdata = dccs[dccindex];
            return Convert.ToInt32(dccdata[0]);
        }

        /// <summary>
        /// Points are stored as X,Y pairs starting at index 1, so point p sits at 1 + 2p and 2 +
        /// 2p.
        /// </summary>
        public PointF getPoint(int dccindex, int pointindex)
        {
            double[] dccdata = dccs[dccindex];
            double x = dccdata[1 + pointindex * 2];
            double y = dccdata[2 + pointindex * 2];
            return new PointF((float)x, (float)y);
        }

        /// <summary>
        /// The source count follows the points at 1 + 2·points, so source s is at 2 + 2·points + 2s
        /// and the value after it.
        /// </summary>
        public PointF getSource(int dccindex, int sourceindex)
        {
            double[] dccdata = dccs[dccindex];
            int punkte = Convert.ToInt32(dccdata[0]);
            double x = dccdata[2 + punkte * 2 + 2 * sourceindex];
            double y = dccdata[3 + punkte * 2 + 2 * sourceindex];
            return new PointF((float)x, (float)y);
        }

        /// <summary>
        /// After the sources come the frequency count at 2 + 2·points + 2·sources, one value per
        /// frequency, and then the four values per frequency read here. Example: 2 points, 3
        /// sources and 10 frequencies put the count at 12 and this block at 23..62.
        /// </summary>
        public float[,] getMaxSPL(int dccindex)
        {
            double[] dccdata = dccs[dccindex];
            int punkte = Convert.ToInt32(dccdata[0]);
            int quellen = Convert.ToInt32(dccdata[1 + punkte * 2]);
            int frequenzen = Convert.ToInt32(dccdata[2 + punkte * 2 + 2 * quellen]);
            float[,] result = new float[frequenzen, 4];
            for (int frequenz = 0; frequenz < frequenzen; frequenz++)
            {
                for (int Oktave = 0; Oktave < 4; Oktave++)
                {
                    double maxSPL = dccdata[3 + punkte * 2 + 2 * quellen + frequenzen + frequenz * 4 + Oktave];
                    result[frequenz, Oktave] = (float)maxSPL;
                }
            }
            return result;
        }

        /// <summary>
        /// 72 values per frequency start after the one-per-frequency and four-per-frequency blocks,
        /// hence frequenzen·5; in the example above they begin at 63.
        /// </summary>
        public float[,] getLevels(int dccindex)
        {
            double[] dccdata = dccs[dccindex];
            int punkte = Convert.ToInt32(dccdata[0]);
            int quellen = Convert.ToInt32(dccdata[1 + punkte * 2]);
            int frequenzen = Convert.ToInt32(dccdata[2 + punkte * 2 + 2 * quellen]);
            float[,] result = new float[frequenzen, 72];
            for (int frequenz = 0; frequenz < frequenzen; frequenz++)
            {
                for (int punkt = 0; punkt < 72; punkt++)
                {
                    double db = dccdata[3 + punkte * 2 + 2 * quellen + frequenzen * 5 + frequenz * 72 + punkt];
                    result[frequenz, punkt] = (float)db;
                }
            }
            return result;
        }
        /// <summary>
        /// Phases follow the level block, 72·frequenzen values further on; in the same example they
        /// begin at 783.
        /// </summary>
        public float[,] getPhases(int dccindex)
        {
            double[] dccdata = dccs[dccindex];
            int punkte = Convert.ToInt32(dccdata[0]);
            int quellen = Convert.ToInt32(dccdata[1 + punkte * 2]);
            int frequenzen = Convert.ToInt32(dccdata[2 + punkte * 2 + 2 * quellen]);
            float[,] result = new float[frequenzen, 72];
            for (int frequenz = 0; frequenz < frequenzen; frequenz++)
            {
                for (int punkt = 0; punkt < 72; punkt++)
                {
                    double phase = dccdata[3 + punkte * 2 + 2 * quellen + frequenzen * 5 + frequenzen * 72 + frequenz * 72 + punkt];
                    result[frequenz, punkt] = (float)phase;
                }
            }
            return result;
        }

        #endregion Funktionen

    }
}
