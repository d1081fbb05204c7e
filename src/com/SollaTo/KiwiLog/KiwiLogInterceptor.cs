using System;
using com.SollaTo.KiwiLog.Model;
using UnityEngine;

namespace com.SollaTo.KiwiLog
{
	using KiwiLog = com.SollaTo.KiwiLog.Model.KiwiLog;

	/// <summary>
	/// While enabled, captures every log into the KiwiLogContainer. Orders after the widget's -901.
	/// </summary>
	[OrderOfExecution (-900)]
	public class KiwiLogInterceptor : MonoBehaviour
	{
		private const string TagPrefix = "tag: ";

		/// <summary>
		/// The oldest logs are dropped while more than this are held.
		/// </summary>
		public int maxLogs = 1000;

		private int logIndex;

		protected virtual void OnEnable ()
		{
			// Paired with the removal in OnDisable, so a disabled or destroyed interceptor
			// receives no more logs.
			Application.logMessageReceived += OnLogMessageReceived;
		}

		protected virtual void OnDisable ()
		{
			Application.logMessageReceived -= OnLogMessageReceived;
		}

		/// <summary>
		/// Takes the same path as a real log, so it uses up an index, and it works even while
		/// disabled.
		/// </summary>
		public void FakeLog (string logString, string stackTrace, LogType logType)
		{
			OnLogMessageReceived (logString, stackTrace, logType);
		}

		/// <summary>
		/// "tag: net,ui hello" gives the tags net and ui and the message "hello"; other texts are Untagged.
		/// </summary>
		private void OnLogMessageReceived (string logString, string stackTrace, LogType logType)
		{
			string[] logTags = { KiwiLog.Untagged };
			string logMessage = logString;

			if (logString.StartsWith (TagPrefix, StringComparison.Ordinal))
			{
				string rest = logString.Substring (TagPrefix.Length);
				int space = rest.IndexOf (' ');
				// "tag: net" with no space gives the tag net and an empty message. "tag:  hi"
				// gives one empty tag and the message "hi".
				logTags = (space < 0 ? rest : rest.Substring (0, space)).Split (',');
				logMessage = space < 0 ? string.Empty : rest.Substring (space + 1);
			}

			KiwiLogContainer.Add (new KiwiLog
			{
				logIndex = logIndex++,
				logType = logType,
				logTags = logTags,
				logMessage = logMessage
			}, maxLogs);
		}
	}
}
