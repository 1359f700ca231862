/*
 * Holds the stage's four boundary objects and a set of animation clips for the stage object. Awake
 * replaces whatever clips the Animation component had with the inspector array, so the index
 * passed to Play matches that array's order. The getters read world edges from the boundary
 * objects' positions.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GameStage : MonoBehaviour
{
		[SerializeField]
		private GameObject Roof;
		[SerializeField]
		private GameObject Left;
		[SerializeField]
		private GameObject Right;
		[SerializeField]
		private GameObject Bottom;

		public AnimationClip[] animation;
		private List<AnimationClip> animList = new List<AnimationClip>();

	// Use this for initialization
	void Awake()
	{
		// remove default..
		Animation anim = gameObject.GetComponent<Animation>();
		// The states are copied to a list first, because removing clips while enumerating the
		// component would change the collection being walked.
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

	public float GetTopPosition()
	{
		return Roof.transform.position.y;
	}

	public float GetLeftPosition()
	{
		return Left.transform.position.x;
	}
	
	public float GetRightPosition()
	{
		return Right.transform.position.x;
	}

	public float GetBottomPosition()
	{
		return Bottom.transform.position.y;
	}

	public void Play(int animIndex)
	{
		gameObject.GetComponent<Animation>().clip = animList[animIndex];
		// Stopping before Play restarts the clip from its beginning even when it is already
		// playing.
		gameObject.GetComponent<Animation>().Stop();
		gameObject.GetComponent<Animation>().Play();
	}

	public void Stop()
	{
		gameObject.GetComponent<Animation>().Stop();
	}
}
