/*
 * Shelf filter built from frequency and gain objects; sets high false once the base constructor
 * has run.
 */
namespace ObveVan.DALROTO.Objects.DSPObjects
{
    public class LowShelfFilter : ShelfFilter
    {
        public LowShelfFilter(RegistryObject frequencyObject, RegistryObject gainObject)
            : base(frequencyObject, gainObject)
        {
            this.high = false;
        }
    }
}
