namespace BeamWare2.Communication
{
    /// <summary>
    /// The condition a column reports about itself.
    /// </summary>
    public enum ICConditionState
    {
        OK = 0,
        Warning = 1,
        Error = 2,
    }
}
