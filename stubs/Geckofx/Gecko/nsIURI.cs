// Stand-in for GeckoFX: the XPCOM interface nsIURI, only passed along by the program.
namespace Gecko
{
    public interface nsIURI
    {
    }
}
