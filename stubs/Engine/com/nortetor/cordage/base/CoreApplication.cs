// Stand-in for the shipping engine (com.nortetor.*): the running program as the engine sees it: its folders, ship agent and OS.
using System.Runtime.InteropServices;

namespace com.nortetor.cordage.@base
{
    public class CoreApplication
    {
        private string path;
        private string customFormsFolder;
        private string userDataFolderPath;
        private string shipAgent;

        /// <summary>The operating system: "windows", "mac" or "linux".</summary>
        public static string getOs()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return "windows";
            return RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? "mac" : "linux";
        }

        public string getPath() => path;
        public void setPath(string value) => path = value;
        public string getCustomFormsFolder() => customFormsFolder;
        public void setCustomFormsFolder(string value) => customFormsFolder = value;
        public string getUserDataFolderPath() => userDataFolderPath;
        public void setUserDataFolderPath(string value) => userDataFolderPath = value;
        public string getShipAgent() => shipAgent;
        public void setShipAgent(string value) => shipAgent = value;
    }
}
