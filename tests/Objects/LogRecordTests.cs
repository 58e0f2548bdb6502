/*
 * Checks which attribute value changes reach the log file, and how they are written, for each Core
 * log level. LogTo points the shared Core object at a new temp file and sets its level. Value sets
 * the level of one attribute's Value property in the shared level table and returns that property;
 * assigning to it produces a record. ReadLog polls the file, waits a little longer, turns logging
 * off and deletes the file, so each LogTo needs its own ReadLog before the next change is logged.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Objects.SystemDictionaries;
using Xunit;

namespace ObveVan.Tests.Objects
{
    /// <summary>
    /// Log records are written by the ThreadManager's worker threads, to the file and at the level
    /// that the object registered as "Core" names.
    /// </summary>
    public class LogRecordTests
    {
        /// <summary>
        /// This is the full type name of the nested Device.Attribute class, with + marking the
        /// nesting; it prefixes a property's key and its name in Firehose records.
        /// </summary>
        private const string AttributeKey = "ObveVan.DALROTO.Objects.Device+Attribute.";

        private static string LogTo(LogRecord.LogLevel _level)
        {
            // A new GUID on each call keeps each test's file apart, since all tests share one Core
            // object.
            string file = Path.Combine(Path.GetTempPath(), "ObveVan.Tests." + Guid.NewGuid().ToString("N") + ".log");
            Core.Instance.LogFile = file;
            Core.Instance.LogLevel = _level;
            return file;
        }

        private static RegistryObject.ObservableProperty Value(Device.Configuration _configuration, string _attribute_name, LogRecord.LogLevel? _level)
        {
            // A null level leaves the property without a level of its own, and the Info-level test
            // shows that such a change is not logged.
            ObservablePropertyLogLevels.SystemDictionary[AttributeKey + _attribute_name] = _level;
            return _configuration.Attributes[_attribute_name].RegistryObject.ObservableProperties["Value"];
        }

        /// <summary>
        /// Reads without keeping the writer out, which would make it drop the record.
        /// </summary>
        private static string[] Lines(string _file)
        {
            if (!File.Exists(_file))
                return new string[0];
            // FileShare.ReadWrite lets the logging thread keep writing while the file is open
            // here.
            using (var reader = new StreamReader(new FileStream(_file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Waits, bounded, for every expected text to be in the file; then gives records that must
        /// not be written a moment to show up, and stops the logging of later tests' changes.
        /// </summary>
        private static string[] ReadLog(string _file, params string[] _expected)
        {
            // This makes up to 500 polls 10 ms apart, about five seconds. With no expected texts,
            // All is true at once and the loop is skipped.
            for (int i = 0; i < 500 && !_expected.All(text => Lines(_file).Any(line => line.Contains(text))); i++)
                Thread.Sleep(10);
            // The extra 200 ms gives records that should be absent time to appear, so the
            // DoesNotContain checks are meaningful.
            Thread.Sleep(200);
            Core.Instance.LogLevel = LogRecord.LogLevel.None;
            string[] lines = Lines(_file);
            File.Delete(_file);
            return lines;
        }

        [Fact]
        public void A_value_change_is_logged_only_at_or_above_the_Core_level()
        {
            string file = LogTo(LogRecord.LogLevel.Info);
            var configuration = new Device.Configuration("Device", "Log test unit");

            Value(configuration, "Log Test Mute", LogRecord.LogLevel.Error).Value = "mute-on";
            Value(configuration, "Log Test Status", LogRecord.LogLevel.Info).Value = "status-ok";
            Value(configuration, "Log Test Meter", LogRecord.LogLevel.Detail).Value = "meter-5";
            Value(configuration, "Log Test Delay", null).Value = "delay-7";

            string[] lines = ReadLog(file, "mute-on", "status-ok");
            // A record names the unit as 'name' (name, followed by "): attribute - value".
            Assert.Contains(lines, line => line.Contains(" 'Log test unit' (Log test unit") && line.Contains("): Log Test Mute - mute-on"));
            Assert.Contains(lines, line => line.Contains(": Log Test Status - status-ok"));
            // Detail is below Info, and a property with no level is not logged at Info either.
            Assert.DoesNotContain(lines, line => line.Contains("meter-5") || line.Contains("delay-7"));
        }

        [Fact]
        public void At_the_Firehose_level_every_change_is_logged_by_its_full_name_and_a_missing_value_too()
        {
            string file = LogTo(LogRecord.LogLevel.Firehose);
            var configuration = new Device.Configuration("Device", "Firehose test unit");
            var changed = Value(configuration, "Firehose Test Delay", null);
            changed.Value = "delay-9";
            changed.Value = null;

            string[] lines = ReadLog(file, "delay-9", "(null)");
            // At Firehose the attribute appears under its full key rather than its short name, and
            // a null value appears as (null).
            Assert.Contains(lines, line => line.Contains(": " + AttributeKey + "Firehose Test Delay - delay-9"));
            Assert.Contains(lines, line => line.Contains(AttributeKey + "Firehose Test Delay - (null)"));
        }

        [Fact]
        public void Below_the_Firehose_level_a_missing_value_and_at_the_None_level_everything_is_left_out()
        {
            string file = LogTo(LogRecord.LogLevel.Detail);
            var configuration = new Device.Configuration("Device", "Quiet test unit");
            var cleared = Value(configuration, "Quiet Test Mute", LogRecord.LogLevel.Error);
            cleared.Value = "quiet-on";
            cleared.Value = null;
            // At Detail the first value is logged, but clearing it to null is not.
            Assert.DoesNotContain(ReadLog(file, "quiet-on"), line => line.Contains("(null)"));

            file = LogTo(LogRecord.LogLevel.None);
            Value(configuration, "Quiet Test Fault", LogRecord.LogLevel.Error).Value = "fault-on";
            // At None the file may never be written, and Lines returns an empty array for a
            // missing file.
            Assert.Empty(ReadLog(file));
        }
    }
}
