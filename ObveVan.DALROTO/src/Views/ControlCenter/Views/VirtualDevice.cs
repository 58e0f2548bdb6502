namespace ObveVan.DALROTO.Views.ControlCenter.Views
{
    /// <summary>
    /// Where the relations of a virtual device sit: its device group is its first related
    /// configuration, and its zones are taken one by one from the front of its zone list.
    /// </summary>
    public static class VirtualDevice
    {
        public enum Levels
        {
            Group = 0,
            Zone = 0,
        }
    }
}
