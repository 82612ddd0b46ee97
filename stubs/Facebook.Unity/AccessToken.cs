// Stand-in for the Facebook SDK's access token (namespace Facebook.Unity): the token of the local test user that FB's log-in grants.
using System.Collections.Generic;

namespace Facebook.Unity {
    public class AccessToken {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        internal AccessToken(string tokenString, string userId, IEnumerable<string> permissions) {
            TokenString = tokenString;
            UserId = userId;
            Permissions = permissions;
        }
    }
}
