/*
 * Carries a message ID plus four integer parameters for UI dispatch.
 */
using UnityEngine;

public class UIMessage
{
	public UIMessageDefine messageID;

	public int param1;

	public int param2;

	public int param3;

	public int param4;
}
