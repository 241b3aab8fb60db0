// Stand-in for the shipping engine (com.nortetor.*): the settings file that Preferences are read from and saved to.
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;

namespace com.nortetor.cordage.config
{
    public class FileSettings
    {
        private readonly string path;

        public FileSettings(string path)
        {
            this.path = path;
        }

        /// <summary>The stored values; none when the file does not exist or is empty.</summary>
        internal JObject read()
        {
            if (!File.Exists(path))
            {
                return new JObject();
            }
            var text = File.ReadAllText(path, Encoding.UTF8);
            return string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
        }

        internal void write(byte[] serialized)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(path, serialized);
        }
    }
}
