namespace Prinovio
{
	public interface ITableViewDataSource
	{
		TableView tableView { get; set; }

		int GetNumberOfRows();

		// Returns a filled cell for the row, reused through tableView.GetReusableCell where one is free.
		TableViewCell GetCellForRow(int row);
	}
}
