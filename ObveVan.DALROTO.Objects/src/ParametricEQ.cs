/*
 * Presents three registry variables, for frequency, gain and bandwidth, as one parametric EQ band.
 * Reads pass all three raw values to eqConverter.Convert, with SampleRate as the converter
 * parameter. Convert returns a double array in the same frequency, gain, bandwidth order, and each
 * getter takes its own index. Each setter rebuilds the full triple from the new value and the
 * other two current values, and uses ConvertBack on the triple. It sends only its own element, as
 * a string, to its own variable through the ManagementInterface found first under that variable's
 * related Device. A converter exists only when all three variables share the one type named in
 * SetObservableProperties.
 */
namespace ObveVan.DALROTO.Objects
{
    using ObveVan.DALROTO.Objects.DSPConverters.CobraNet;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;


    namespace DSPObjects
    {
        public class ParametricEQ : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public IValueConverter eqConverter;
            public ManagementInterface management_interface;
            private RegistryObject FrequencyObject;
            private RegistryObject BandwidthObject;
            private RegistryObject GainObject;
            /// <summary>
            /// Passed as the parameter argument of every Convert and ConvertBack call; nothing
            /// shown changes it from 48000.
            /// </summary>
            private int SampleRate = 48000;

            private void NotifyPropertyChanged(String info)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
                }
            }

            private bool notify = true;

            public ParametricEQ(RegistryObject bandwidthObject, RegistryObject frequencyObject, RegistryObject gainObject)
            {
                BandwidthObject = bandwidthObject;
                FrequencyObject = frequencyObject;
                GainObject = gainObject;

                SetObservableProperties();
            }

            public double Bandwidth
            {
                get
                {
                    try
                    {
                        // Only BandwidthObject is checked, but dspValues reads all three
                        // variables, so a null frequency or gain object throws here and the getter
                        // falls back to its default.
                        if (BandwidthObject != null)
                            if (eqConverter != null)
                                return ((double[])eqConverter.Convert(dspValues, null, SampleRate, null))[2];
                    }
                    catch { }
                    // Each getter has its own fallback for a missing converter or any failure:
                    // bandwidth 1, frequency 1000, gain 0.
                    return 1;
                }
                set
                {
                    try
                    {
                        notify = false;
                        ((ManagementInterface)BandwidthObject.GetRelatedObject("ObveVan.DALROTO.Objects.Device").RelatedObjects.GetSubRegistryOf(typeof(ManagementInterface)).Values.ElementAt(0)[0].Data).SetVariable(BandwidthObject, ((object[])eqConverter.ConvertBack(new double[] { Frequency, this.Gain, value }, null, SampleRate, null))[2].ToString());
                        notify = true;
                    }
                    catch { }
                }
            }

            public bool Bypass
            {
                // True exactly when the converted gain is 0, which includes the case where the
                // Gain getter fell back to 0 after a failure.
                get { return this.Gain == 0; }
                set { }
            }

            public int Frequency
            {
                get
                {
                    try
                    {
                        if (FrequencyObject != null)
                            if (eqConverter != null)
                                return (int)((double[])eqConverter.Convert(dspValues, null, SampleRate, null))[0];
                    }
                    catch { }
                    return 1000;
                }
                set
                {
                    try
                    {
                        notify = false;
                        ((ManagementInterface)FrequencyObject.GetRelatedObject("ObveVan.DALROTO.Objects.Device").RelatedObjects.GetSubRegistryOf(typeof(ManagementInterface)).Values.ElementAt(0)[0].Data).SetVariable(FrequencyObject, ((object[])eqConverter.ConvertBack(new double[] { value, this.Gain, Bandwidth }, null, SampleRate, null))[0].ToString());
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
                        if (GainObject != null)
                            if (eqConverter != null)
                                return ((double[])eqConverter.Convert(dspValues, null, SampleRate, null))[1];
                    }
                    catch { }
                    return 0;
                }
                set
                {
                    try
                    {
                        notify = false;
                        ((ManagementInterface)GainObject.GetRelatedObject("ObveVan.DALROTO.Objects.Device").RelatedObjects.GetSubRegistryOf(typeof(ManagementInterface)).Values.ElementAt(0)[0].Data).SetVariable(GainObject, ((object[])eqConverter.ConvertBack(new double[] { Frequency, value, Bandwidth }, null, SampleRate, null))[1].ToString());
                        notify = true;
                    }
                    catch { }
                }
            }

            public void SetObservableProperties()
            {
                // All three objects are dereferenced here without checks, so construction needs
                // three non-null registry objects.
                var bandwidthProperty = BandwidthObject.ObservableProperties["value"];
                var frequencyProperty = FrequencyObject.ObservableProperties["value"];
                var gainProperty = GainObject.ObservableProperties["value"];


                if (bandwidthProperty != null)
                    bandwidthProperty.PropertyChanged += OnBandwidthPropertyChanged;

                if (frequencyProperty != null)
                    frequencyProperty.PropertyChanged += OnFrequencyPropertyChanged;

                if (gainProperty != null)
                    gainProperty.PropertyChanged += OnGainPropertyChanged;


                // If the three variables differ in type, eqConverter stays null and every getter
                // returns its fallback.
                if (BandwidthObject.Type.FullName == FrequencyObject.Type.FullName && BandwidthObject.Type.FullName == GainObject.Type.FullName)
                {
                    switch (BandwidthObject.Type.FullName)
                    {
                        case "CalriLix.PAPoller2.Variable": eqConverter = new EQConverter(); break;
                    }
                }
            }

            private object[] dspValues
            {
                // The order must match the index order the getters read (0 frequency, 1 gain, 2
                // bandwidth) and the order of the arrays the setters build.
                get { return new object[] { FrequencyObject.ObservableProperties["value"].Value, GainObject.ObservableProperties["value"].Value, BandwidthObject.ObservableProperties["value"].Value }; }
            }

            /// <summary>
            /// Subscribed in SetObservableProperties to the bandwidth variable's "value" property;
            /// it reacts only to IsValueChanged notifications that arrive while notify is set.
            /// </summary>
            void OnBandwidthPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "IsValueChanged")
                {
                    if (notify)
                    {
                    }
                }
            }


            void OnBypassPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "IsValueChanged")
                {
                    if (notify)
                    {
                    }
                }
            }

            void OnFrequencyPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "IsValueChanged")
                {
                    if (notify)
                    {
                    }
                }
            }

            /// <summary>
            /// Subscribed to the gain variable's "value" property; it reacts only to notifications
            /// named IsValueChanged.
            /// </summary>
            void OnGainPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "IsValueChanged")
                {
                }
            }
        }
    }
}
