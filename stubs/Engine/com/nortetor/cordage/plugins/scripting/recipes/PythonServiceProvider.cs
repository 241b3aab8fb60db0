// Stand-in for the shipping engine (com.nortetor.*): holds the PythonService the program hands it (singleton).
namespace com.nortetor.cordage.plugins.scripting.recipes
{
    public class PythonServiceProvider
    {
        private static readonly PythonServiceProvider Instance = new PythonServiceProvider();

        private PythonService _service;

        public static PythonServiceProvider getInstance() => Instance;

        public PythonService getService() => _service;
        public void setService(PythonService service) => _service = service;
    }
}
