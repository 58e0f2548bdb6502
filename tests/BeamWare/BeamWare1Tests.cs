/*
 * Tests of the BeamWare1 model cover the DCC catalogue, an ear-height pressure calculation,
 * audience-area geometry, and binary round trips of RHSetup and RHColumnData. Tests that touch
 * catalogue or preset data first check that DCC8.dcc lies beside the runner. The RHSetup and
 * RHColumnData tests use only temporary files or memory. The level test switches the static
 * LineArrayApplication.DisableCalculations off and restores it to true in a finally block, so
 * other tests still run with calculations disabled.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BeamWare1;
using BeamWare2.Communication;
using BeamWare2.Objects;
using GalraVex;
using Xunit;

namespace ObveVan.Tests.BeamWare
{
    public class BeamWare1Tests
    {
        /// <summary>
        /// The editor reads its data beside the program, where the build also copies it for the
        /// tests; the runner must be started from there. A missing DCC table ends the process.
        /// </summary>
        internal static void RequireDataBesideRunner()
        {
            // Application.StartupPath is the folder of the executable that started the process,
            // which here is the test runner, not the test assembly.
            string dcc = Path.Combine(Application.StartupPath, "DCC8.dcc");
            Assert.True(File.Exists(dcc), "Missing " + dcc + ": run the xunit console copied beside the tests.");
        }

        [Fact]
        public void DCC_tables_load_for_every_model()
        {
            RequireDataBesideRunner();
            // For each catalogue index, the box type must have the source count DCCReader lists
            // for it, a shape of nonzero height, Box.nFrequencies bands, and a fixing object keyed
            // "frame" plus the model's label.
            for (int i = 0; i < DCCReader.DCCCount; i++)
            {
                var box = Katalog.GetBoxTypeAt(i);
                Assert.Equal(DCCReader.DCCSources[i], box.SourceCount);
                Assert.True(box.Shape.GetBounds().Height > 0);
                Assert.Equal(Box.nFrequencies, box.getSourceType(0).BandCount);
                Assert.Equal("frame" + DCCReader.DCCLabels[i], Katalog.GetFixingObjectTypeAt(i).Key);
            }
        }

        [Fact]
        public void Level_at_ear_height_is_higher_on_the_area_a_lobe_is_aimed_at_than_beside_it()
        {
            RequireDataBesideRunner();
            // The static auto-EQ curve settings are loaded from the Presets folder beside the
            // runner before the project is built.
            LineArrayApplication.AutoEqCurveSettings = new AutoEqCurveSettings(Path.Combine(Application.StartupPath, "Presets", "auto-eq-curve.dat"));
            var project = new BW1Project();
            var array = new LineArray();
            project.Array = array;
            // The key follows the same "frame" + label form that the catalogue test checks.
            array.setFixingObject("frameDCC-16", 0.5, 2.0);
            var floor = new AudienceArea(project, "floor", 5, 0, 15, 0, 0);
            // The balcony differs from the floor only in its second and fourth coordinates (6
            // instead of 0) and its last argument.
            var balcony = new AudienceArea(project, "balcony", 5, 6, 15, 6, 1);
            project.AddAudienceArea(floor);
            project.AddAudienceArea(balcony);
            var lobe = array.LobeParameter.Lobes[0];
            lobe.IsAngleControlled = false;
            // With angle control off, the lobe is aimed by this focal point, placed at 9.5 on the
            // floor and at the floor's ear height.
            lobe.FocalPoint = new PointF(9.5f, floor.EarHeight);

            LineArrayApplication.DisableCalculations = false;
            try
            {
                project.AreaPressureCalculator.StartEarheightCalculations();
                var watch = Stopwatch.StartNew();
                // The calculation runs asynchronously. It is polled every 20 ms for up to 60 s
                // before HasResult is asserted.
                while (!project.AreaPressureCalculator.HasResult && watch.Elapsed < TimeSpan.FromSeconds(60))
                    Thread.Sleep(20);
                Assert.True(project.AreaPressureCalculator.HasResult);

                // This is the index of the 2000 Hz entry in the band table, used as the band for
                // both level reads.
                int band2kHz = Array.IndexOf(SBTools.Frequency, 2000);
                float aimed = project.AreaPressureCalculator.getLevelForAudienceArea(floor, false, band2kHz, 0, false).Average();
                float beside = project.AreaPressureCalculator.getLevelForAudienceArea(balcony, false, band2kHz, 0, false).Average();
                // Each level is averaged over its area's points. The aimed floor must come out
                // more than 6 dB above the balcony, and the message carries both numbers for
                // diagnosis.
                Assert.True(aimed > beside + 6, "aimed " + aimed + " dB, beside " + beside + " dB");
            }
            finally
            {
                LineArrayApplication.DisableCalculations = true;
            }
        }

        [Fact]
        public void A_front_height_further_from_the_rear_than_the_area_is_long_is_not_taken()
        {
            RequireDataBesideRunner();
            var area = new AudienceArea(new BW1Project(), "floor", 0, 0, 3, 0, 0);
            // 5 is further than the area's 3 m length. The assertions expect this value to be
            // ignored, leaving P2 a real number and the length at 3.
            area.Front_Y = 5;

            Assert.False(float.IsNaN(area.P2.X));
            Assert.Equal(3, area.Length, 3);
        }

        [Fact]
        public void RHSetup_save_and_load_round_trip()
        {
            var setup = new RHSetup { ic = 2, x = 1.5f, y = 2.25f, mechanicalAngle = -4, lobes = 3 };
            // This is called after the scalar fields are set and before the per-lobe arrays are
            // filled. The loop fills three entries to match lobes = 3.
            setup.initArrays();
            for (int i = 0; i < 3; i++)
            {
                setup.lobeSize[i] = 10 + i;
                setup.lobeCenter[i] = 4 + i;
                setup.lobeAngle[i] = -5f * i;
                setup.focalPointHeight[i] = 1.2f + i;
                setup.focalPointDistance[i] = 10 + 2 * i;
                setup.useLobeAngle[i] = i % 2;
                setup.relativeLevel[i] = -1.5f * i;
                // Lobe 1 gets index 5 and the others −1, so a negative index has to survive the
                // round trip as well as a positive one.
                setup.highPassFrequencyIndex[i] = i == 1 ? 5 : -1;
            }
            // GetTempFileName creates an empty file. The finally block deletes it whether the
            // round trip passes or not.
            string file = Path.GetTempFileName();
            try
            {
                Assert.True(setup.save(file));
                var loaded = new RHSetup();
                Assert.True(loaded.load(file));

                // The values are compared as object arrays, so each loaded field must match in
                // type as well as value: int, float, float, float and int.
                Assert.Equal(new object[] { 2, 1.5f, 2.25f, -4f, 3 }, new object[] { loaded.ic, loaded.x, loaded.y, loaded.mechanicalAngle, loaded.lobes });
                Assert.Equal(setup.lobeSize, loaded.lobeSize);
                Assert.Equal(setup.lobeCenter, loaded.lobeCenter);
                Assert.Equal(setup.lobeAngle, loaded.lobeAngle);
                Assert.Equal(setup.focalPointHeight, loaded.focalPointHeight);
                Assert.Equal(setup.focalPointDistance, loaded.focalPointDistance);
                Assert.Equal(setup.useLobeAngle, loaded.useLobeAngle);
                Assert.Equal(setup.relativeLevel, loaded.relativeLevel);
                Assert.Equal(setup.highPassFrequencyIndex, loaded.highPassFrequencyIndex);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RHSetup_file_with_an_impossible_lobe_count_is_refused()
        {
            string file = Path.GetTempFileName();
            try
            {
                using (var w = new BinaryWriter(File.Create(file)))
                {
                    // The file holds the ints 2, int.MaxValue and 1, then three zero floats and
                    // then 1000. Load must throw InvalidDataException on it instead of returning a
                    // result.
                    w.Write(2); w.Write(int.MaxValue); w.Write(1); w.Write(0f); w.Write(0f); w.Write(0f);
                    w.Write(1000);
                }
                Assert.Throws<InvalidDataException>(() => new RHSetup().load(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RHColumnData_encode_and_decode_round_trip_with_lobes_and_high_pass()
        {
            var data = new RHColumnData
            {
                Identifier = 0x12345678, ColumnType = RHColumnType.IC8, ArrayType = RHArrayType.IC16, PosInArray = 2,
                ArrayID = 77, X = 1.5f, Y = -2f, Z = 3.25f, H = 10, V = -5, R = 0, ArrayLabel = "Stage left",
            };
            for (int i = 0; i < 2; i++)
            {
                // Lobe 0 has size 20, angle 0, level 0 and high-pass index 4. Lobe 1 has size 10,
                // angle −7.5, level −3 and index −1.
                var lobe = new RHColumnDataLobe(3 + i) { LobeSize = 20 - 10 * i, Degrees = -7.5f * i, RelativeLevel = -3 * i, HighPassFrequencyIndex = i == 0 ? 4 : -1 };
                lobe.FocalPointX = 10.5f + i;
                lobe.FocalPointY = 1.25f;
                data.lobes.Add(lobe);
            }

            // Focal points travel in a separate encoding. The object is built from Encode(true)
            // and then given DecodeFP of EncodeFP, and only after both steps are the focal-point
            // fields compared.
            var decoded = new RHColumnData(data.Encode(true));
            decoded.DecodeFP(data.EncodeFP());

            Assert.Equal(new object[] { data.Identifier, data.ColumnType, data.ArrayType, data.PosInArray, data.ArrayID, data.ArrayLabel },
                new object[] { decoded.Identifier, decoded.ColumnType, decoded.ArrayType, decoded.PosInArray, decoded.ArrayID, decoded.ArrayLabel });
            Assert.Equal(new[] { data.X, data.Y, data.Z }, new[] { decoded.X, decoded.Y, decoded.Z });
            // H and V only have to match to two decimal places, whereas X, Y and Z must come back
            // exactly.
            Assert.Equal(10, decoded.H, 2);
            Assert.Equal(-5, decoded.V, 2);
            Assert.Equal(data.lobes.Count, decoded.lobes.Count);
            for (int i = 0; i < data.lobes.Count; i++)
            {
                RHColumnDataLobe a = data.lobes[i], b = decoded.lobes[i];
                Assert.Equal(new object[] { a.BeamCenter, a.LobeSize, a.Degrees, a.RelativeLevel, a.HighPassFrequencyIndex, a.FocalPointX, a.FocalPointY },
                    new object[] { b.BeamCenter, b.LobeSize, b.Degrees, b.RelativeLevel, b.HighPassFrequencyIndex, b.FocalPointX, b.FocalPointY });
            }
            Assert.True(decoded.IsCompatible);
            // A clone of the decoded data must compare equal to it field by field through
            // ValueEquals.
            Assert.True(decoded.Clone().ValueEquals(decoded));
        }
    }
}
