// Stand-in for the Facebook SDK's access token (namespace Facebook.Unity). The stand-in never signs in, so CurrentAccessToken stays null.
using System.Collections.Generic;

namespace Facebook.Unity {
    public class AccessToken {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }
}
