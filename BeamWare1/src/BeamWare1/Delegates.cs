namespace BeamWare1
{
    public delegate void SBPropertyChangedEventHandler(string property, object sender);

    public delegate void UnitChangedEventHandler();

    public delegate void SelectedFrequenzChangedEventHandler();

    public delegate void AudioPropertiesChangedEventHandler(object sender);

    public delegate void PressureCalculatorDelegate();

    public delegate void PressureCalculatorProgressDelegate(int level, int proz);

    public delegate void LobeParameterChangedEventHandler();

    public delegate void CopySetupEventHandler(object sender, CopySetupEventArgs e);

    /// <summary>
    /// What a PressureCalculator works out: the level of one area, of all areas at ear height, or
    /// the mapping bitmap.
    /// </summary>
    public enum PressureCalculatorMode
    {
        AudienceAreaPegel,
        AllAudienceAreaPegel,
        PressureBitmap
    }

    /// <summary>
    /// Asks the host to copy the setup of another array of the same frame type into this one.
    /// </summary>
    public class CopySetupEventArgs : System.EventArgs
    {
        public CopySetupEventArgs(string frameKey, uint arrayID)
        {
            FrameKey = frameKey;
            ArrayID = arrayID;
        }

        public string FrameKey { get; private set; }

        public uint ArrayID { get; private set; }
    }
}
