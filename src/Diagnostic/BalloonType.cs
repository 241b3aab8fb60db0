namespace ReadyShipper.Diagnostic
{
    /// <summary>
    /// Balloon kinds with fixed values 0 to 2: help, information, warning.
    /// </summary>
    public enum BalloonType
    {
        Help = 0,
        Information = 1,
        Warning = 2
    }
}
