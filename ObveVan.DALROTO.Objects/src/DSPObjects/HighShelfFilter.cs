/*
 * Shelf filter built from frequency and gain objects; sets high true once the base constructor has
 * run.
 */
namespace ObveVan.DALROTO.Objects.DSPObjects
{
    public class HighShelfFilter : ShelfFilter
    {
        public HighShelfFilter(RegistryObject frequencyObject, RegistryObject gainObject)
            : base(frequencyObject, gainObject)
        {
            this.high = true;
        }
    }
}
