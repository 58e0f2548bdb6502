/*
 * Presents one registry variable as a gain control with a level and a polarity flag. Reads take
 * the variable's current raw value through dspValues into gainConverter.Convert, which yields an
 * object array holding the level at index 0 and the polarity at index 1. Writes pair the new field
 * with the other field's current value and use ConvertBack to turn the pair into one raw value.
 * Its string form is sent through the ManagementInterface found first under the variable's related
 * Device object. The constructor runs SetObservableProperties, which creates the converter only
 * for the one variable type it names.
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
        public class Gain : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public ManagementInterface management_interface;
            public IValueConverter gainConverter;
            private RegistryObject GainObject;

            private void NotifyPropertyChanged(String info)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
                }
            }

            /// <summary>
            /// Cleared for the length of each write, so change handlers that test it can tell this
            /// object's own writes apart from outside changes.
            /// </summary>
            private bool notify = true;

            public Gain(RegistryObject gainObject)
            {
                GainObject = gainObject;
                SetObservableProperties();
            }

            public bool PolarityInverted
            {
                get
                {
                    try
                    {
                        // Any exception from the conversion or the casts is swallowed and the
                        // getter falls back to false.
                        if (GainObject != null) if (gainConverter != null)
                                return (bool)((object[])gainConverter.Convert(dspValues, null, null, null))[1];
                    }
                    catch { }
                    return false;
                }
                set
                {
                    // Level and polarity share one variable, so the current level is resent with
                    // the assigned polarity.
                    notify = false;
                    ((ManagementInterface)GainObject.GetRelatedObject("ObveVan.DALROTO.Objects.Device").RelatedObjects.GetSubRegistryOf(typeof(ManagementInterface)).Values.ElementAt(0)[0].Data).SetVariable(GainObject, ((object[])gainConverter.ConvertBack(new object[] { Value, value }, null, null, null))[0].ToString());
                    notify = true;
                }
            }

            public double Value
            {
                get
                {
                    try
                    {
                        if (GainObject != null) if (gainConverter != null)
                                return (double)((object[])gainConverter.Convert(dspValues, null, null, null))[0];
                    }
                    catch { }
                    return 0;
                }
                set
                {
                    try
                    {
                        notify = false;
                        ((ManagementInterface)GainObject.GetRelatedObject("ObveVan.DALROTO.Objects.Device").RelatedObjects.GetSubRegistryOf(typeof(ManagementInterface)).Values.ElementAt(0)[0].Data).SetVariable(GainObject, ((object[])gainConverter.ConvertBack(new object[] { value, PolarityInverted }, null, null, null))[0].ToString());
                        notify = true;
                    }
                    catch { }
                }
            }

            public void SetObservableProperties()
            {
                var gainProperty = GainObject.ObservableProperties["value"];

                if (gainProperty != null)
                    gainProperty.PropertyChanged += OnGainPropertyChanged;

                var gainType = GainObject.Type.FullName;

                // Any type other than the one named leaves gainConverter null, so Value reads 0
                // and PolarityInverted reads false.
                switch (gainType)
                {
                    case "CalriLix.PAPoller2.Variable": gainConverter = new GainConverter(); break;
                }
            }

            /// <summary>
            /// Built fresh on each read as a one-element array, the input shape that
            /// gainConverter.Convert receives.
            /// </summary>
            private object[] dspValues
            {
                get { return new object[] { GainObject.ObservableProperties["value"].Value }; }
            }

            void OnInvertedPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "IsValueChanged")
                {
                    if (notify)
                    {
                    }
                }
            }

            /// <summary>
            /// Subscribed in SetObservableProperties to the variable's "value" property; it reacts
            /// only to notifications named IsValueChanged.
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
