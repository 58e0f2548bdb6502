/*
 * Describes an equalizer device as a Device subclass that holds each of its settings as plain text
 * properties. There are eight numbered bands, each with bypass, gain, bandwidth and frequency
 * values, plus shelf gains and low-pass and high-pass settings. There is no behaviour beyond
 * setting a default name.
 */
namespace ObveVan.DALROTO.DomainModel.Devices
{
    public class EQDevice : Device
    {
        /// <summary>
        /// The base Device constructor runs first and creates the empty SubComponents list, then
        /// Name is set to "EQ"; the public setter still lets callers rename it.
        /// </summary>
        public EQDevice()
        {
            this.Name = "EQ";
        }

        /// <summary>
        /// Every value is stored as a string with no parsing or range check here, so format and
        /// units are up to the caller, and unset values stay null.
        /// </summary>
        public string EQ1BypassValue { get; set; }
        public string EQ2BypassValue { get; set; }
        public string EQ3BypassValue { get; set; }
        public string EQ4BypassValue { get; set; }
        public string EQ5BypassValue { get; set; }
        public string EQ6BypassValue { get; set; }
        public string EQ7BypassValue { get; set; }
        public string EQ8BypassValue { get; set; }
        public string EQ1GainValue { get; set; }
        public string EQ2GainValue { get; set; }
        public string EQ3GainValue { get; set; }
        public string EQ4GainValue { get; set; }
        public string EQ5GainValue { get; set; }
        public string EQ6GainValue { get; set; }
        public string EQ7GainValue { get; set; }
        public string EQ8GainValue { get; set; }
        /// <summary>
        /// These shelf gains and the filter frequencies below are single values for the whole
        /// device, not per band.
        /// </summary>
        public string LowShelfGainValue { get; set; }
        public string HighShelfGainValue { get; set; }
        public string EQ1BandwidthValue { get; set; }
        public string EQ2BandwidthValue { get; set; }
        public string EQ3BandwidthValue { get; set; }
        public string EQ4BandwidthValue { get; set; }
        public string EQ5BandwidthValue { get; set; }
        public string EQ6BandwidthValue { get; set; }
        public string EQ7BandwidthValue { get; set; }
        public string EQ8BandwidthValue { get; set; }
        public string EQ1FrequencyValue { get; set; }
        public string EQ2FrequencyValue { get; set; }
        public string EQ3FrequencyValue { get; set; }
        public string EQ4FrequencyValue { get; set; }
        public string EQ5FrequencyValue { get; set; }
        public string EQ6FrequencyValue { get; set; }
        public string EQ7FrequencyValue { get; set; }
        public string EQ8FrequencyValue { get; set; }
        public string LowPassFrequencyValue { get; set; }
        public string HighPassBypassFrequencyValue { get; set; }
        public string HighPassFrequencyValue { get; set; }
    }
}
