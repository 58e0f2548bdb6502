/*
 * Exposes a shelf filter's frequency and gain, held in two registry objects, as plain properties.
 * Reads pass both raw registry values and the sample rate through a value converter, then take
 * element 0 for frequency or element 1 for gain. Writes run the converter backwards with the new
 * value and the other current one, then send the result to the management interface found through
 * the related device. The constructor subscribes to the registry values' change notifications and
 * picks the converter, which is only created when both objects share the one type name the switch
 * knows.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Data;
using ObveVan.DALROTO.Objects.DSPConverters.CobraNet;

namespace ObveVan.DALROTO.Objects.DSPObjects
{
    public abstract class ShelfFilter : INotifyPropertyChanged
    {
        /// <summary>
        /// Handed to the ShelfConverter when SetObservableProperties creates it, so its value at
        /// that moment is what the converter keeps.
        /// </summary>
        protected bool high;

        public IValueConverter shelfConverter;

        /// <summary>
        /// Passed as the converter parameter on every read and write.
        /// </summary>
        private int SampleRate = 48000;

        public ManagementInterface management_interface;

        private RegistryObject FrequencyObject;
        private RegistryObject GainObject;

        /// <summary>
        /// Cleared while a setter writes to the device and set again afterwards, so the change
        /// handlers can tell this object's own writes from outside changes; if the write throws,
        /// the catch skips the reset and it stays false.
        /// </summary>
        private bool notify = true;

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public ShelfFilter(RegistryObject frequencyObject, RegistryObject gainObject)
        {
            this.FrequencyObject = frequencyObject;
            this.GainObject = gainObject;
            SetObservableProperties();
        }

        public bool Bypass
        {
            get
            {
                // A gain of exactly 0, including the 0 returned when gain can't be read, counts as
                // bypassed.
                return Gain == 0;
            }
            set
            {
            }
        }

        public int Frequency
        {
            get
            {
                try
                {
                    // With no frequency object, no converter or any exception, the getter falls
                    // through to 1000.
                    if (this.FrequencyObject != null && this.shelfConverter != null)
                    {
                        return (int)((object[])shelfConverter.Convert(dspValues, null, SampleRate, null))[0];
                    }
                }
                catch { }
                return 1000;
            }
            set
            {
                try
                {
                    notify = false;

                    // Walks from the frequency object to its first related Device, then takes the
                    // first entry of that device's ManagementInterface sub-registry.
                    ManagementInterface device = FrequencyObject.GetRelatedObject("ObveVan.DALROTO.Objects.Device", 0).RelatedObjects.GetSubRegistryOf(typeof(ManagementInterface)).Values.ElementAt(0)[0].Data as ManagementInterface;
                    // ConvertBack needs both values, so the current Gain is paired with the new
                    // frequency; only element 0 is written, as a string.
                    device.SetVariable(FrequencyObject, ((object[])shelfConverter.ConvertBack(new double[] { value, Gain }, null, this.SampleRate, null))[0].ToString());

                    notify = true;
                }
                catch { }
            }
        }

        public double Gain
        {
            get
            {
                try
                {
                    if (this.GainObject != null && this.shelfConverter != null)
                    {
                        return (double)((object[])shelfConverter.Convert(dspValues, null, SampleRate, null))[1];
                    }
                }
                catch { }
                return 0;
            }
            set
            {
                try
                {
                    notify = false;
                    ManagementInterface device = this.GainObject.GetRelatedObject("ObveVan.DALROTO.Objects.Device", 0).RelatedObjects.GetSubRegistryOf(typeof(ManagementInterface)).Values.ElementAt(0)[0].Data as ManagementInterface;
                    // Frequency is read through its getter, so if that read fails the pair sent is
                    // 1000 and the new gain; only element 1 is written.
                    device.SetVariable(GainObject, ((object[])shelfConverter.ConvertBack(new double[] { Frequency, value }, null, this.SampleRate, null))[1].ToString());

                    notify = true;
                }
                catch { }
            }
        }

        public void SetObservableProperties()
        {
            RegistryObject.ObservableProperty freqObsProp = FrequencyObject.ObservableProperties["value"];
            RegistryObject.ObservableProperty gainObsProp = GainObject.ObservableProperties["value"];

            // A handler is attached only for a value that was found.
            if (freqObsProp != null)
            {
                freqObsProp.PropertyChanged += OnFrequencyPropertyChanged;
            }
            if (gainObsProp != null)
            {
                gainObsProp.PropertyChanged += OnGainPropertyChanged;
            }

            // For mismatched or unknown types shelfConverter stays null, and the getters return
            // their defaults of 1000 and 0.
            if (FrequencyObject.Type.FullName == GainObject.Type.FullName)
            {
                switch (FrequencyObject.Type.FullName)
                {
                    case "CalriLix.PAPoller2.Variable":
                        {
                            shelfConverter = new ShelfConverter(high);
                            break;
                        }
                }
            }
        }

        private object[] dspValues
        {
            get
            {
                // Reads both raw values fresh on each call, frequency first and gain second,
                // matching the indices the getters take from the converter result.
                return new object[] { FrequencyObject.ObservableProperties["value"].Value, GainObject.ObservableProperties["value"].Value };
            }
        }

        private void OnBypassPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsValueChanged notifications pass, and only while notify is set, so changes
            // caused by this object's own setters are ignored.
            if (e.PropertyName == "IsValueChanged")
            {
                if (notify)
                {
                }
            }
        }

        private void OnFrequencyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Same filter as the bypass handler, applied to the frequency value.
            if (e.PropertyName == "IsValueChanged")
            {
                if (notify)
                {

                }
            }
        }

        private void OnGainPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Same filter, applied to the gain value.
            if (e.PropertyName == "IsValueChanged")
            {
                if (notify)
                {

                }
            }
        }

    }
}
