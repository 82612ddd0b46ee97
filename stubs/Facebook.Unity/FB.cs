// Stand-in for the Facebook SDK's entry point (namespace Facebook.Unity): one local test user, no Facebook.
// Init succeeds; a log-in signs that user in at once (the player accepts the dialog) with the permissions asked, added to
// those already granted; a Graph call answers success while the user is signed in (a post to "me/feed" is kept in Posts),
// an error otherwise; app events are dropped.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity {
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB {
        const string NotLoggedIn = "No Facebook user is signed in";
        public const string LocalUserId = "100000000000001";

        /// <summary>The forms posted to "me/feed", in order.</summary>
        public static readonly List<WWWForm> Posts = new List<WWWForm>();

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null) {
            IsInitialized = true;
            if (onInitComplete != null) {
                onInitComplete();
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) {
            LogIn(permissions, callback);
        }

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {
            var granted = new List<string>(AccessToken.CurrentAccessToken == null ? Enumerable.Empty<string>() : AccessToken.CurrentAccessToken.Permissions);
            granted.AddRange((permissions ?? Enumerable.Empty<string>()).Except(granted));
            AccessToken.CurrentAccessToken = new AccessToken("local-token-" + LocalUserId, LocalUserId, granted);
            if (callback != null) {
                callback(new Result(null));
            }
        }

        public static void LogOut() {
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, WWWForm formData = null) {
            string error = IsLoggedIn ? null : NotLoggedIn;
            if (error == null && query == "me/feed" && method == HttpMethod.POST) {
                Posts.Add(formData);
            }
            if (callback != null) {
                callback(new Result(error));
            }
        }

        public static void ActivateApp() {
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null) {
        }
    }
}
