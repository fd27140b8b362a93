/*
 * Feeds a TableView from a list: one row per item, each row a reused or newly copied cell that
 * fillFactory fills with that item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prinovio
{
	public class GenericDataSource<TData, TView> : ITableViewDataSource where TView : TableViewCell
	{
		public GameObject cellPrefab;
		public Action<TData, TView> fillFactory;

		private List<TData> _data = new List<TData>();

		public TableView tableView { get; set; }

		public List<TData> data
		{
			get { return _data; }
			set
			{
				// Null becomes an empty list, and setting the list reloads an attached table.
				_data = value ?? new List<TData>();
				if (tableView != null)
				{
					tableView.ReloadData();
				}
			}
		}

		public int GetNumberOfRows()
		{
			return _data.Count;
		}

		public TableViewCell GetCellForRow(int row)
		{
			// Reuses a cell by the prefab's reuseIdentifier or else copies the prefab, so
			// tableView and cellPrefab must be set first.
			TView view = tableView.GetReusableCell(cellPrefab.GetComponent<TView>().reuseIdentifier) as TView;
			if (view == null)
			{
				view = UnityEngine.Object.Instantiate(cellPrefab).GetComponent<TView>();
			}
			if (fillFactory != null)
			{
				fillFactory(_data[row], view);
			}
			return view;
		}
	}
}
