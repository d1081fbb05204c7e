using System;
using com.SollaTo.KiwiLog;
using com.SollaTo.KiwiLog.Model;
using UnityEngine;

namespace com.SollaTo.KiwiLog.Ngui
{
	using KiwiLog = com.SollaTo.KiwiLog.Model.KiwiLog;

	/// <summary>
	/// Class that converts colors to formats that NGUI understands.
	/// </summary>
	public static class NguiColorUtil
	{
		/// <summary>
		/// Closes the most recently opened NGUI colour.
		/// </summary>
		public const string NguiColorEnd = "[-]";
		
		/// <summary>
		/// Converts a Color32 to an NGUI color start symbol.
		/// </summary>
		/// <returns>The to NGUI color start.</returns>
		/// <param name="color">Color.</param>
		public static string Color32ToNguiColorStart (Color32 color)
		{
			// Emits RGBA as two-digit hex; opaque red (255,0,0,255) becomes "[FF0000FF]".
			return string.Format ("[{0:X2}{1:X2}{2:X2}{3:X2}]",
			           color.r,
			           color.g,
			           color.b,
			           color.a);
		}
		
		/// <summary>
		/// Converts any KiwiLog to an NGUI color start, by providing a Color32 delegate.
		/// </summary>
		/// <returns>The to NGUI color start.</returns>
		/// <param name="log">Log.</param>
		/// <param name="kiwiLogColor32">Mapper.</param>
		public static string KiwiLogToNguiColorStart (KiwiLog log, Func <KiwiLog, Color32> kiwiLogColor32)
		{
			// The delegate picks the colour, so callers own the log-to-colour mapping.
			return Color32ToNguiColorStart (kiwiLogColor32.Invoke (log));
		}
	}
}
