// Stand-in for GeckoFX: the XPCOM interface nsIRequest, only passed along by the program.
namespace Gecko
{
    public interface nsIRequest
    {
    }
}
