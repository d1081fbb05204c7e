/*
 * Takes a screenshot through the Screenshot singleton, passing callbacks that show the watermark,
 * hide it again, and handle the result. On success the texture goes into the preview, sized to the
 * anchor widget, and the animator trigger is set. A button assigned in the inspector is wired to
 * this in Start.
 */
using com.SollaTo;
using UnityEngine;

namespace com.SollaTo
{
	public class UIScreenshotWidget : MonoBehaviour
	{
		public Animator 		screenshotAnimator;
		public string         	screenshotAnimatorTrigger;
		public UITexture 		screenshotPreview;
		public UIWidget 		screenshotPreviewAnchors; // controls the size & position of the texture with dynamic anchors
		public bool           	saveToFile;
		public bool			  	destroyTextureAfterUsing;
		public UIButton         uiTakeScreenshotButton;
		public UIWidget         watermark;

		public bool activateGameObjectOfWatermark;

		protected virtual void Start()
		{
			if (uiTakeScreenshotButton != null)
			{
				uiTakeScreenshotButton.onClick.Add(new EventDelegate(TakeScreenshot));
			}
		}

		[ContextMenu("Take Screenshot")]
		public void TakeScreenshot()
		{
			System.Action<Texture2D> onSuccess = delegate(Texture2D texture)
			{
				screenshotPreview.mainTexture = texture;
				// The size comes from the anchor widget, not from the texture's own dimensions.
				screenshotPreview.width = screenshotPreviewAnchors.width;
				screenshotPreview.height = screenshotPreviewAnchors.height;

				screenshotAnimator.SetTrigger (screenshotAnimatorTrigger);
			};

			System.Action beforeTaking = delegate()
			{
				if (watermark != null)
				{
					// The GameObject is switched only when activateGameObjectOfWatermark is set;
					// otherwise only enabled and alpha change.
					if (activateGameObjectOfWatermark)
					{
						watermark.gameObject.SetActive(true);
					}
					watermark.enabled = true;
					watermark.alpha   = 1f;
				}
			};

			// Leaves the watermark hidden after a capture, whatever its state before.
			System.Action afterTaking = delegate ()
			{
				if (watermark != null)
				{
					if (activateGameObjectOfWatermark)
					{
						watermark.gameObject.SetActive(false);
					}
					watermark.enabled = false;
					watermark.alpha   = 0f;
				}
			};

			MonoBehaviourSingleton<com.sollato.Screenshot>.Instance.Take(saveToFile, destroyTextureAfterUsing, onSuccess, beforeTaking, afterTaking);
		}
	}
}
