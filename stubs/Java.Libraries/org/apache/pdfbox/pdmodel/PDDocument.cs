// Stand-in for Apache PDFBox (org.apache.pdfbox.pdmodel): a loaded PDF document (its file is only checked, not parsed).
namespace org.apache.pdfbox.pdmodel
{
    public class PDDocument
    {
        private PDDocument()
        {
        }

        /// <summary>Throws java.io.IOException when the file is missing or is not a PDF.</summary>
        public static PDDocument load(java.io.File file)
        {
            var path = file.getPath();
            if (!System.IO.File.Exists(path))
            {
                throw new java.io.FileNotFoundException(path + " (The system cannot find the file specified)");
            }
            var header = new byte[5];
            int read;
            using (var stream = System.IO.File.OpenRead(path))
            {
                read = stream.Read(header, 0, header.Length);
            }
            if (read < header.Length || System.Text.Encoding.ASCII.GetString(header) != "%PDF-")
            {
                throw new java.io.IOException("Error: Header doesn't contain versioninfo");
            }
            return new PDDocument();
        }

        public void close()
        {
        }
    }
}
