namespace ReadyShipper.Constants
{
    /// <summary>
    /// Warning texts; "{0}" is the name of what the warning is about.
    /// </summary>
    public static class MessageWarnings
    {
        public const string PackagingDeleteWarning = "Are you sure you want to delete the packaging \"{0}\"? This cannot be undone.";
    }
}
