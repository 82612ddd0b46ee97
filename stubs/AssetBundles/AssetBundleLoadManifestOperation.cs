// Stand-in for the asset-bundle manager (namespace AssetBundles): reading the bundle list. The bundles are folders, so there is no
// manifest to read and it always succeeds.
namespace AssetBundles {
    public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation {
        // Why the manifest could not be read; null when it was.
        public string Error { get; private set; }

        public bool IsError() {
            return !string.IsNullOrEmpty(Error);
        }

        public override bool IsDone() {
            return true;
        }
    }
}
