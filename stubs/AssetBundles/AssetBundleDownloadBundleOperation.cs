// Stand-in for the asset-bundle manager (namespace AssetBundles): fetching one bundle. Bundles are local folders, so it is done at once.
namespace AssetBundles {
    public class AssetBundleDownloadBundleOperation : AssetBundleLoadOperation {
        public string AssetBundleName { get; private set; }

        public AssetBundleDownloadBundleOperation(string assetBundleName) {
            AssetBundleName = assetBundleName;
        }

        public override bool IsDone() {
            return true;
        }
    }
}
