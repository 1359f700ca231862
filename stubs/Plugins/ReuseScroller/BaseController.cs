/*
 * Stand-in for the ReuseScroller plugin's BaseController<T>: the scroll list that shows CellData
 * through cells. Here it is a plain list: the first BaseCell<T> found under this object is the
 * cell template (kept hidden); one copy of it per data item is made beside it, shown and filled
 * through the cell's UpdateContent. Setting CellData or calling UpdateData redraws the list.
 * SetEmptyItemPrev/Next are the plugin's hooks for a list scrolled to its first or last item: there
 * is no viewport here, every cell is in view, so a redraw that shows the last item reaches the end
 * and calls SetEmptyItemNext (a list that pages in more data at its end gets its next page).
 */
using System.Collections.Generic;
using UnityEngine;

namespace ReuseScroller
{
	public abstract class BaseController<T> : MonoBehaviour
	{
		private List<T> cellData = new List<T>();
		private BaseCell<T> cellTemplate;
		private readonly List<BaseCell<T>> cells = new List<BaseCell<T>>();

		protected List<T> CellData
		{
			get { return cellData; }
			set
			{
				cellData = value;
				UpdateData();
			}
		}

		protected virtual void Start()
		{
			UpdateData();
		}

		protected void UpdateData()
		{
			if (cellTemplate == null)
			{
				cellTemplate = FindCell(transform);
				if (cellTemplate == null)
				{
					Debug.LogError("BaseController " + name + ": no cell template");
					return;
				}
				cellTemplate.gameObject.SetActive(false);
			}

			int count = cellData != null ? cellData.Count : 0;
			while (cells.Count < count)
			{
				GameObject cellObject = Instantiate(cellTemplate.gameObject);
				cellObject.transform.SetParent(cellTemplate.transform.parent);
				cells.Add(cellObject.GetComponent<BaseCell<T>>());
			}
			for (int i = 0; i < cells.Count; ++i)
			{
				cells[i].gameObject.SetActive(i < count);
				if (i < count)
				{
					cells[i].UpdateContent(cellData[i]);
				}
			}
			if (count > 0)
			{
				SetEmptyItemNext();
			}
		}

		protected virtual void SetEmptyItemPrev()
		{
		}

		protected virtual void SetEmptyItemNext()
		{
		}

		private static BaseCell<T> FindCell(Transform parent)
		{
			for (int i = 0; i < parent.childCount; ++i)
			{
				Transform child = parent.GetChild(i);
				BaseCell<T> cell = child.GetComponent<BaseCell<T>>();
				if (cell == null)
				{
					cell = FindCell(child);
				}
				if (cell != null)
				{
					return cell;
				}
			}
			return null;
		}
	}
}
