/*
 * Stand-in for Firebase Cloud Messaging's TokenReceivedEventArgs (never raised here).
 */
using System;

namespace Firebase.Messaging
{
	public sealed class TokenReceivedEventArgs : EventArgs
	{
	}
}
