/*
 * Reads the process command line once, in the static constructor, and exposes three switches that
 * are true only when the exact, case-sensitive flag appears among the arguments, which also
 * include the executable path.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Windows;


namespace ReadyShipper.App
{
    class Options
    {
        static List<string> _options;

        static Options()
        {
            _options = new List<string>(Environment.GetCommandLineArgs());
        }

        public static bool IsLogWindowEnabled
        {
            get { return _options.Contains("--logwindow"); }
        }

        public static bool IsLogConsoleEnabled
        {
            get { return _options.Contains("--logconsole"); }
        }

        public static bool IsTestEnvironment
        {
            get
            {
                return _options.Contains("--test-env");
            }
        }
    }
}
