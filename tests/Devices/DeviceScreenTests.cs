/*
 * Checks the main program's XAML screens, found by climbing from the test assembly to the
 * ObveVan.DALROTO source folder. Regular expressions read the screens' attribute names and
 * bindings. Paste walks the sections that UserControl_Paste builds, and the user controls nested
 * in them, and requires a DeviceAttributeName on every attribute control. The graph test matches
 * each EQ drawing's two-way bindings to the filter its code registers it under. The last test
 * resolves every named attribute on the live IEEE unit and sends a threshold to the AECP peer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ManagedAVDECCLib;
using ObveVan.DALROTO.Objects;
using ObveVan.Tests.DALROTOCore;
using static ObveVan.Tests.AVDECC.EndStationTests;
using Xunit;
using Device = ObveVan.DALROTO.Objects.Device;

namespace ObveVan.Tests.Devices
{
    /// <summary>
    /// The device screens' attribute controls, as their XAML names them, on a unit Core discovered.
    /// </summary>
    [Collection("Core")]
    public class DeviceScreenTests
    {
        private readonly CoreFixture _Fixture;

        public DeviceScreenTests(CoreFixture fixture)
        {
            _Fixture = fixture;
        }

        /// <summary>The main program's XAML files, found above the test assembly.</summary>
        static string[] ScreenFiles()
        {
            // CodeBase is a file URI, so it goes through Uri to get a local path.
            var folder = new DirectoryInfo(Path.GetDirectoryName(new Uri(typeof(DeviceScreenTests).Assembly.CodeBase).LocalPath));
            // If no ancestor holds the folder, Parent becomes null at the root and the loop
            // throws.
            while (!Directory.Exists(Path.Combine(folder.FullName, "ObveVan.DALROTO")))
                folder = folder.Parent;
            return Directory.GetFiles(Path.Combine(folder.FullName, "ObveVan.DALROTO"), "*.xaml", SearchOption.AllDirectories);
        }

        /// <summary>A XAML file or code-behind of the main program, by its file name.</summary>
        static string Text(string file)
        {
            // Each XAML file is paired with its code-behind name (Graph.xaml with Graph.xaml.cs).
            // Matching the separator keeps "Graph.xaml" from matching a longer name that ends the
            // same way, and Single throws on zero or several matches.
            return File.ReadAllText(ScreenFiles().SelectMany(f => new[] { f, f + ".cs" }).Single(f => f.EndsWith(Path.DirectorySeparatorChar + file)));
        }

        static string AttributeName(string file, string control)
        {
            // The attribute name must follow x:Name after exactly one space, with or without the
            // Dependency prefix; control goes into the pattern unescaped.
            Match named = Regex.Match(Text(file), "x:Name=\"" + control + "\" (?:Dependency)?DeviceAttributeName=\"([^\"]+)\"");
            Assert.True(named.Success, control + " has no attribute name");
            return named.Groups[1].Value;
        }

        [Fact]
        public void Paste_names_every_attribute_control_of_the_sections_it_walks()
        {
            // The sections that UserControl_Paste builds; the beam section is pasted column by column.
            string paste = Text("UserControl_Paste.xaml.cs");
            // Section types that the paste code tests with "is X)" are left out of the starting
            // set.
            var pending = new Stack<string>(Regex.Matches(paste, @"tempUserControl = new (\w+)\(\)").Cast<Match>().Select(m => m.Groups[1].Value)
                .Where(section => !paste.Contains(" is " + section + ")")));
            Assert.Contains("InputSourceView", pending);
            var walked = new HashSet<string>();
            Dictionary<string, string> texts = ScreenFiles().ToDictionary(f => f, File.ReadAllText);
            while (pending.Count > 0)
            {
                string section = pending.Pop();
                // SingleOrDefault gives null for elements with no XAML of their own, such as
                // library controls, and throws if two files declare the same class.
                string xaml = texts.Keys.SingleOrDefault(f => Regex.IsMatch(texts[f], "x:Class=\"[\\w.]+\\." + section + "\""));
                // HashSet.Add returns false for a file already walked, so sections that contain
                // each other cannot loop forever.
                if (xaml == null || !walked.Add(xaml)) continue;
                string text = texts[xaml];
                // Contains also accepts DependencyDeviceAttributeName, since that name ends with
                // the same text.
                foreach (Match control in Regex.Matches(text, @"<\w+:DeviceAttributeControl [^>]*>"))
                    Assert.True(control.Value.Contains("DeviceAttributeName=\""), Path.GetFileName(xaml) + ": " + control.Value);
                // The user controls a section holds are walked too.
                foreach (Match element in Regex.Matches(text, @"<\w+:(\w+)"))
                    pending.Push(element.Groups[1].Value);
            }
            // Reaching Graph.xaml shows that the walk followed the nesting down to the EQ graph.
            Assert.Contains(walked, f => f.EndsWith("Graph.xaml"));
        }

        [Fact]
        public void Each_EQ_graph_drawing_follows_the_attribute_controls_of_its_own_filter()
        {
            string graph = Text("Graph.xaml");
            Assert.Contains("Loaded=\"Canvas_Loaded\"", graph);
            // The filter each drawing is registered under, as the graph's code names it.
            var filters = Regex.Matches(Text("Graph.xaml.cs"), @"AddNewFilter\((\w+), ""(\w+)""\)").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
            var bound = new List<string>();
            foreach (Match drawing in Regex.Matches(graph, @"<fd:\w+ x:Name=""(\w+)""([^>]*)/>"))
            {
                // The indexer throws if a drawing has no AddNewFilter call.
                string filter = filters[drawing.Groups[1].Value];
                var properties = Regex.Matches(drawing.Groups[2].Value, @"(\w+)=""\{Binding Value, ElementName=(\w+), Mode=TwoWay\}""").Cast<Match>().ToArray();
                foreach (Match property in properties)
                    Assert.Equal(filter + (property.Groups[1].Value == "CenterFrequency" ? "Frequency" : property.Groups[1].Value), property.Groups[2].Value);
                bound.AddRange(properties.Select(p => p.Groups[2].Value));
            }
            // Every attribute control but the two EQ bypasses, which the code binds to each drawing, has its drawing property.
            string[] controls = Regex.Matches(graph, @"DeviceAttributeControl x:Name=""(\w+)""").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            // Both sides are sorted sequences, not sets, so a control bound twice would also fail.
            Assert.Equal(controls.Except(new[] { "UserEQBypass", "GroupEQBypass" }).OrderBy(c => c), bound.OrderBy(c => c));
        }

        [Fact]
        public void Every_attribute_a_screen_names_resolves_and_the_compressor_threshold_reaches_the_unit()
        {
            // The wait ends once the unit exists and reports HasDSP.
            Until(30000, () => CoreFixture.Unit(CoreFixture.IEEEMac)?.HasDSP == true);
            Device.Configuration unit = CoreFixture.Unit(CoreFixture.IEEEMac).CurrentConfiguration;

            string[] names = ScreenFiles().SelectMany(f => Regex.Matches(File.ReadAllText(f), "DeviceAttributeName=\"([^\"]+)\"").Cast<Match>())
                .Select(m => m.Groups[1].Value).Distinct().ToArray();
            foreach (string name in names)
                Assert.NotNull(unit.Attributes[name].RegistryObject);

            // Set as the compressor screen's control sets it; the unit's control takes it.
            Device.Attribute threshold = unit.Attributes[AttributeName("CompressorView.xaml", "CompressorThresholdValue")];
            Assert.NotNull(threshold.GetRelatedObject(typeof(AVDECCControl)));
            threshold.RegistryObject.ObservableProperties["Value"].Value = "-20";
            // The test expects the threshold on the last control the peer holds.
            Until(10000, () => _Fixture.IEEEPeer.Controls.Last().Values[0] == -20);
        }
    }
}
