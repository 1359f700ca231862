/*
 * Plays clips on this object's Animation component by index into the inspector array, after Awake
 * swaps out the component's own clips. It remembers the last index chosen so that SetSpeed acts on
 * that clip. GetAnimCurrentTime and ChangeAnimation together let a caller switch clips while
 * keeping the playback position.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class NinjaAnimation : MonoBehaviour
{
	public AnimationClip[] animation;
	/// <summary>
	/// Index of the clip last chosen by Play or ChangeAnimation; it is 0 before either is called.
	/// </summary>
	int currrentAnimIndex;

	private List<AnimationClip> animList = new List<AnimationClip>();

	// Use this for initialization
	void Awake()
	{
		// remove default..
		Animation anim = gameObject.GetComponent<Animation>();
		foreach(AnimationState state in anim.Cast<AnimationState>().ToList())
		{
			anim.RemoveClip(state.clip);
		}
		anim.clip = null;

		// create new..
		animList.Clear();
		for (int i = 0; i < animation.Length; i++)
		{
			gameObject.GetComponent<Animation>().AddClip(animation[i], animation[i].name);
			animList.Add(animation[i]);
		}
	}

	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnEnable()
	{
		// Replays the component's default clip, which Play and ChangeAnimation assign, each time
		// the object is enabled.
		gameObject.GetComponent<Animation>().Play();
	}

	public void Play(int animIndex)
	{
		currrentAnimIndex = animIndex;
		gameObject.GetComponent<Animation>().clip = animList[animIndex];
		gameObject.GetComponent<Animation>().Play();
	}

	public float GetAnimCurrentTime(int animIndex)
	{
		return gameObject.GetComponent<Animation>()[animList[animIndex].name].time;
	}

	/// <summary>
	/// Setting the new clip's time before Play starts it at prevTime, for example 0.4 seconds read
	/// from the old clip through GetAnimCurrentTime.
	/// </summary>
	public void ChangeAnimation(int animIndex, float prevTime)
	{
		currrentAnimIndex = animIndex;
		gameObject.GetComponent<Animation>().clip = animList[animIndex];
		gameObject.GetComponent<Animation>()[animList[animIndex].name].time = prevTime;
		gameObject.GetComponent<Animation>().Play();
	}

	public void SetSpeed(float speed)
	{
		gameObject.GetComponent<Animation>()[animList[currrentAnimIndex].name].speed = speed;
	}
}
