// Stand-in for the shipping engine (com.nortetor.*): the signed-in user's session (user, token, organization) as the program set it.
using com.nortetor.cordage.readycloud.models;

namespace com.nortetor.cordage.readycloud.session
{
    public class Session
    {
        private readonly string _userId;
        private readonly string _token;
        private readonly Organization _organization;

        public Session(string userId, string token, Organization organization)
        {
            _userId = userId;
            _token = token;
            _organization = organization;
        }

        public string getUserId() => _userId;
        public string getToken() => _token;
        public Organization getOrganization() => _organization;
    }
}
