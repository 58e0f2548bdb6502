/*
 * Meter that reads RMS and peak values from the "value" observable properties of two registry
 * objects. It turns them into integers through converters picked by each source object's type.
 * SetObservableProperties must run, either directly or through the two-argument constructor,
 * before RMS or Peak return anything but the floor value.
 */
using ObveVan.DALROTO.Objects.DSPConverters.CobraNet;
using System;
using System.Text;

using System.Windows.Data;


namespace ObveVan.DALROTO.Objects.DSPObjects
{
    public class LevelMeter : DALROTOObject
    {

        public IValueConverter meterLevelConverter;
        public IValueConverter meterPeakConverter;
        private RegistryObject.ObservableProperty RMSProperty;
        private RegistryObject.ObservableProperty PeakProperty;

        public LevelMeter()
            : base()
        {
            // Uses an empty key string and registers with the shared SystemRegistry. The
            // two-argument constructor chains here first, so this exists before any properties are
            // bound.
            RegistryObject = new RegistryObject(this, "", SystemRegistry.Instance);
        }

        public LevelMeter(RegistryObject rmsObject, RegistryObject peakObject)
            : this()
        {
            SetObservableProperties(rmsObject, peakObject);
        }

        public int RMS
        {
            get
            {
                try
                {
                    if (RMSProperty != null && meterLevelConverter != null)
                        return (int)meterLevelConverter.Convert(RMSProperty.Value, null, null, null);
                }
                catch
                {
                   
                }

                // Fallback for a missing property, a missing converter, or any exception thrown by
                // Convert or by the int cast.
                return (int)Values.Floor;

            }
        }

        public int Peak
        {
            get
            {
                try
                {
                    if (PeakProperty != null && meterPeakConverter != null)
                        return (int)meterPeakConverter.Convert(PeakProperty.Value, null, null, null);
                }
                catch
                {
                    
                }

                return (int)Values.Floor;

            }
        }

        public void SetObservableProperties(RegistryObject rmsObject, RegistryObject peakObject)
        {
            RMSProperty = rmsObject.ObservableProperties["value"];
            if (RMSProperty != null)
            {
                string type = rmsObject.Type.FullName;
                // Only this one type name gets a converter. For any other type the converter keeps
                // whatever it held before, which is null on a fresh meter, so RMS stays at the
                // floor.
                switch (type)
                {
                    case "CalriLix.PAPoller2.Variable":
                        {
                            meterLevelConverter = new MeterLevelConverter();
                        }
                        break;


                }
            }

            PeakProperty = peakObject.ObservableProperties["value"];
            if (PeakProperty != null)
            {
                string type = peakObject.Type.FullName;
                switch (type)
                {
                    case "CalriLix.PAPoller2.Variable":
                        {
                            meterPeakConverter = new MeterPeakConverter();
                        }
                        break;


                }
            }

        }

    }
}
