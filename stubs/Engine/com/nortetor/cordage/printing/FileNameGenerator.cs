// Stand-in for the shipping engine (com.nortetor.*): picks a file name in a folder that no file has yet.
namespace com.nortetor.cordage.printing
{
    public static class FileNameGenerator
    {
        /// <summary>folder/name + extension, or name (1), name (2), ... when that file exists.</summary>
        public static java.io.File getUniqueFile(java.io.File folder, string name, string extension)
        {
            var path = System.IO.Path.Combine(folder.getPath(), name + extension);
            for (var i = 1; System.IO.File.Exists(path); i++)
            {
                path = System.IO.Path.Combine(folder.getPath(), $"{name} ({i}){extension}");
            }

            return new java.io.File(path);
        }
    }
}
