/*
 * Stand-in for Firebase Cloud Messaging's MessageReceivedEventArgs (never raised here).
 */
using System;

namespace Firebase.Messaging
{
	public sealed class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; private set; }
	}
}
