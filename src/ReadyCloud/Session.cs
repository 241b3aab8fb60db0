using SessionProvider = com.nortetor.cordage.readycloud.session.SessionProvider;

namespace ReadyShipper.ReadyCloud
{
    /// <summary>
    /// The signed-in user's session with the online service. It lives in the engine's session
    /// provider, so the engine's cloud client works with the same user, token and organization;
    /// every member reads it from there.
    /// </summary>
    public class Session
    {
        public static Session CurrentSession { get; } = new Session();

        private Session()
        {
        }

        private static com.nortetor.cordage.readycloud.session.Session Current => SessionProvider.getCurrent();

        public string UserId => Current?.getUserId();

        public string Token => Current?.getToken();

        /// <summary>
        /// Gives 0 with no session.
        /// </summary>
        public long OrganizationId => Current?.getOrganization()?.getReadyCloudId().longValue(0) ?? 0;

        public string OrganizationName => Current?.getOrganization()?.getName().toString(string.Empty);

        /// <summary>
        /// True once Set has been given a token and an organization.
        /// </summary>
        public bool IsValid => !string.IsNullOrEmpty(Token) && Current?.getOrganization() != null;

        /// <summary>
        /// Called only with an organization the service returned for this token.
        /// </summary>
        public void Set(string userId, string token, com.nortetor.cordage.readycloud.models.Organization organization)
        {
            SessionProvider.setCurrent(userId, token, organization);
        }
    }
}
