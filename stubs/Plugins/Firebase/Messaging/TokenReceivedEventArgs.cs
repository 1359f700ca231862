/*
 * Stand-in for Firebase Cloud Messaging's TokenReceivedEventArgs.
 */
using System;

namespace Firebase.Messaging
{
	public sealed class TokenReceivedEventArgs : EventArgs
	{
		internal TokenReceivedEventArgs(string token) { Token = token; }
		public string Token { get; private set; }
	}
}
