// Stand-in for the shipping engine (com.nortetor.*): the engine's logging set-up and the support-files export.
using System.IO;
using System.IO.Compression;

namespace com.nortetor.cordage.logging
{
    public static class RSLogger
    {
        private static bool _advancedLogging;

        /// <summary>Takes the logging properties file and the folder the logs go to; the stand-in engine writes no logs of its own.</summary>
        public static void initLogging(java.nio.file.Path properties, string logsDirectory)
        {
        }

        public static bool isAdvancedLoggingEnabled() => _advancedLogging;

        public static void enableAdvancedLogging() => _advancedLogging = true;

        public static void disableAdvancedLogging() => _advancedLogging = false;

        /// <summary>Zips the files of the logs folder into zipFile, replacing it.</summary>
        public static void exportAllSupportFiles(string logsDirectory, string zipFile)
        {
            if (File.Exists(zipFile))
            {
                File.Delete(zipFile);
            }
            ZipFile.CreateFromDirectory(logsDirectory, zipFile);
        }
    }
}
