/*
 * Stand-in for Firebase Cloud Messaging's MessageReceivedEventArgs.
 */
using System;

namespace Firebase.Messaging
{
	public sealed class MessageReceivedEventArgs : EventArgs
	{
		internal MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
		public FirebaseMessage Message { get; private set; }
	}
}
