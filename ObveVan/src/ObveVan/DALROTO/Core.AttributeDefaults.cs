/*
 * Fills one shared lookup table of device attribute defaults: each entry pairs an attribute name
 * with a text value, grouped as mute, test tone, input, input routing, per-user and per-group
 * filters and EQ, dynamics, CobraNet routing and beamsteering column state. The whole job is done
 * by one private method of the partial Core class, which only writes entries and reads nothing
 * back. All values are strings, so on/off flags, numbers, option labels and blank data fields
 * share one value type, and code reading an entry must parse it into the form it needs. No key is
 * written twice, so reordering the assignments leaves the same final contents.
 */
using System;

using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Modules.Dante;
using ObveVan.DALROTO.Modules.IEEE_1722_1;
using SystemDictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;

namespace ObveVan.DALROTO
{
    // CLASS: Core
    // Core functionality of DALROTO environment
    public partial class Core
    {
        /// <summary>
        /// Writes every default by indexer assignment into
        /// SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary, which the alias in the
        /// using list binds to the type in the Objects namespace no matter what the other imported
        /// namespaces contain. The method takes no input and returns nothing; its only effect is on
        /// that shared table. Being private, it can only be invoked from within Core. Keys are
        /// case-, space- and punctuation-exact strings, so a reader must use the same text, for
        /// example "User EQ 3 Gain" and not "User EQ3 Gain", to find a value.
        /// </summary>
        private void InitializeDictionary_DeviceAttributeDefaultValues()
        {
            // Mute
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Mute All"] = "False";
            // Each numbered mute flag gets its own key next to the "Mute All" entry above, and all
            // four start as "False". Flag values throughout this method are written as "True" or
            // "False", the same text that bool.ToString produces, so bool.Parse turns them back
            // into booleans.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Mute 1"] = "False";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Mute 2"] = "False";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Mute 3"] = "False";


            // TestLists > Sine Tone
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Power"] = "True";
            // The tone frequency bounds are stored as integer strings, and the lower bound comes
            // first. A reader comparing them must parse both first: compared as strings, "20000"
            // sorts before "20" is passed, so text order gives the wrong answer.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Sine Tone Frequency Minimum"] = "20";
            // The upper bound of 20000 is a thousand times the lower bound of 20. The same figure
            // appears again as the default notch frequency further down.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Sine Tone Frequency Maximum"] = "20000";


            // Input
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Input Gain"] = "0";
            // Polarity and pad are flags, stored as "False", while the gain beside them is numeric
            // text. A reader therefore needs bool.Parse for the two flags and a number parse for
            // the gain.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Input Gain Polarity"] = "False";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Input Pad"] = "False";
            // Make-up gain starts at "0", like the input gain above it, so neither default adds or
            // removes level.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Make Up Gain"] = "0";


            // Input Matrix
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Main Audio Input"] = "Analog 1";
            // Input routing values are option labels rather than numbers. "Analog 1" selects the
            // main source and "None" leaves the priority input empty, so any code that compares or
            // offers choices must match these labels exactly.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Priority Audio Input"] = "None";
            // AES Mode starts off, which keeps the analog label above as the default main source.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["AES Mode"] = "False";


            // Mapping
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Delay"] = "0";
            // The delay bound is stored under its own key, so the default of 0 and its ceiling of
            // 358 can each be read on its own. A value is inside the range when 0 ≤ value ≤ 358,
            // and the default sits at the low end.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Delay Maximum"] = "358";

            // Each user filter stage stores four related keys: bypass, corner frequency, filter
            // type and slope. The high-pass stage starts bypassed, with a 100 Hz corner, the
            // Bessel type and slope "1", so its settings are present but have no effect until the
            // bypass is cleared.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User High Pass Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User High Pass Frequency"] = "100";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User High Pass Type"] = "Bessel";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User High Pass Slope"] = "1";

            // The low-pass corner of 8000 mirrors the high-pass corner of 100. If both stages were
            // enabled with these defaults, the band between 100 and 8000 would pass. Both start
            // bypassed.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Low Pass Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Low Pass Frequency"] = "8000";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Low Pass Type"] = "Bessel";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Low Pass Slope"] = "1";

            // The shelf stages use the same two corners as the pass filters, 8000 for the high
            // shelf and 100 for the low shelf. Their default gain of "0" means neither shelf
            // boosts or cuts even once it is un-bypassed.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User High Shelf Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User High Shelf Frequency"] = "8000";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User High Shelf Gain"] = "0";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Low Shelf Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Low Shelf Frequency"] = "100";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Low Shelf Gain"] = "0";

            // The eight user EQ bands each hold bypass, frequency, gain and bandwidth under names
            // built as "User EQ n …" with n from 1 to 8. Their frequencies rise band by band: 63,
            // 125, 315, 630, 1000, 2000, 5000 and 10000. Each band starts bypassed at 0 gain with
            // bandwidth 1.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 1 Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 1 Frequency"] = "63";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 1 Gain"] = "0";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 1 Bandwidth"] = "1";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 2 Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 2 Frequency"] = "125";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 2 Gain"] = "0";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 2 Bandwidth"] = "1";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 3 Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 3 Frequency"] = "315";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 3 Gain"] = "0";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 3 Bandwidth"] = "1";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 4 Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 4 Frequency"] = "630";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 4 Gain"] = "0";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 4 Bandwidth"] = "1";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 5 Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 5 Frequency"] = "1000";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 5 Gain"] = "0";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 5 Bandwidth"] = "1";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 6 Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 6 Frequency"] = "2000";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 6 Gain"] = "0";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 6 Bandwidth"] = "1";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 7 Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 7 Frequency"] = "5000";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 7 Gain"] = "0";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 7 Bandwidth"] = "1";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 8 Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 8 Frequency"] = "10000";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 8 Gain"] = "0";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 8 Bandwidth"] = "1";

            // Every user EQ band gets the same gain range, -18 to 12. The range is lopsided: it
            // allows 18 of cut but only 12 of boost, and the default gain of 0 lies inside it. The
            // limits are kept as separate "Minimum" and "Maximum" keys rather than inside the gain
            // value.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 1 Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 1 Gain Maximum"] = "12";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 2 Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 2 Gain Maximum"] = "12";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 3 Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 3 Gain Maximum"] = "12";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 4 Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 4 Gain Maximum"] = "12";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 5 Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 5 Gain Maximum"] = "12";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 6 Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 6 Gain Maximum"] = "12";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 7 Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 7 Gain Maximum"] = "12";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 8 Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 8 Gain Maximum"] = "12";
            // Only an upper bandwidth limit is stored, 3 for every band, and the default bandwidth
            // of 1 lies below it. No "Bandwidth Minimum" key is written for any band.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 1 Bandwidth Maximum"] = "3";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 2 Bandwidth Maximum"] = "3";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 3 Bandwidth Maximum"] = "3";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 4 Bandwidth Maximum"] = "3";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 5 Bandwidth Maximum"] = "3";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 6 Bandwidth Maximum"] = "3";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 7 Bandwidth Maximum"] = "3";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ 8 Bandwidth Maximum"] = "3";
            // The shelves share the EQ gain range of -18 to 12. Their default gains of 0 written
            // earlier therefore fall within these limits.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User High Shelf Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User High Shelf Gain Maximum"] = "12";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Low Shelf Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Low Shelf Gain Maximum"] = "12";
            // This single switch sits above the per-band switches. It starts "False" while each
            // band's own bypass starts "True", so with these defaults the EQ section as a whole is
            // active but every band within it is individually bypassed.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User EQ Bypass"] = "False";
            
            // The group filters use the same four-key layout as the user filters but different
            // settings. The user stages start as Bessel with slope "1", while the group stages
            // start as Butterworth with slope "4". The corner frequencies of 100 and 8000 are the
            // same for both.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group High Pass Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group High Pass Frequency"] = "100";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group High Pass Type"] = "Butterworth";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group High Pass Slope"] = "4";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group Low Pass Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group Low Pass Frequency"] = "8000";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group Low Pass Type"] = "Butterworth";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group Low Pass Slope"] = "4";

            // The group shelves copy the user shelf defaults: bypassed, a high shelf at 8000, a
            // low shelf at 100 and 0 gain.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group High Shelf Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group High Shelf Frequency"] = "8000";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group High Shelf Gain"] = "0";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group Low Shelf Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group Low Shelf Frequency"] = "100";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group Low Shelf Gain"] = "0";

            // The group EQ has four bands instead of eight. Their frequencies of 125, 630, 2000
            // and 10000 are the same as user bands 2, 4, 6 and 8, and like the user bands each one
            // starts bypassed at 0 gain with bandwidth 1.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 1 Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 1 Frequency"] = "125";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 1 Gain"] = "0";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 1 Bandwidth"] = "1";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 2 Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 2 Frequency"] = "630";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 2 Gain"] = "0";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 2 Bandwidth"] = "1";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 3 Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 3 Frequency"] = "2000";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 3 Gain"] = "0";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 3 Bandwidth"] = "1";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 4 Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 4 Frequency"] = "10000";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 4 Gain"] = "0";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 4 Bandwidth"] = "1";

            // The gain and bandwidth limits for the four group bands and the group shelves are the
            // same as on the user side: -18 to 12 for gain and a maximum bandwidth of 3.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 1 Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 1 Gain Maximum"] = "12";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 2 Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 2 Gain Maximum"] = "12";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 3 Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 3 Gain Maximum"] = "12";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 4 Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 4 Gain Maximum"] = "12";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 1 Bandwidth Maximum"] = "3";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 2 Bandwidth Maximum"] = "3";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 3 Bandwidth Maximum"] = "3";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ 4 Bandwidth Maximum"] = "3";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group High Shelf Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group High Shelf Gain Maximum"] = "12";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group Low Shelf Gain Minimum"] = "-18";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group Low Shelf Gain Maximum"] = "12";
            // As on the user side, the whole-section switch starts "False" while each group band
            // below it starts bypassed.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Group EQ Bypass"] = "False";
            
            // The notch filter uses an "Enable" flag, which starts "False", instead of the
            // "Bypass" flags used elsewhere. The sense is therefore reversed: "True" turns this
            // stage on, whereas "True" on a bypass key turns a stage off. Its frequency defaults
            // to 20000, the same as the tone maximum.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Notch Filter Enable"] = "False";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Notch Filter Frequency"] = "20000";
            
            // Fallback is off by default, with a threshold of -80 that is negative like the EQ
            // gain minimums.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Fallback Enable"] = "False";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Fallback Threshold"] = "-80";

            // The compressor starts bypassed, and its default ratio of "1" would leave level
            // unchanged even if it were enabled. For example, an input 10 above the threshold is
            // divided by a ratio of 1 and stays 10 above the threshold at the output. The
            // remaining defaults are an attack of 10, a release of 100 and a soft knee of 0.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Compressor Bypass"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Compressor Threshold"] = "20";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Compressor Ratio"] = "1";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Compressor Attack"] = "10";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Compressor Release"] = "100";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["User Compressor Soft Knee"] = "0";


            // CobraNet
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["CobraNet Latency"] = "5.33ms";
            // Both CobraNet outputs read from "Receiver 1" and differ only in channel, so with
            // defaults 1 and 2 map to channels 1 and 2 of the same receiver. The latency value
            // above carries its unit inside the text, "5.33ms", so it cannot be parsed as a plain
            // number the way the other numeric defaults can.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["CobraNet 1 Receiver"] = "Receiver 1";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["CobraNet 1 Channel"] = "Channel 1";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["CobraNet 2 Receiver"] = "Receiver 1";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["CobraNet 2 Channel"] = "Channel 2";

            // These keys use dotted names and end in the index number rather than placing it in
            // the middle, as the "CobraNet 1 Receiver" style does, so lookups must use this exact
            // form. Both start at "0".
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["CobraNet.rxBundle.1"] = "0";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["CobraNet.rxBundle.2"] = "0";


            // Beamsteering
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Total Columns"] = "1";
            // Total Columns starts at "1", and the column index is written as two-digit text,
            // "00". That is the same format as the "Column 00" part of the Microcontroller keys
            // further down, so an index read from here can be placed into those key names without
            // reformatting.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Column Index"] = "00";
            // The current and loaded presets both start at "00", so with defaults the two agree.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Current Preset"] = "00";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Loaded Preset"] = "00";

            // The display keys end in ".On" and both start "True", so the display and its dots are
            // on by default.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["7-Segment Display.On"] = "True";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["7-Segment Display Dots.On"] = "True";

            // Four units, numbered 0 to 3, each get an IsLM flag, and all start "False".
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["IsLM Unit 0"] = "False";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["IsLM Unit 1"] = "False";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["IsLM Unit 2"] = "False";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["IsLM Unit 3"] = "False";

            // The per-unit amp fault flags cover the same units 0 to 3 as the IsLM flags. The
            // combined "Amp Fault Any" flag starts "False", which is consistent with every
            // per-unit flag also starting "False".
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Amp Fault Unit 0"] = "False";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Amp Fault Unit 1"] = "False";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Amp Fault Unit 2"] = "False";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Amp Fault Unit 3"] = "False";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Amp Fault Any"] = "False";

            // These three status flags all start "False". Each is a single device-wide entry
            // rather than one per unit.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Wink LED"] = "False";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["SavingToDSP"] = "False";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Engineering"] = "False";

            // The column positions form an identity mapping with thirteen entries: position n
            // holds "n" for n from 0 to 12. Unlike the column index above, these values are
            // written without padding, as "0" rather than "00".
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Column Position 0"] = "0";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Column Position 1"] = "1";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Column Position 2"] = "2";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Column Position 3"] = "3";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Column Position 4"] = "4";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Column Position 5"] = "5";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Column Position 6"] = "6";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Column Position 7"] = "7";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Column Position 8"] = "8";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Column Position 9"] = "9";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Column Position 10"] = "10";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Column Position 11"] = "11";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Column Position 12"] = "12";

            // Each column gets three Microcontroller keys, for lobe, focal point and audience
            // data. The column number in each key is written with two digits, as in "Column 00".
            // These entries are present in the table but hold empty text, so a reader must handle
            // an empty value before parsing it.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 00.Beamsteering Lobe Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 00.Beamsteering Focal Point Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 00.Beamsteering Audience Data"] = "";
            
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 01.Beamsteering Lobe Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 01.Beamsteering Focal Point Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 01.Beamsteering Audience Data"] = "";
            
            // The same three-key pattern repeats for each column, changing only the two-digit
            // column number.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 02.Beamsteering Lobe Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 02.Beamsteering Focal Point Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 02.Beamsteering Audience Data"] = "";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 03.Beamsteering Lobe Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 03.Beamsteering Focal Point Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 03.Beamsteering Audience Data"] = "";

            // Column 04 continues the same pattern, and all three of its entries again start
            // empty.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 04.Beamsteering Lobe Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 04.Beamsteering Focal Point Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 04.Beamsteering Audience Data"] = "";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 05.Beamsteering Lobe Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 05.Beamsteering Focal Point Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 05.Beamsteering Audience Data"] = "";

            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 06.Beamsteering Lobe Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 06.Beamsteering Focal Point Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 06.Beamsteering Audience Data"] = "";

            // Column 07 is the last column written here, which makes eight columns from 00 to 07
            // and twenty-four Microcontroller entries in total. The column positions above go up
            // to 12, so those two sets of keys do not cover the same columns.
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 07.Beamsteering Lobe Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 07.Beamsteering Focal Point Data"] = "";
            SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary["Microcontroller.Column 07.Beamsteering Audience Data"] = "";
        }
    }
}
