using System;
using UnityEngine;

namespace com.SollaTo.KiwiLog.Model
{
	/// <summary>
	/// The colour the widget prints a tag in.
	/// </summary>
	[Serializable]
	public class TagColorMap
	{
		/// <summary>
		/// Serializable, so Unity shows and saves both fields in the inspector.
		/// </summary>
		public string tag;
		public Color color;
	}
}
