// Stand-in for the shipping engine (com.nortetor.*): holds the IHtmlToImageService the program hands it (singleton).
namespace com.nortetor.cordage.printing
{
    public class HtmlToImageServiceProvider
    {
        private static readonly HtmlToImageServiceProvider Instance = new HtmlToImageServiceProvider();

        private IHtmlToImageService _service;

        public static HtmlToImageServiceProvider getInstance() => Instance;

        public IHtmlToImageService getService() => _service;
        public void setService(IHtmlToImageService service) => _service = service;
    }
}
