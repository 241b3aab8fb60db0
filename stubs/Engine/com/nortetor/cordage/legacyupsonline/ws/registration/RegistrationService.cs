// Stand-in for the shipping engine (com.nortetor.*): UPS account registration, with the answer it gives.
namespace com.nortetor.cordage.legacyupsonline.ws.registration
{
    public class RegistrationService
    {
        public class RegisterResult
        {
            public bool authenticated;
        }
    }
}
