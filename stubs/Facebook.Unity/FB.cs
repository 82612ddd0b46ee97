// Stand-in for the Facebook SDK's entry point (namespace Facebook.Unity): there is no Facebook sign-in here.
// Init succeeds, every log-in is answered as not available (so no access token is ever made), Graph calls answer an error,
// and app events are dropped.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB {
        const string NotAvailable = "Facebook sign-in is not available here";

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
            if (callback != null) {
                callback(new NotAvailableResult(NotAvailable));
            }
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) {
            if (callback != null) {
                callback(new NotAvailableResult(NotAvailable));
            }
        }

        public static void LogOut() {
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, WWWForm formData = null) {
            if (callback != null) {
                callback(new NotAvailableResult(NotAvailable));
            }
        }

        public static void ActivateApp() {
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null) {
        }
    }
}
