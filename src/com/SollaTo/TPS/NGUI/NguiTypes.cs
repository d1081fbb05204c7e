namespace com.SollaTo.TPS.NGUI
{
	public delegate void VoidDelegate();

	public delegate void DialogResponseEventHandler(bool response);

	/// <summary>
	/// Receives the events of an OnFocusInnerListener.
	/// </summary>
	public interface IOnFocusInnerListenerSubscriber
	{
		void OnFocused();
		void OnBlured();
	}

	/// <summary>
	/// How NguiExtensions.Set leaves a button.
	/// </summary>
	public enum ButtonEnableMode
	{
		/// <summary>
		/// Unity serializes enums as ints, so reordering these changes stored values.
		/// </summary>
		EnableButton,
		DisableButton,
		DeactivateGameObject
	}
}
