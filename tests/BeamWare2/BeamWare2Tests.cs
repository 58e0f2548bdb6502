using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using BeamWare2;
using BeamWare2.Communication;
using BeamWare2.Objects;
using BwBase;
using ObveVan.Tests.BeamWare;
using Xunit;

namespace ObveVan.Tests.BeamWare2
{
    public class BeamWare2Tests
    {
        /// <summary>
        /// Points the ports of the program at a simulated column set holding the given columns.
        /// </summary>
        private static void SimulateColumns(string lines)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, lines);
            Environment.SetEnvironmentVariable("RH_SIMULATED_COLUMNS", file);
            Program.Settings.setValue("PortCount", 1);
            Program.Settings.setValue("COM-Port[0]", "COM7");
            Program.Settings.setValue("COM-Port[0].FirstID", 0);
            Program.Settings.setValue("COM-Port[0].LastID", 15);
            RHPorts.InitializePortsFromSettings(Program.Settings);
        }

        /// <summary>
        /// A scan on every port, as the progress dialog runs it.
        /// </summary>
        private static List<RHColumnData> Scan()
        {
            List<RHColumnData> found = new List<RHColumnData>();
            foreach (RHCommunicationBase comm in RHPorts.RHComm.Values)
            {
                DoWorkEventArgs e = new DoWorkEventArgs(null);
                comm.DetectColumns(null, e);
                found.AddRange((List<RHColumnData>)e.Result);
            }
            return found;
        }

        [Fact]
        public void Project_save_and_load_round_trip()
        {
            BeamWare1Tests.RequireDataBesideRunner();
            RHProject project = new RHProject();
            project.SetBitmap(new Bitmap(200, 100), new RectangleF(0, 0, 200, 100));
            project.Title = "Hall";
            RHArray array = new RHArray(project, RHArrayType.IC16, new PointF(50, 40));
            array.Description = "Main";
            array.X = 1.5f;
            array.V = -3f;
            array.Lobes[0].Degrees = -8f;
            project.addArray(array);
            RHColumn column = new RHColumn(project) { Identifier = 0x12345678, HardwareID = 3, COMPort = "COM1", ColumnType = RHColumnType.IC8 };
            column.SetArrayAndPosition(array, 2);
            project.addColumn(column);

            SBProperties saved = new SBProperties();
            project.addProperties(ref saved, "Project");
            SBProperties file = new SBProperties();
            file.loadFromString(saved.saveToString());
            RHProject loaded = new RHProject();
            loaded.loadProperties(file, "Project");

            RHArray a = loaded.getArray(array.ID);
            Assert.Equal(1, loaded.ArrayCount);
            Assert.Equal(RHArrayType.IC16, a.ArrayType);
            Assert.Equal("Main", a.Description);
            Assert.Equal(new PointF(50, 40), a.PosInBitmap);
            Assert.Equal(-8f, a.Lobes[0].Degrees);
            Assert.Equal(new RectangleF(0, 0, 200, 100), loaded.LayoutBitmapBounds);
            Assert.Same(a, loaded.getColumn(0x12345678u).Array);
            Assert.Equal(2, loaded.getColumn(0x12345678u).PosInArray);
            // Saved again, the loaded project counts as unchanged.
            SBProperties again = new SBProperties();
            loaded.addProperties(ref again, "Project");
            Assert.True(again.ValueEquals(saved));
        }

        [Fact]
        public void Array_extra_data_encode_and_decode()
        {
            BeamWare1Tests.RequireDataBesideRunner();
            RHProject project = new RHProject();
            RHArray array = new RHArray(project, RHArrayType.IC8);
            SBProperties p = array.BeamWare1Properties;
            p.setValue("Szene.AudienceAreas.Count", 2);
            p.setValue("Szene.AudienceArea[1].P1.X", 4f);
            p.setValue("Szene.AudienceArea[1].P2.Y", 6.5f);
            p.setValue("Szene.AudienceArea[1].EarHeight", 1.1f);
            p.setValue("Szene.LineArrays[0].Position.Z", 3.25f);
            p.setValue("Szene.LineArrays[0].CradleAngle", -4f);
            p.setValue("Szene.ProjectComment", "Balcony left");
            p.setValue("Szene.LineArrays[0].PreEQ.Count", 31);
            for (int i = 0; i < 31; i++) p.setValue("Szene.LineArrays[0].PreEQ[" + i + "]", i * 0.5f - 3);
            p.setValue("Szene.LineArrays[0].PreEQAreas.Count", 2);
            p.setValue("Szene.LineArrays[0].PreEQAreas[0]", 0);
            p.setValue("Szene.LineArrays[0].PreEQAreas[1]", 2);

            byte[] extra = array.EncodeExtra(true);
            RHArray other = new RHArray(project, RHArrayType.IC8);
            other.UpdateFromHardwareExtraData(extra);

            SBProperties q = other.BeamWare1Properties;
            Assert.Equal(256, extra.Length);
            Assert.Equal(2, q.getValue("Szene.AudienceAreas.Count", 0));
            Assert.Equal(4f, q.getValue("Szene.AudienceArea[1].P1.X", 0f));
            Assert.Equal(6.5f, q.getValue("Szene.AudienceArea[1].P2.Y", 0f));
            Assert.Equal(1.1f, q.getValue("Szene.AudienceArea[1].EarHeight", 0f));
            Assert.Equal(3.25f, q.getValue("Szene.LineArrays[0].Position.Z", 0f));
            Assert.Equal(-4f, q.getValue("Szene.LineArrays[0].CradleAngle", 0f));
            Assert.Equal("Balcony left", q.getValue("Szene.ProjectComment", ""));
            Assert.Equal(12f, q.getValue("Szene.LineArrays[0].PreEQ[30]", 0f));
            Assert.Equal(2, q.getValue("Szene.LineArrays[0].PreEQAreas[1]", 0));

            // A comment of more than 51 UTF-8 bytes is cut to whole characters that fit its slot.
            string umlauts = "Bühne links, Empore über dem Saal, Höhe zwölf Meter, äußerer Rang";
            p.setValue("Szene.ProjectComment", umlauts);
            extra = array.EncodeExtra(true);
            other.UpdateFromHardwareExtraData(extra);
            Assert.Equal(256, extra.Length);
            Assert.Equal(12f, q.getValue("Szene.LineArrays[0].PreEQ[30]", 0f));
            string comment = q.getValue("Szene.ProjectComment", "");
            Assert.True(comment.Length > 40 && umlauts.StartsWith(comment, StringComparison.Ordinal), comment);
        }

        [Fact]
        public void An_array_of_a_type_without_a_fixed_icon_size_draws_its_icon_and_shows_X_in_the_X_column()
        {
            BeamWare1Tests.RequireDataBesideRunner();
            RHArray array = new RHArray(new RHProject(), RHArrayType.ICSquared40);
            Assert.NotNull(array.LayoutIcon);

            string preEQ = array.ListOfArrayItem.SubItems[4].Text;
            array.X = 2.5f;
            Assert.Equal(string.Format("{0:F1}", 2.5f), array.ListOfArrayItem.SubItems[5].Text);
            Assert.Equal(preEQ, array.ListOfArrayItem.SubItems[4].Text);
        }

        [Fact]
        public void A_network_scan_finds_the_simulated_columns()
        {
            SimulateColumns("COM7 2\nCOM7 9\nCOM8 4\nCOM7 30\n");
            RHProject project = new RHProject();
            project.OnColumnsDetected(Scan());

            // Only the columns on the configured port within its ID range answer.
            Assert.Equal(new[] { 2, 9 }, Enumerable.Range(0, project.ColumnCount).Select(i => project.getColumn(i).HardwareID).OrderBy(h => h));
            Assert.All(Enumerable.Range(0, project.ColumnCount), i => Assert.True(project.getColumn(i).IsOnline));
            Assert.Equal("online, not initialized", project.getColumn(0).Status);
        }

        [Fact]
        public void An_array_written_to_the_columns_is_synchronized_and_restored_from_them()
        {
            BeamWare1Tests.RequireDataBesideRunner();
            SimulateColumns("COM7 5\n");
            RHProject project = new RHProject();
            project.OnColumnsDetected(Scan());
            RHColumn column = project.getColumn(0);
            column.Identifier = 0x2650AA01;
            column.ColumnType = RHColumnType.IC8;
            RHArray array = new RHArray(project, RHArrayType.IC8);
            array.Description = "Stage";
            // A dragged focal point gives an angle the column stores in 0.1 degree steps.
            array.Lobes[0].Degrees = 20.403f;
            project.addArray(array);
            column.SetArrayAndPosition(array, 1);

            DoWorkEventArgs write = new DoWorkEventArgs(new object[] { new List<RHColumn> { column }, true });
            ((RHCommunicationBase)RHPorts.RHComm["COM7"]).WriteData(null, write);
            Assert.Contains("successfully written", (string)write.Result);
            Assert.True(array.IsSynchronized);

            RHProject restored = new RHProject();
            restored.OnRestoreProjectFromNetwork(Scan());
            RHArray back = restored.getArray(array.ID);
            Assert.Equal("Stage", back.Description);
            Assert.Equal(20.4f, back.Lobes[0].Degrees, 3);
            Assert.True(back.IsSynchronized);
        }
    }
}
