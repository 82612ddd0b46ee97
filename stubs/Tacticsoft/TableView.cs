// Stand-in for the Tacticsoft table view (namespace Tacticsoft): a vertical list whose rows come from an ITableViewDataSource.
// There is no viewport here, so every row is built and placed, top to bottom, under the content transform (the ScrollRect's
// content when the table has one, else the table itself). Cells taken back wait in an inactive pool for GetReusableCell.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tacticsoft {
    public class TableView : UIGroup {
        ITableViewDataSource m_dataSource;
        bool m_requiresReload;
        float[] m_rowHeights = new float[0];
        float[] m_rowTops = new float[0];
        readonly Dictionary<int, TableViewCell> m_visibleCells = new Dictionary<int, TableViewCell>();
        readonly Dictionary<string, LinkedList<TableViewCell>> m_reusableCells = new Dictionary<string, LinkedList<TableViewCell>>();
        Transform m_reusableCellContainer;
        float m_scrollY;

        public ITableViewDataSource dataSource {
            get { return m_dataSource; }
            set {
                m_dataSource = value;
                m_requiresReload = true;
            }
        }

        // Distance scrolled from the top, kept within [0, scrollableHeight].
        public float scrollY {
            get { return m_scrollY; }
            set {
                m_scrollY = Mathf.Clamp(value, 0, scrollableHeight);
                RectTransform content = contentTransform as RectTransform;
                if (content != null && content != transform) {
                    content.anchoredPosition = new Vector2(content.anchoredPosition.x, m_scrollY);
                }
            }
        }

        public float scrollableHeight {
            get {
                float viewHeight = 0;
                RectTransform rt = transform as RectTransform;
                if (rt != null) {
                    viewHeight = rt.rect.height;
                }
                return Mathf.Max(0, contentHeight - viewHeight);
            }
        }

        float contentHeight {
            get {
                int n = m_rowHeights.Length;
                return n == 0 ? 0 : m_rowTops[n - 1] + m_rowHeights[n - 1];
            }
        }

        Transform contentTransform {
            get {
                ScrollRect scrollRect = GetComponent<ScrollRect>();
                if (scrollRect != null && scrollRect.content != null) {
                    return scrollRect.content;
                }
                return transform;
            }
        }

        // Asks the data source for the rows again and rebuilds every cell; the scroll position is kept where it still fits.
        public void ReloadData() {
            m_requiresReload = false;
            ClearAllRows();
            int rows = m_dataSource.GetNumberOfRowsForTableView(this);
            m_rowHeights = new float[rows];
            m_rowTops = new float[rows];
            float top = 0;
            for (int i = 0; i < rows; i++) {
                m_rowHeights[i] = m_dataSource.GetHeightForRowInTableView(this, i);
                m_rowTops[i] = top;
                top += m_rowHeights[i];
            }
            RectTransform content = contentTransform as RectTransform;
            if (content != null && content != transform) {
                content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, top);
            }
            for (int i = 0; i < rows; i++) {
                AddRow(i);
            }
            scrollY = m_scrollY;
        }

        // Every row is visible here, so refreshing the visible rows is a full reload.
        public void ReloadVisible() {
            ReloadData();
        }

        // Reloads and scrolls to a fraction of the scrollable height: 0 is the top, 1 the end.
        public void ReloadAtScroll(float normalized) {
            ReloadData();
            scrollY = normalized * scrollableHeight;
        }

        public void ScrollToRow(int row) {
            if (row >= 0 && row < m_rowTops.Length) {
                scrollY = m_rowTops[row];
            }
        }

        public float GetCellHeightAtRow(int row) {
            return m_rowHeights[row];
        }

        // The cell shown in that row, or null.
        public TableViewCell GetCellAtRow(int row) {
            TableViewCell cell;
            m_visibleCells.TryGetValue(row, out cell);
            return cell;
        }

        // A cell taken back earlier with that identifier, or null when there is none (the caller then makes a new one).
        public TableViewCell GetReusableCell(string reuseIdentifier) {
            LinkedList<TableViewCell> cells;
            if (!m_reusableCells.TryGetValue(reuseIdentifier, out cells) || cells.Count == 0) {
                return null;
            }
            TableViewCell cell = cells.First.Value;
            cells.RemoveFirst();
            return cell;
        }

        void Update() {
            if (m_requiresReload && m_dataSource != null) {
                ReloadData();
            }
        }

        void AddRow(int row) {
            TableViewCell cell = m_dataSource.GetCellForRowInTableView(this, row);
            cell.transform.SetParent(contentTransform, false);
            cell.transform.SetAsLastSibling();
            RectTransform rt = cell.rectTransform;
            if (rt != null) {
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -m_rowTops[row]);
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_rowHeights[row]);
            }
            m_visibleCells[row] = cell;
            cell.OnCellActive(true);
        }

        void ClearAllRows() {
            foreach (TableViewCell cell in m_visibleCells.Values) {
                StoreCellForReuse(cell);
            }
            m_visibleCells.Clear();
        }

        void StoreCellForReuse(TableViewCell cell) {
            if (m_reusableCellContainer == null) {
                GameObject container = new GameObject("ReusableCells");
                container.SetActive(false);
                container.transform.SetParent(transform, false);
                m_reusableCellContainer = container.transform;
            }
            cell.OnCellActive(false);
            string reuseIdentifier = cell.reuseIdentifier;
            LinkedList<TableViewCell> cells;
            if (!m_reusableCells.TryGetValue(reuseIdentifier, out cells)) {
                cells = new LinkedList<TableViewCell>();
                m_reusableCells.Add(reuseIdentifier, cells);
            }
            cells.AddLast(cell);
            cell.transform.SetParent(m_reusableCellContainer, false);
        }
    }
}
