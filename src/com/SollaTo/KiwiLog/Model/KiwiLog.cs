using UnityEngine;

namespace com.SollaTo.KiwiLog.Model
{
	/// <summary>
	/// One captured log.
	/// </summary>
	public class KiwiLog
	{
		/// <summary>
		/// The tag of a log whose text does not start with "tag: ".
		/// </summary>
		public const string Untagged = "Untagged";

		public int logIndex;
		public LogType logType;
		public string[] logTags;
		public string logMessage;
		public bool isSpecial;

		/// <summary>
		/// The first tag.
		/// </summary>
		public string LogTag
		{
			// Throws when logTags is null or empty. The interceptor always supplies at least one
			// entry.
			get { return logTags [0]; }
		}
	}
}
