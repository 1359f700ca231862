using UnityEngine;

public struct PlayAttackInfo
{
	public GameObject hitObject;
	public PlayHitInfo hitInfo;
}
