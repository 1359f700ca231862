/*
 * Stand-in for the Megacool SDK (GIF recording and sharing), as on a device without it: each call
 * is logged, recording captures no frames, sharing shares nothing, and no share is ever opened,
 * so the share-opened events never fire.
 */
using System;
using UnityEngine;

public class Megacool
{
	private static Megacool instance;

	public static Action<MegacoolEvent> OnReceivedShareOpened;
	public static Action<MegacoolEvent> OnSentShareOpened;

	public static Megacool Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Megacool();
			}
			return instance;
		}
	}

	public void Start()
	{
		Debug.Log("Megacool Start");
	}

	public void StartRecording()
	{
		Debug.Log("Megacool StartRecording: nothing is captured");
	}

	public void StopRecording()
	{
		Debug.Log("Megacool StopRecording");
	}

	public void Share(MegacoolShareConfig config)
	{
		Debug.Log("Megacool Share: " + config.Message);
	}
}
