namespace MagicLibrary
{
    /// <summary>
    /// The filter of one beam lobe for every source of a column: delay in milliseconds, and level
    /// (dB) and phase (degrees) in the 31 third-octave bands.
    /// </summary>
    public class FilterDataContainer
    {
        public FilterDataContainer(float[] delay, float[,] phase, float[,] level)
        {
            Delay = delay;
            Phase = phase;
            Level = level;
        }

        public float[] Delay { get; private set; }

        public float[,] Phase { get; private set; }

        public float[,] Level { get; private set; }
    }
}
