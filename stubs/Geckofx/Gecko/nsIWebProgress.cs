// Stand-in for GeckoFX: the XPCOM interface nsIWebProgress, only passed along by the program.
namespace Gecko
{
    public interface nsIWebProgress
    {
    }
}
