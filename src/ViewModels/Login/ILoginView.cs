/*
 * Lets the login view model ask its view to remove cookies.
 */
namespace ReadyShipper.ViewModels.Login
{
    public interface ILoginView
    {
        void RemoveCookies();
    }
}
