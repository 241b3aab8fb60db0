namespace ReadyShipper.Enumerators
{
    /// <summary>
    /// Holds the notification name string for a new user logging in.
    /// </summary>
    public static class Notifications
    {
        public const string NewUserLoggedInEvent = "NewUserLoggedInEvent";
    }
}
