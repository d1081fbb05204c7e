using UnityEngine;

namespace com.SollaTo.KiwiLog
{
	/// <summary>
	/// Tagged logging that KiwiLogInterceptor reads back.
	/// </summary>
	public static class KDebug
	{
		/// <summary>
		/// Logs "tag: net hello" for the tag "net" and the message "hello".
		/// </summary>
		public static void Log (object message, string tag)
		{
			// The prefix and the single space must match what KiwiLogInterceptor parses. A tag "my
			// tag" would give the tag my and the message "tag hello".
			Debug.Log ("tag: " + tag + " " + message);
		}
	}
}
