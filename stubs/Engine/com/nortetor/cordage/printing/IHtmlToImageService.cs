// Stand-in for the shipping engine (com.nortetor.*): service the engine asks to turn HTML into a PNG image (the program implements it).
namespace com.nortetor.cordage.printing
{
    public interface IHtmlToImageService
    {
        byte[] convertToPng(string html, int width, int height);
    }
}
