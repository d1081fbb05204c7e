namespace com.SollaTo
{
	using UnityEngine;

	/// <summary>
	/// Receives the GameObject the event concerns.
	/// </summary>
	public delegate void GameObjectDelegate(GameObject gameObject);

	/// <summary>
	/// Receives the events of an AbstractCenterListener.
	/// </summary>
	public interface ICenterListenerSubscriber
	{
		/// <summary>
		/// Both methods are called with the GameObject involved.
		/// </summary>
		void OnCentering(GameObject centeringGameObject);
		void OnCentered(GameObject centeredGameObject);
	}

	/// <summary>
	/// Receives the events of an AbstractFocusListener.
	/// </summary>
	public interface IFocusListenerSubscriber
	{
		void OnFocused(GameObject focusedGameObject);
		void OnBlurred(GameObject blurredGameObject);
	}
}
