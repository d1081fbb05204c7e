/*
 * Holds per-tag logging switches. L, W and E each append the message to the file at
 * saveLogsToPathAndroid, whatever the flags say, and then pass it to KDebug.Log with logTag only
 * when their own flag (logMessages, logWarnings or logErrors) is set.
 */
using System;
using System.IO;
using UnityEngine;

namespace com.SollaTo.KiwiLog
{
	[System.Serializable]
	public class Verbosity
	{
		public bool logErrors;
		public bool logMessages;
		public string logTag;
		public bool logWarnings;
		
		public string saveLogsToPathEditor;
		public string saveLogsToPathAndroid;


		/// <summary>
		/// Write-only property: assigning a string appends it to the file, prefixed by a newline
		/// and the local time in brackets. An empty path skips the write, and IO failures are
		/// reported through Debug.LogError instead of being thrown.
		/// </summary>
		private string LogApend
		{
			set
			{
				string logSavePath = saveLogsToPathAndroid;
				if (string.IsNullOrEmpty (logSavePath))
				{
					return;
				}
			
				try
				{
					IOUtil.CreateFileIfNotExists (logSavePath);
					File.AppendAllText (logSavePath, DateTime.Now.ToString ("\n[yyyy-MM-dd HH:mm:ss] ") + value);
				} 
				catch (Exception)
				{
					Debug.LogError ("Could not save log to path: " + logSavePath);
				}
			}
		}


		/// <summary>
		/// Log tagged method.
		/// </summary>
		/// <param name="message">Message.</param>
		public void L (object message)
		{
			// A null message throws here, before anything is written or logged.
			LogApend = message.ToString ();
			if (logMessages)
			{
				KDebug.Log (message, logTag);
			}
		}
		
		/// <summary>
		/// Warning message tagged method.
		/// </summary>
		/// <param name="message">Message.</param>
		public void W (object message)
		{
			LogApend = message.ToString ();
			
			if (logWarnings)
			{
				KDebug.Log (message, logTag);
			}
		}
		
		/// <summary>
		/// Error message tagged method.
		/// </summary>
		/// <param name="message">Message.</param>
		public void E (object message)
		{
			LogApend = message.ToString ();
			
			if (logErrors)
			{
				KDebug.Log (message, logTag);
			}
		}
	}
}
