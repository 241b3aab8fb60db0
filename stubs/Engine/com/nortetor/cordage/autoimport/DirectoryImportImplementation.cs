// Stand-in for the shipping engine (com.nortetor.*): imports every file of a folder and moves each imported file to the destination folder.
using System.IO;

namespace com.nortetor.cordage.autoimport
{
    public class DirectoryImportImplementation
    {
        public void doImport(IImportTask task)
        {
            var source = task.getSourceFolder();
            if (string.IsNullOrEmpty(source) || !Directory.Exists(source))
            {
                return;
            }

            var files = Directory.GetFiles(source);
            System.Array.Sort(files, System.StringComparer.Ordinal);
            foreach (var file in files)
            {
                if (task.isCancelling())
                {
                    return;
                }
                if (task.process(new java.io.File(file)))
                {
                    moveToDestination(file, task.getDestinationFolder());
                }
            }
        }

        // A processed file leaves the source folder so it is not imported again; a name taken in the destination gets a number.
        private static void moveToDestination(string file, string destination)
        {
            if (string.IsNullOrEmpty(destination) || !File.Exists(file))
            {
                return;
            }
            Directory.CreateDirectory(destination);
            var name = Path.GetFileNameWithoutExtension(file);
            var extension = Path.GetExtension(file);
            var target = Path.Combine(destination, name + extension);
            for (var i = 1; File.Exists(target); i++)
            {
                target = Path.Combine(destination, name + " (" + i + ")" + extension);
            }
            File.Move(file, target);
        }
    }
}
