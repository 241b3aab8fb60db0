namespace ReadyShipper.Enumerators
{
    /// <summary>
    /// Three change kinds: add, update, delete; Add is default.
    /// </summary>
    public enum UpdaterAction
    {
        Add,
        Update,
        Delete
    }
}
