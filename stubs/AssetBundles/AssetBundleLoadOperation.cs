// Stand-in for the asset-bundle manager (namespace AssetBundles): the base of its operations. An operation is an IEnumerator, so a
// coroutine can yield it; it ends once IsDone() is true. Every operation of the stand-in is done when it is made.
using System.Collections;

namespace AssetBundles {
    public abstract class AssetBundleLoadOperation : IEnumerator {
        public object Current {
            get { return null; }
        }

        public bool MoveNext() {
            return !IsDone();
        }

        public void Reset() {
        }

        public abstract bool IsDone();
    }
}
