namespace ReadyShipper.Constants
{
    /// <summary>
    /// Severity of a message console line, passed around as a plain int.
    /// </summary>
    public static class SeverityLevel
    {
        public const int Info = 0;
        public const int Warn = 1;
        public const int Error = 2;
    }
}
