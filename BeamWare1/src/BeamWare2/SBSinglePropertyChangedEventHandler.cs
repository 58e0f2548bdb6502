namespace BeamWare2
{
    /// <summary>
    /// Tells that something of the sender changed, without naming what.
    /// </summary>
    public delegate void SBSinglePropertyChangedEventHandler(object sender);
}
