namespace ReadyShipper.Model.Buffers
{
    /// <summary>
    /// Single method asking an implementer to manage its memory usage.
    /// </summary>
    public interface IGarbageMemoryHandler
    {
        void ManageMemoryUsage();
    }
}
