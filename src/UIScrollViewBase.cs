/*
 * Snaps a scroll view so that the item nearest the view's own position lines up with a center
 * marker. Each frame, CheckSelectItem asks the overridable GetSelectItem for every index and calls
 * ChangeSelectItem when the nearest active item differs from selectItem. The base class only
 * clears selectItem in OnEnable, so it stays null unless an override sets it. Ending a drag, or
 * stepping selectIndex with OnSelectLeft/OnSelectRight, measures the offset to the center marker
 * and starts ScrollAlign to ease contentsParent by that amount. Starting a new drag stops any
 * running alignment.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// item은 생성하지 않는다. 인스펙터에서 지정
public class UIScrollViewBase : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
	protected enum scrollDir
	{
		horizontal,
		vertical
	}

	[SerializeField]
	protected GameObject contentsParent = null;
	[SerializeField]
	protected GameObject contentsCenter = null;
	[SerializeField]
	protected GameObject item = null;
	protected int totalItemCount = 0;

	protected GameObject selectItem = null;
	protected int selectIndex = -1;

	private bool drag = false;
	private Vector3 moveCenter;

	private Coroutine moveCenterCo;
	private bool moving = false;

	private scrollDir scrollType;

	/// <summary>
	/// Horizontal wins if both ScrollRect flags are set; if neither is set, scrollType keeps its
	/// default value, horizontal.
	/// </summary>
	protected void Start()
	{
		if (GetComponent<ScrollRect>().horizontal == true)
		{
			this.scrollType = scrollDir.horizontal;
		}
		else if (GetComponent<ScrollRect>().vertical == true)
		{
			this.scrollType = scrollDir.vertical;
		}
	}
	
	protected void Update()
	{
		CheckSelectItem();
	}

	public void OnEnable()
	{
		moveCenter = contentsParent.transform.localPosition;
		// With selectItem cleared, the next CheckSelectItem treats whichever item is nearest as a
		// change and calls ChangeSelectItem.
		selectItem = null;
	}

	public void OnBeginDrag(PointerEventData data)
	{
		// Stopping the alignment coroutine keeps it from writing positions while the user drags
		// the content.
		drag = true;
		moving = false;

		if (moveCenterCo != null)
			StopCoroutine(moveCenterCo);
	}

	public void OnEndDrag(PointerEventData data)
	{
		drag = false;

		if (selectItem != null)
		{
			// Example: the center marker is at x=0 and the item is at x=2.5, so gap is -2.5 and
			// the content is moved 2.5 left, bringing the item onto the marker.
			float gap = 0;

			if (scrollType == scrollDir.horizontal)
			{
				gap = contentsCenter.transform.position.x - selectItem.transform.position.x;
			}
			else if (scrollType == scrollDir.vertical)
			{
				gap = contentsCenter.transform.position.y - selectItem.transform.position.y;
			}

			// Offsets of 0.1 or less count as already aligned, so no coroutine starts.
			if (Mathf.Abs(gap) > 0.1f)
			{
				if (moveCenterCo != null)
					StopCoroutine(moveCenterCo);

				moveCenterCo = StartCoroutine(ScrollAlign(gap));
			}
		}
	}

	/// <summary>
	/// The target is fixed once from the start position plus move. Each step covers 10% of the
	/// remaining distance, so a 10-unit offset becomes 9, then 8.1, and so on. It stops within 0.1
	/// of the target or once time passes 1.0, after about 60 steps.
	/// </summary>
	IEnumerator ScrollAlign(float move)
	{
		Vector3 pos = contentsParent.transform.position;

		float targetValue = 0;
		if (scrollType == scrollDir.horizontal)
		{
			targetValue = pos.x + move;
		}
		else if (scrollType == scrollDir.vertical)
		{
			targetValue = pos.y + move;
		}


		float time = 0;
		moving = true;
		while (true)
		{
			// While selectItem is null the step moves nothing and only advances the time limit.
			if (selectItem != null)
			{
				if (scrollType == scrollDir.horizontal)
				{
					pos.x = Mathf.Lerp(contentsParent.transform.position.x, targetValue, 0.1f);
					if (Mathf.Abs(contentsParent.transform.position.x - targetValue) < 0.1f)
						yield break;
				}
				else if (scrollType == scrollDir.vertical)
				{
					pos.y = Mathf.Lerp(contentsParent.transform.position.y, targetValue, 0.1f);
					if (Mathf.Abs(contentsParent.transform.position.y - targetValue) < 0.1f)
						yield break;
				}
				contentsParent.transform.position = pos;
			}

			time += 0.016666f;
			if (time > 1.0f)
				break;

			yield return new WaitForSeconds(0.016666f);
		}
		moving = false;
	}

	protected virtual GameObject GetSelectItem(int index)
	{
		// override 필요
		return null;
	}

	protected virtual void ChangeSelectItem(int index)
	{
		// override 필요
	}

	public void CheckSelectItem()
	{
		float scrollCenter = 0;
		if (scrollType == scrollDir.horizontal)
		{
			scrollCenter = gameObject.transform.position.x;
		}
		else if (scrollType == scrollDir.vertical)
		{
			scrollCenter = gameObject.transform.position.y;
		}
		// Starting at 100 means items 100 or more units from the center are never chosen; if none
		// is closer, index stays -1 and the method returns without a change.
		float gap = 100;
		int index = -1;

		for (int i = 0; i < totalItemCount; ++i)
		{
			GameObject curItem = GetSelectItem(i);

			if (curItem == null)
				continue;

			if (curItem.activeSelf == false)
				continue;

			float currentGap = 0;
			if (scrollType == scrollDir.horizontal)
			{
				currentGap = Mathf.Abs(scrollCenter - curItem.transform.position.x);
			}
			else if (scrollType == scrollDir.vertical)
			{
				currentGap = Mathf.Abs(scrollCenter - curItem.transform.position.y);
			}
			if (currentGap < gap)
			{
				index = i;
				gap = currentGap;
			}
		}

		if (index < 0)
			return;

		// This compares object references, so ChangeSelectItem runs only when the nearest item is
		// a different object from selectItem.
		if (GetSelectItem(index) != selectItem)
			ChangeSelectItem(index);
	}

	public void OnSelectLeft()
	{
		// selectIndex changes only when the override returns an item for the neighbouring index; a
		// null result leaves the selection and the content where they are.
		GameObject newSelect = GetSelectItem(selectIndex - 1);

		if (newSelect != null)
		{
			selectIndex--;

			float gap = contentsCenter.transform.position.x - newSelect.transform.position.x;
			if (Mathf.Abs(gap) > 0.1f)
			{
				if (moveCenterCo != null)
					StopCoroutine(moveCenterCo);

				moveCenterCo = StartCoroutine(ScrollAlign(gap));
			}
		}
	}

	public void OnSelectRight()
	{
		GameObject newSelect = GetSelectItem(selectIndex + 1);

		if (newSelect != null)
		{
			selectIndex++;

			float gap = contentsCenter.transform.position.x - newSelect.transform.position.x;

			if (Mathf.Abs(gap) > 0.1f)
			{
				if (moveCenterCo != null)
					StopCoroutine(moveCenterCo);

				moveCenterCo = StartCoroutine(ScrollAlign(gap));
			}
		}
	}

	public void OnSelectUpper()
	{

	}

	public void OnSelectLower()
	{

	}
}
