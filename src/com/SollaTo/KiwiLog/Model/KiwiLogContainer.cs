using System;
using System.Collections.Generic;

namespace com.SollaTo.KiwiLog.Model
{
	/// <summary>
	/// Holds the captured logs in arrival order and the tags seen since the last Clear.
	/// </summary>
	public static class KiwiLogContainer
	{
		private static readonly List<KiwiLog> logs = new List<KiwiLog> ();
		private static readonly HashSet<string> seenTags = new HashSet<string> ();

		public static event Action<KiwiLog> LogAdded = delegate { };

		/// <summary>
		/// Raised for each tag first seen since the last Clear (not Untagged), before its LogAdded.
		/// </summary>
		public static event Action<string> TagAdded = delegate { };

		public static IList<KiwiLog> Logs
		{
			// A live read-only view: later adds and drops show through it.
			get { return logs.AsReadOnly (); }
		}

		public static int LogCount
		{
			get { return logs.Count; }
		}

		/// <summary>
		/// Adds the log, then drops the oldest logs while more than maxLogs are held.
		/// </summary>
		public static void Add (KiwiLog log, int maxLogs)
		{
			foreach (string logTag in log.logTags)
			{
				// && skips Untagged before it reaches seenTags. A tag listed twice in one log
				// raises TagAdded once.
				if (logTag != KiwiLog.Untagged && seenTags.Add (logTag))
				{
					TagAdded (logTag);
				}
			}

			logs.Add (log);
			// Handlers run before trimming, so they may see one log more than maxLogs.
			LogAdded (log);

			// With maxLogs 0 or less the list ends empty, though the log still reached LogAdded.
			while (logs.Count > 0 && logs.Count > maxLogs)
			{
				logs.RemoveAt (0);
			}
		}

		/// <summary>
		/// Drops the logs and forgets the tags seen.
		/// </summary>
		public static void Clear ()
		{
			// No event is raised.
			logs.Clear ();
			seenTags.Clear ();
		}
	}
}
