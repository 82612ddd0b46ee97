// Stand-in for the Tacticsoft table view (namespace Tacticsoft): a row of a TableView, reused by its reuseIdentifier.
using UnityEngine;

namespace Tacticsoft {
    public class TableViewCell : MonoBehaviour {
        // Cells with the same identifier are interchangeable in the reuse pool; by default, one pool per cell class.
        public virtual string reuseIdentifier {
            get { return GetType().Name; }
        }

        public RectTransform rectTransform {
            get { return transform as RectTransform; }
        }

        // Called with true when the table shows the cell in a row, with false when it takes it back for reuse.
        public virtual void OnCellActive(bool active) {
        }
    }
}
