// Stand-in for the shipping engine (com.nortetor.*): an engine task run off the caller's thread (asBackgroundTask().start()).
using System.Threading.Tasks;

namespace com.nortetor.cordage.core
{
    public class BackgroundTask
    {
        private readonly System.Action work;

        public BackgroundTask(System.Action work)
        {
            this.work = work;
        }

        public void start()
        {
            Task.Run(work);
        }
    }
}
