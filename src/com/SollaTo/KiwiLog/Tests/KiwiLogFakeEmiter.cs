/*
 * Test helper that sends the configured fake logs through a KiwiLogInterceptor when fakeKeyTrigger
 * is released or when called from the context menu. InitRandomFakeLogs appends twenty random
 * entries to fakeLogs, so repeated calls keep making the array longer.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.com.SollaTo.Framework;
using com.SollaTo.Framework;
using UnityEngine;

namespace com.SollaTo.KiwiLog.Tests
{
	/// <summary>
	/// Fake log emiter, used to test the widget quickly.
	/// </summary>
	public class KiwiLogFakeEmiter : MonoBehaviour
	{
		[System.Serializable]
		public class FakeLog
		{
			public string logSting;
			public string stackTrace;
			public LogType logType;
		}
		
		public FakeLog [] fakeLogs;
		public KiwiLogInterceptor kiwiLogInterceptor;
		public KeyCode fakeKeyTrigger;
		
		
		
		protected virtual void Update ()
		{
			if (Input.GetKeyUp (fakeKeyTrigger))
			{
				DoFake ();
			}
		}

		protected virtual void Start ()
		{
			// Falls back to the first interceptor in the scene when none is assigned in the
			// inspector; DoFake needs one to exist.
			if (kiwiLogInterceptor == null)
			{
				// Getting the singleton istance.
				kiwiLogInterceptor = FindObjectOfType <KiwiLogInterceptor> ();
			}
		}
		
		[ContextMenu ("Fake Log")]
		public void DoFake ()
		{
			foreach (var fakeLog in fakeLogs)
			{
				kiwiLogInterceptor.FakeLog (fakeLog.logSting, fakeLog.stackTrace, fakeLog.logType);
			}
		}

		[ContextMenu ("InitRandomFakeLogs")]
		public void InitRandomFakeLogs ()
		{
			List <FakeLog> randomLogs = new List <FakeLog> ();
			
			// Each message starts with "tag: " followed by three random characters and a space,
			// which matches the widget's default tag format.
			for (int i = 0; i < 20; i++)
			{
				var fakeLog = new FakeLog ()
				{
					stackTrace = RandomUtil.AlphaNumeric (10),
					logSting = "tag: " + RandomUtil.AlphaNumeric (3) + 
						" " + RandomUtil.AlphaNumeric (10),
					logType = EnumUtil.GetRandomValue <LogType> ()
				};
				
				randomLogs.Add (fakeLog);
			}
			
			// Concat throws on a null source, so an empty array is used in its place.
			if (fakeLogs == null)
			{
				fakeLogs = new FakeLog [0];
			}
			
			fakeLogs = fakeLogs.Concat (randomLogs).ToArray ();
		}
	}
}
