/*
 * Map marker for a world tour location that shows either its unselected or its cleared look.
 */
using UnityEngine;

public class UILocation : MonoBehaviour
{
	[SerializeField]
	private int LocationIndex;
	[SerializeField]
	private GameObject Unselected;
	[SerializeField]
	private GameObject Cleard;

	public int GetLocationIndex => LocationIndex;

	private void Start()
	{
		Unselected.SetActive(true);
		Cleard.SetActive(false);
	}

	private void Update()
	{
	}

	/// <summary>
	/// State 0 shows unselected; any other value shows cleared.
	/// </summary>
	public void SetState(int state)
	{
		if (state == 0)
		{
			Unselected.SetActive(true);
			Cleard.SetActive(false);
		}
		else
		{
			Unselected.SetActive(false);
			Cleard.SetActive(true);
		}
	}
}
