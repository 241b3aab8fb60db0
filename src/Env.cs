/*
 * Gives the application's folder and file locations: the install directory, a per-run temporary
 * folder, logs and WebView2 data under local app data, and settings under Documents. The static
 * constructor creates these folders before any member is first used. If that fails with an
 * IOException, it reports the error through ErrorTracking instead of letting type initialization
 * fail.
 */
using System;
using System.IO;
using com.nortetor.cordage.readycloud;
using ReadyShipper.Diagnostic.ErrorHandling;

namespace ReadyShipper {
    public static class Env {
        private static string _assemblyShortName;

        #region App directory

        public static string AppDirectory => AppDomain.CurrentDomain.BaseDirectory;

        public static string GetAppSubDirectory( string folderName ) {
            return Path.Combine( AppDirectory, folderName );
        }

        #endregion

        #region Temporal directory

        public const string SettingsFileName = "settings7.json";

        private static string _temporalDirectory;

        /// <summary>
        /// Built lazily as "rsx-" plus a random name under the system temp path, so every call in
        /// one run gets the same folder and each run gets a new one.
        /// </summary>
        public static string TemporalDirectory => _temporalDirectory ?? ( _temporalDirectory = Path.Combine( Path.GetTempPath(), string.Format( "rsx-{0}", Path.GetRandomFileName() ) ) );

        public static string GetTemporalSubDirectory( string folderName ) {
            return Path.Combine( TemporalDirectory, folderName );
        }

        /// <summary>
        /// Gives a new random name on each call inside the temporary folder; the file itself is not
        /// created.
        /// </summary>
        public static string GetTemporaryFilePath() {
            return Path.Combine( TemporalDirectory, Path.GetRandomFileName() );
        }

        #endregion

        #region ReadyCloud

        /// <summary>
        /// "schema://host[:port]" of the cloud client's endpoint, so the stage endpoint set in
        /// LoadPreferences moves it too.
        /// </summary>
        public static string ReadyCloudBaseUrl => ReadyCloudApiClient.getEndPoint();

        #endregion

        #region RS specific Environment Variables

        //%LocalAppData%\ReadyShipper
        private static string ReadyShipperLocalAppData => Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ), "ReadyShipper" );

        public static string AssemblyShortName {
            get {
                // Assembly.ToString() gives the full display name, "Name, Version=...,
                // Culture=..., PublicKeyToken=...", so the text before the first comma is the
                // simple assembly name; it is computed once and cached.
                if ( _assemblyShortName == null ) _assemblyShortName = typeof( UtilsHelper ).Assembly.ToString().Split( ',' )[0];
                return _assemblyShortName;
            }
        }

        public static string LogsDirectory => Path.Combine( ReadyShipperLocalAppData, "logs" );

        public static string WebView2Directory => Path.Combine( ReadyShipperLocalAppData, "WebView2" );


        //%LocalAppData%\ReadyShipper\logs\rs8.log
        public static string NativeLogFilePath => Path.Combine( LogsDirectory, "rs8.log" );
        public static string CordageLogPropertiesPath => Path.Combine( LogsDirectory, "log.properties" );

        //%UserProfile%\Documents\ReadyShipper
        public static string ReadyShipperDataDirectory => Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.Personal ), "ReadyShipper" );

        //%UserProfile%\Documents\ReadyShipper\ settingsXXX.json 
        public static string GetSettings7Path( string fileName ) {
            // Joins any file name to the Documents data folder; the overload below uses the
            // default settings7.json.
            return Path.Combine( ReadyShipperDataDirectory, fileName );
        }

        public static string GetSettings7Path() {
            return Path.Combine( ReadyShipperDataDirectory, SettingsFileName );
        }

        /// <summary>
        /// Runs once before the first member access. The temporary directory is created last
        /// because TemporalDirectory is the property that fixes its random name.
        /// </summary>
        static Env() {
            try {
                Directory.CreateDirectory( ReadyShipperLocalAppData );
                Directory.CreateDirectory( LogsDirectory );
                Directory.CreateDirectory( ReadyShipperDataDirectory );
                Directory.CreateDirectory( TemporalDirectory );
            } catch ( IOException ioe ) {
                ErrorTracking.CaptureFatalExceptionWithUserFeedback( ioe, "Error creating ReadyShipper application folder", false );
            }
        }

        #endregion
    }
}
