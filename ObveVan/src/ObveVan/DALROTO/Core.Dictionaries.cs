/*
 * Fills a shared table that maps string keys to LogRecord.LogLevel values, giving each named
 * observable value a fixed log level. Each key is a full type name followed by a member or
 * attribute name. Plain Device properties use "ObveVan.DALROTO.Objects.Device." as the prefix.
 * Values of the nested Attribute type use "ObveVan.DALROTO.Objects.Device+Attribute.", where the
 * plus sign separates the nested type as it does in .NET full type names. The single private
 * method keeps no state of its own and writes everything into the table reached through the
 * SystemDictionaries alias. Only three levels appear: Detail, Info and Signaling.
 */
using ObveVan.DALROTO.Objects;
using SystemDictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;
using System;

namespace ObveVan.DALROTO
{
    public partial class Core
    {
        /// <summary>
        /// Writes one table entry per statement by indexer assignment and returns nothing. It takes
        /// no parameters and has no branches, so it writes the same key and level pairs every time
        /// it runs. Because the method is private, only code inside Core can call it, and that
        /// includes Core's other partial files. No key is set twice in this body, so the order of
        /// the statements does not change what the table holds afterwards. The method only assigns
        /// entries and never removes any, so keys written elsewhere are left as they are.
        /// </summary>
        private void InitializeDictionary_ObservablePropertyLogLevels()
        {
            // The busy flag is keyed by "ObveVan.DALROTO.Core", the full name of this class.
            // Every other key in this method belongs to Device or to its nested Attribute type.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Core.IsBusy"] = LogRecord.LogLevel.Detail;

            // Device-level properties start here. Each key joins the type name and the property
            // name with a plain dot, for example "ObveVan.DALROTO.Objects.Device" plus "." plus
            // "IsOnline". Online state, firmware version, both serial numbers, network error and
            // IP conflict all go to Detail, the same level as the busy flag above.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device.IsOnline"] = LogRecord.LogLevel.Detail;
            // The firmware version shares the Detail level with the other identity values in this
            // block. Moving one of these to another level is a one-line change that affects no
            // other key.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device.FirmwareVersion"] = LogRecord.LogLevel.Detail;
            // AmpSerialNumber and SerialNumber are two separate keys. Each gets its own level,
            // even though both are set to Detail here.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device.AmpSerialNumber"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device.SerialNumber"] = LogRecord.LogLevel.Detail;
            // Network error and IP conflict state are kept at Detail, apart from the subnet flag
            // two entries below, which uses a different level.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device.IsNetworkError"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device.IsIPConflict"] = LogRecord.LogLevel.Detail;
            // IsSameSubnet and IsActive are the only two keys in this whole method set to Info.
            // Every other entry, including the Core busy flag, is set to Detail or Signaling.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device.IsSameSubnet"] = LogRecord.LogLevel.Info;
            // IsActive is the second of the two Info entries. If a new Device property should log
            // at Info, it has to be added in the same form, with the plain dot after "Device".
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device.IsActive"] = LogRecord.LogLevel.Info;

            // Model and Amp are still plain Device properties, with a dot after "Device" and not a
            // plus sign. Both are set to Detail.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device.Model"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device.Amp"] = LogRecord.LogLevel.Detail;

            // From here on the keys name values of the nested Attribute type, so "+" separates
            // Device from Attribute. The part after "Device+Attribute." is a display-style name.
            // It can contain spaces, digits, signs and dots, and it is not a C# identifier. A
            // lookup must build exactly the same string, spaces and punctuation included, to reach
            // these entries. For example, the attribute "DSP Version" gives
            // "ObveVan.DALROTO.Objects.Device+Attribute.DSP Version", which maps to Detail.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.DSP Version"] = LogRecord.LogLevel.Detail;
            // "Mute All" is set to Detail, while the numbered keys "Mute 1" to "Mute 3" below are
            // set to Signaling. The combined key and the numbered ones are independent entries and
            // do not share a level.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Mute All"] = LogRecord.LogLevel.Detail;
            // The numbered mutes run from 1 to 3 only, so a "Mute 4" key has no entry in this
            // table.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Mute 1"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Mute 2"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Mute 3"] = LogRecord.LogLevel.Signaling;
            // Power is a Detail entry placed among Signaling entries. Levels are chosen key by
            // key, not block by block, so check each line before assuming a key's level from its
            // neighbours.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Power"] = LogRecord.LogLevel.Detail;
            // Input gain, its polarity, the input pad and make-up gain are all Signaling. "Input
            // Gain" and "Input Gain Polarity" are separate keys even though one name is a prefix
            // of the other.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Input Gain"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Input Gain Polarity"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Input Pad"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Make Up Gain"] = LogRecord.LogLevel.Signaling;
            // The main and priority audio input selections are two separate Signaling keys.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Main Audio Input"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Priority Audio Input"] = LogRecord.LogLevel.Signaling;
            // AES Mode and User Delay close the input block, and both are Signaling.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.AES Mode"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User Delay"] = LogRecord.LogLevel.Signaling;
            // The user filter sections start here: high pass, low pass, high shelf and low shelf.
            // Every section has a Bypass and a Frequency key. The two pass filters also have Type
            // and Slope keys, and the two shelves have a Gain key instead. That gives fourteen
            // keys, all Signaling.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User High Pass Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User High Pass Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User High Pass Type"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User High Pass Slope"] = LogRecord.LogLevel.Signaling;
            // The low pass keys mirror the high pass ones: Bypass, Frequency, Type and Slope, with
            // "Low" in place of "High".
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User Low Pass Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User Low Pass Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User Low Pass Type"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User Low Pass Slope"] = LogRecord.LogLevel.Signaling;
            // Shelf sections have no Type or Slope key. A lookup for "User High Shelf Type" finds
            // no entry in this table.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User High Shelf Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User High Shelf Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User High Shelf Gain"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User Low Shelf Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User Low Shelf Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User Low Shelf Gain"] = LogRecord.LogLevel.Signaling;
            // User parametric EQ bands are numbered 1 through 8. Each band has four keys, Bypass,
            // Frequency, Gain and Bandwidth, giving thirty-two Signaling keys. The band number
            // sits between "User EQ" and the parameter name. For example, the gain of band 3 is
            // "ObveVan.DALROTO.Objects.Device+Attribute.User EQ 3 Gain".
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 1 Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 1 Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 1 Gain"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 1 Bandwidth"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 2 Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 2 Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 2 Gain"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 2 Bandwidth"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 3 Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 3 Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 3 Gain"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 3 Bandwidth"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 4 Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 4 Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 4 Gain"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 4 Bandwidth"] = LogRecord.LogLevel.Signaling;
            // Band 5 continues the same four-key pattern. Adding a band means adding all four keys
            // with the new number in the same position.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 5 Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 5 Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 5 Gain"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 5 Bandwidth"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 6 Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 6 Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 6 Gain"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 6 Bandwidth"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 7 Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 7 Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 7 Gain"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 7 Bandwidth"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 8 Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 8 Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 8 Gain"] = LogRecord.LogLevel.Signaling;
            // Band 8 Bandwidth is the last numbered user band entry. There is no "User EQ 9" key.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ 8 Bandwidth"] = LogRecord.LogLevel.Signaling;
            // "User EQ Bypass" has no band number and is a separate key from every "User EQ n
            // Bypass" entry above. Setting the level of one does not change the others.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User EQ Bypass"] = LogRecord.LogLevel.Signaling;
            // The Group filter sections use the same set of keys as the User sections, with
            // "Group" in place of "User": high and low pass with Bypass, Frequency, Type and
            // Slope, and high and low shelf with Bypass, Frequency and Gain. All are Signaling.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group High Pass Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group High Pass Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group High Pass Type"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group High Pass Slope"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group Low Pass Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group Low Pass Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group Low Pass Type"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group Low Pass Slope"] = LogRecord.LogLevel.Signaling;
            // The group shelves, like the user shelves, have Gain but no Type or Slope.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group High Shelf Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group High Shelf Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group High Shelf Gain"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group Low Shelf Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group Low Shelf Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group Low Shelf Gain"] = LogRecord.LogLevel.Signaling;
            // Group EQ has only bands 1 through 4, each with Bypass, Frequency, Gain and
            // Bandwidth, giving sixteen keys. A "Group EQ 5 Gain" key has no entry, unlike its
            // User counterpart.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 1 Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 1 Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 1 Gain"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 1 Bandwidth"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 2 Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 2 Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 2 Gain"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 2 Bandwidth"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 3 Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 3 Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 3 Gain"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 3 Bandwidth"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 4 Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 4 Frequency"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 4 Gain"] = LogRecord.LogLevel.Signaling;
            // Band 4 Bandwidth is the last numbered group band entry.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ 4 Bandwidth"] = LogRecord.LogLevel.Signaling;
            // "Group EQ Bypass", like "User EQ Bypass", carries no band number and is its own key,
            // apart from the per-band bypass entries.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Group EQ Bypass"] = LogRecord.LogLevel.Signaling;
            // Six user compressor keys follow: Bypass, Threshold, Ratio, Attack, Release and Soft
            // Knee, all Signaling. There are no Group compressor keys in this table.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User Compressor Bypass"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User Compressor Threshold"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User Compressor Ratio"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User Compressor Attack"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User Compressor Release"] = LogRecord.LogLevel.Signaling;
            // "Soft Knee" contains a space inside the parameter name, so the full key is
            // "ObveVan.DALROTO.Objects.Device+Attribute.User Compressor Soft Knee".
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.User Compressor Soft Knee"] = LogRecord.LogLevel.Signaling;
            // CobraNet keys come in two spellings. Some use spaces, such as "CobraNet 1 Receiver".
            // Others use dots, such as "CobraNet.rxBundle.1", where the dots belong to the
            // attribute name and do not separate a type from a member. Treat each key as one whole
            // string. Splitting "ObveVan.DALROTO.Objects.Device+Attribute.CobraNet.rxBundle.1" at
            // its last dot would give "1", not the attribute name.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.CobraNet Latency"] = LogRecord.LogLevel.Signaling;
            // Receivers and channels are numbered 1 and 2 only. Each number has its own Receiver
            // key and its own Channel key.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.CobraNet 1 Receiver"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.CobraNet 1 Channel"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.CobraNet 2 Receiver"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.CobraNet 2 Channel"] = LogRecord.LogLevel.Signaling;
            // The rxBundle keys use a lower-case "rx" and a dotted number, so "CobraNet rxBundle
            // 1" with spaces would not match this entry.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.CobraNet.rxBundle.1"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.CobraNet.rxBundle.2"] = LogRecord.LogLevel.Signaling;
            // RxSubscription1 and RxSubscription2 have no space before the digit and a capital
            // "Rx". The exact spelling is part of the key.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.RxSubscription1"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.RxSubscription2"] = LogRecord.LogLevel.Signaling;

            // "Total Columns" is set to Detail, while "Column Index" on the next entry is
            // Signaling. The two column values do not share a level.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Total Columns"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Column Index"] = LogRecord.LogLevel.Signaling;
            // "Current Preset" and "Loaded Preset" are two distinct keys, both Signaling.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Current Preset"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Loaded Preset"] = LogRecord.LogLevel.Signaling;
            // Both display keys end in ".On", so once more the attribute name itself contains a
            // dot. "7-Segment Display.On" and "7-Segment Display Dots.On" differ only by the word
            // "Dots".
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.7-Segment Display.On"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.7-Segment Display Dots.On"] = LogRecord.LogLevel.Signaling;

            // The IsLM keys number their units from 0 to 3, so there are four keys. This differs
            // from the EQ bands and CobraNet entries, which start at 1. All four are Signaling.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.IsLM Unit 0"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.IsLM Unit 1"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.IsLM Unit 2"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.IsLM Unit 3"] = LogRecord.LogLevel.Signaling;

            // The fault entries start here, and every one of them is set to Detail. Amp Fault, Amp
            // Temp Fault and PSU Temp Fault each have per-unit keys for units 0 to 3 plus a
            // summary key ending in "Any".
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Amp Fault Unit 0"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Amp Fault Unit 1"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Amp Fault Unit 2"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Amp Fault Unit 3"] = LogRecord.LogLevel.Detail;
            // "Amp Fault Any" is the summary entry for the amp fault group. It is its own key,
            // independent of the four unit keys above it.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Amp Fault Any"] = LogRecord.LogLevel.Detail;
            // The temperature fault keys follow the same five-key layout: units 0 to 3, then
            // "Any".
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Amp Temp Fault Unit 0"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Amp Temp Fault Unit 1"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Amp Temp Fault Unit 2"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Amp Temp Fault Unit 3"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Amp Temp Fault Any"] = LogRecord.LogLevel.Detail;
            // PSU temperature faults repeat the same layout, with units 0 to 3 followed by "PSU
            // Temp Fault Any".
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.PSU Temp Fault Unit 0"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.PSU Temp Fault Unit 1"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.PSU Temp Fault Unit 2"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.PSU Temp Fault Unit 3"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.PSU Temp Fault Any"] = LogRecord.LogLevel.Detail;
            // The voltage rail faults for +5V, +1.8V, -12V, +12V and +3.3V each have unit keys 0
            // to 3. Their summary key has no suffix, as in "+5V Fault", rather than "Any". A
            // lookup for "+5V Fault Any" therefore finds no entry.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+5V Fault Unit 0"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+5V Fault Unit 1"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+5V Fault Unit 2"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+5V Fault Unit 3"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+5V Fault"] = LogRecord.LogLevel.Detail;
            // For the +1.8V rail, the dot in "1.8" is part of the attribute name, like the dots in
            // the CobraNet and display keys.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+1.8V Fault Unit 0"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+1.8V Fault Unit 1"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+1.8V Fault Unit 2"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+1.8V Fault Unit 3"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+1.8V Fault"] = LogRecord.LogLevel.Detail;
            // "-12V" and "+12V" are separate keys that differ only in the leading sign. Dropping
            // or changing the sign would point to the other rail's entry.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.-12V Fault Unit 0"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.-12V Fault Unit 1"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.-12V Fault Unit 2"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.-12V Fault Unit 3"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.-12V Fault"] = LogRecord.LogLevel.Detail;
            // The +12V rail keeps the same layout: units 0 to 3, then "+12V Fault" with no suffix.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+12V Fault Unit 0"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+12V Fault Unit 1"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+12V Fault Unit 2"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+12V Fault Unit 3"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+12V Fault"] = LogRecord.LogLevel.Detail;
            // The +3.3V rail is the last voltage group, again with units 0 to 3 and an unsuffixed
            // summary key.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+3.3V Fault Unit 0"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+3.3V Fault Unit 1"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+3.3V Fault Unit 2"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+3.3V Fault Unit 3"] = LogRecord.LogLevel.Detail;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.+3.3V Fault"] = LogRecord.LogLevel.Detail;
            // "Wink LED" and "SavingToDSP" return to Signaling. "SavingToDSP" is written without
            // spaces, unlike most attribute names here.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Wink LED"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.SavingToDSP"] = LogRecord.LogLevel.Signaling;

            // "Engineering" is a single Signaling key. It is followed by "Column Position" keys
            // numbered 0 through 12, which makes thirteen keys, all Signaling.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Engineering"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Column Position 0"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Column Position 1"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Column Position 2"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Column Position 3"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Column Position 4"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Column Position 5"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Column Position 6"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Column Position 7"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Column Position 8"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Column Position 9"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Column Position 10"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Column Position 11"] = LogRecord.LogLevel.Signaling;
            // Column Position 12 is the highest column index given an entry here. "Column Position
            // 13" has no level in this table.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Column Position 12"] = LogRecord.LogLevel.Signaling;
            // Working memory has three keys: Name, Present and Lobe Data. Each preset below uses
            // the same three keys.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Working Memory Name"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Working Memory Present"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Working Memory Lobe Data"] = LogRecord.LogLevel.Signaling;
            // Presets are numbered 01 to 09 with a leading zero, three keys each, giving
            // twenty-seven Signaling keys. "Preset 1 Name" without the zero does not match "Preset
            // 01 Name".
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 01 Name"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 01 Present"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 01 Lobe Data"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 02 Name"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 02 Present"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 02 Lobe Data"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 03 Name"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 03 Present"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 03 Lobe Data"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 04 Name"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 04 Present"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 04 Lobe Data"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 05 Name"] = LogRecord.LogLevel.Signaling;
            // Preset 05 follows the same Name, Present and Lobe Data pattern as the other presets.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 05 Present"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 05 Lobe Data"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 06 Name"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 06 Present"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 06 Lobe Data"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 07 Name"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 07 Present"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 07 Lobe Data"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 08 Name"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 08 Present"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 08 Lobe Data"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 09 Name"] = LogRecord.LogLevel.Signaling;
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 09 Present"] = LogRecord.LogLevel.Signaling;
            // "Preset 09 Lobe Data" is the final entry. No preset numbered 10 or higher is given a
            // level in this method.
            SystemDictionaries.ObservablePropertyLogLevels
                .SystemDictionary["ObveVan.DALROTO.Objects.Device+Attribute.Preset 09 Lobe Data"] = LogRecord.LogLevel.Signaling;
        }
    }
}
