// Stand-in for Apache PDFBox (org.apache.pdfbox.rendering): a PDF page renderer; the stand-in cannot render, so it throws java.io.IOException.
using org.apache.pdfbox.pdmodel;

namespace org.apache.pdfbox.rendering
{
    public class PDFRenderer
    {
        public PDFRenderer(PDDocument document)
        {
        }

        public java.awt.image.BufferedImage renderImage(int pageIndex)
        {
            throw new java.io.IOException("Page " + pageIndex + " cannot be rendered: the stand-in has no PDF renderer");
        }
    }
}
