// Stand-in for the asset-bundle manager (namespace AssetBundles). A bundle is a folder under the Resources root, at
// <source directory>/<bundle name>, and its assets are the files inside. Nothing is downloaded or held in memory: every
// operation is done at once, and unloading has nothing to free.
using System;
using UnityEngine;

namespace AssetBundles {
    public static class AssetBundleManager {
        public enum LogMode {
            All,
            JustErrors,
        }

        public static LogMode logMode { get; set; } = LogMode.All;

        public static string[] ActiveVariants { get; set; } = new string[0];

        // Folder of the bundles, relative to the Resources root.
        public static string SourceAssetBundleDirectory { get; private set; } = string.Empty;

        public static void SetSourceAssetBundleDirectory(string relativePath) {
            SourceAssetBundleDirectory = relativePath.Trim('/');
        }

        public static void Reset() {
            SourceAssetBundleDirectory = string.Empty;
            ActiveVariants = new string[0];
        }

        public static AssetBundleLoadManifestOperation Initialize() {
            if (logMode == LogMode.All) {
                Debug.Log("[AssetBundleManager] bundles from Resources/" + SourceAssetBundleDirectory);
            }
            return new AssetBundleLoadManifestOperation();
        }

        public static AssetBundleDownloadBundleOperation DownLoadAssetBundle(string assetBundleName) {
            return new AssetBundleDownloadBundleOperation(assetBundleName);
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type) {
            string path = string.IsNullOrEmpty(SourceAssetBundleDirectory) ? assetBundleName : SourceAssetBundleDirectory + "/" + assetBundleName;
            return new AssetBundleLoadAssetOperationFull(path + "/" + assetName);
        }

        public static void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects) {
        }

        public static void CleanAssetBundle(string assetBundleName) {
        }
    }
}
