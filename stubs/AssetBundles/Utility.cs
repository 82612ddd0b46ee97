// Stand-in for the asset-bundle manager's helpers (namespace AssetBundles).
namespace AssetBundles {
    public class Utility {
        // The client is built for Android (it bills through Google Play), so its bundles are the Android ones.
        public static string GetPlatformName() {
            return "Android";
        }
    }
}
