/*
 * Copies textureProvider's main texture onto this object's UITexture, on enable when copyOnEnable
 * is set or from the context menu. Awake fills in an unassigned uiTexture, and Unity runs it
 * before OnEnable.
 */
using UnityEngine;

namespace com.SollaTo
{
	[RequireComponent(typeof(UITexture))]
	public class UITextureCopier : MonoBehaviour 
	{
		public UITexture textureProvider;
		[SerializeField] private UITexture uiTexture; 
		public bool copyOnEnable;

		protected virtual void OnEnable()
		{
			if (copyOnEnable)
			{
				CopyFrom ();
			}
		}

		public void Awake()
		{
			if (uiTexture == null)
			{
				uiTexture = GetComponent<UITexture>();
			}
		}

		[ContextMenu("Copy texture")]
		public void CopyFrom()
		{
			uiTexture.mainTexture = textureProvider.mainTexture;
		}
	}
}
