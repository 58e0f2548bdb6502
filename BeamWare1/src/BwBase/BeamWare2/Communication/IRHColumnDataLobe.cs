namespace BwBase.BeamWare2.Communication
{
    /// <summary>
    /// What the filter calculation reads of one beam lobe: its center source, its angle in
    /// degrees relative to the column axis normal, and its level in dB.
    /// </summary>
    public interface IRHColumnDataLobe
    {
        int BeamCenter { get; }

        float Degrees { get; }

        float RelativeLevel { get; }
    }
}
