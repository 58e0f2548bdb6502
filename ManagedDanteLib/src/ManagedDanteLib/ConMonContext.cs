namespace ManagedDanteLib
{
    /// <summary>
    /// The native state DanteManager keeps for its conmon client.
    /// </summary>
    internal unsafe struct ConMonContext
    {
        public conmon_client* client;
    }
}
