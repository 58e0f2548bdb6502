using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.Views.Devices
{
    /// <summary>
    /// What the device screens share: the configuration whose settings were copied last, which
    /// paste applies to another device. Until a copy it is an empty catalog configuration, kept
    /// out of the system registry.
    /// </summary>
    public static class DeviceControl
    {
        public static Device.Configuration CopiedDeviceConfiguration = new Device.Configuration("Virtual Device", "Catalog Device", new Registry());
    }
}
