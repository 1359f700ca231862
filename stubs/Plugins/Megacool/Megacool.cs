/*
 * Stand-in for the Megacool SDK (GIF recording and sharing). Nothing is drawn here, so a recording
 * is the count of the engine's frames between StartRecording and StopRecording; each call is
 * logged, and Share logs the message and the recording it would share. No share is ever opened
 * by a friend, so the share-opened events never fire.
 */
using System;
using UnityEngine;

public class Megacool
{
	private static Megacool instance;

	public static Action<MegacoolEvent> OnReceivedShareOpened;
	public static Action<MegacoolEvent> OnSentShareOpened;

	private int recordingStartFrame = -1;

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

	// frames of the last finished recording
	internal int RecordedFrames { get; private set; }

	public void Start()
	{
		Debug.Log("Megacool Start");
	}

	public void StartRecording()
	{
		recordingStartFrame = Time.frameCount;
		Debug.Log("Megacool StartRecording");
	}

	public void StopRecording()
	{
		if (recordingStartFrame >= 0)
		{
			RecordedFrames = Time.frameCount - recordingStartFrame;
			recordingStartFrame = -1;
		}
		Debug.Log("Megacool StopRecording: " + RecordedFrames + " frames");
	}

	public void Share(MegacoolShareConfig config)
	{
		Debug.Log("Megacool Share (" + RecordedFrames + " frames): " + config.Message);
	}
}
