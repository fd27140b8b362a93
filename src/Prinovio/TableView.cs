/*
 * Shows the data source's rows as a vertical column of cells under this object and recycles cells
 * by reuse identifier. ReloadData parks every shown cell, inactive, in the stack for its
 * identifier, then asks the source for each row's cell, which the source may pop from those stacks
 * through GetReusableCell.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Prinovio
{
	public class TableView : MonoBehaviour
	{
		public float cellHeight = 1f;

		private ITableViewDataSource _dataSource;
		private readonly List<TableViewCell> cellsInUse = new List<TableViewCell>();
		private readonly Dictionary<string, Stack<TableViewCell>> reusableCells = new Dictionary<string, Stack<TableViewCell>>();

		public ITableViewDataSource dataSource
		{
			get { return _dataSource; }
			set
			{
				_dataSource = value;
				if (_dataSource != null)
				{
					// The source needs this back link before the reload below, because
					// GetCellForRow takes pooled cells through it.
					_dataSource.tableView = this;
				}
				ReloadData();
			}
		}

		public void ReloadData()
		{
			foreach (TableViewCell cell in cellsInUse)
			{
				// Cells whose objects were destroyed compare equal to null here and are dropped
				// instead of pooled.
				if (cell == null)
				{
					continue;
				}
				cell.gameObject.SetActive(false);
				Stack<TableViewCell> pool;
				if (!reusableCells.TryGetValue(cell.reuseIdentifier, out pool))
				{
					pool = new Stack<TableViewCell>();
					reusableCells[cell.reuseIdentifier] = pool;
				}
				pool.Push(cell);
			}
			cellsInUse.Clear();

			if (_dataSource == null)
			{
				return;
			}
			int rows = _dataSource.GetNumberOfRows();
			for (int row = 0; row < rows; row++)
			{
				TableViewCell cell = _dataSource.GetCellForRow(row);
				cell.transform.SetParent(transform, false);
				// Rows go downward: with cellHeight 1.5, row 2 sits at y = -3 in the table's local
				// space.
				cell.transform.localPosition = new Vector3(0, -row * cellHeight, 0);
				cell.gameObject.SetActive(true);
				cellsInUse.Add(cell);
			}
		}

		public TableViewCell GetReusableCell(string reuseIdentifier)
		{
			Stack<TableViewCell> pool;
			if (reusableCells.TryGetValue(reuseIdentifier, out pool))
			{
				while (pool.Count > 0)
				{
					TableViewCell cell = pool.Pop();
					// Cells destroyed with their scene are skipped.
					if (cell != null)
					{
						return cell;
					}
				}
			}
			return null;
		}
	}
}
