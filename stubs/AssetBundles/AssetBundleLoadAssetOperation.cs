// Stand-in for the asset-bundle manager (namespace AssetBundles): loading one asset of a bundle. The asset is read from
// Resources at <source directory>/<bundle>/<asset>; when the bundle or the asset is missing, a blank asset of the requested
// type takes its place (missing art shows blank).
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AssetBundles {
    public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation {
        public abstract T GetAsset<T>() where T : Object;
    }

    public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation {
        readonly string m_path;
        Object m_asset;

        public AssetBundleLoadAssetOperationFull(string path) {
            m_path = path;
        }

        public override T GetAsset<T>() {
            if (m_asset == null) {
                m_asset = Resources.Load<T>(m_path);
                if (m_asset == null) {
                    m_asset = (Object)Activator.CreateInstance(typeof(T), true);
                    m_asset.name = m_path;
                }
            }
            return m_asset as T;
        }

        public override bool IsDone() {
            return true;
        }
    }
}
