// Stand-in for the Java runtime for .NET (java.awt.image): a raster image, shown to .NET as a System.Drawing.Bitmap.
namespace java.awt.image
{
    public class BufferedImage
    {
        private readonly System.Drawing.Bitmap _bitmap;

        private BufferedImage(System.Drawing.Bitmap bitmap)
        {
            _bitmap = bitmap;
        }

        public System.Drawing.Bitmap getBitmap()
        {
            return _bitmap;
        }
    }
}
