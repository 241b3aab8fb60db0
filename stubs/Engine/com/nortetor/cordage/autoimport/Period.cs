// Stand-in for the shipping engine (com.nortetor.*): how often auto-import runs.
namespace com.nortetor.cordage.autoimport
{
    public sealed class Period
    {
        public static readonly Period OFF = new Period("Off", 0);
        public static readonly Period EVERY_MINUTE = new Period("Every minute", 60 * 1000);
        public static readonly Period EVERY_5_MINUTES = new Period("Every 5 minutes", 5 * 60 * 1000);
        public static readonly Period EVERY_15_MINUTES = new Period("Every 15 minutes", 15 * 60 * 1000);
        public static readonly Period EVERY_30_MINUTES = new Period("Every 30 minutes", 30 * 60 * 1000);
        public static readonly Period EVERY_HOUR = new Period("Every hour", 60 * 60 * 1000);

        public static readonly Period[] allPeriods = { OFF, EVERY_MINUTE, EVERY_5_MINUTES, EVERY_15_MINUTES, EVERY_30_MINUTES, EVERY_HOUR };

        private readonly string displayName;
        private readonly long milliseconds;

        private Period(string displayName, long milliseconds)
        {
            this.displayName = displayName;
            this.milliseconds = milliseconds;
        }

        public long getMilliseconds() => milliseconds;

        public string toString() => displayName;

        public override string ToString() => displayName;
    }
}
