// Stand-in for the AppsFlyer install-tracking plug-in (legacy static API): there is no tracking service here, so nothing is sent.
public static class AppsFlyer {
    public static void setAppsFlyerKey(string key) {
    }

    public static void setAppID(string appId) {
    }

    public static void trackAppLaunch() {
    }
}
