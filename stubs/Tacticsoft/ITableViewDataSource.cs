// Stand-in for the Tacticsoft table view (namespace Tacticsoft): what a table asks of whoever fills it.
namespace Tacticsoft {
    public interface ITableViewDataSource {
        int GetNumberOfRowsForTableView(TableView tableView);
        float GetHeightForRowInTableView(TableView tableView, int row);
        TableViewCell GetCellForRowInTableView(TableView tableView, int row);
    }
}
