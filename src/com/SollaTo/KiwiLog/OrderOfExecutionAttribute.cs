using System;

namespace com.SollaTo.KiwiLog
{
	/// <summary>
	/// The script execution order a class needs; lower runs first. Data only: it is not applied.
	/// </summary>
	public class OrderOfExecutionAttribute : Attribute
	{
		/// <summary>
		/// order is set only through the constructor; message can be given as a named argument.
		/// </summary>
		public readonly int order;
		public string message;

		public OrderOfExecutionAttribute (int order)
		{
			this.order = order;
		}
	}
}
