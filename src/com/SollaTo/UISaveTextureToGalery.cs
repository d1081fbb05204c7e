using com.SollaTo.Framework;
using com.SollaTo.TPS.NGUI;
using UnityEngine;

namespace com.SollaTo
{
    public class UISaveTextureToGalery : MonoBehaviour
    {
        public string imageNameLocalizationKey = "screenshot";
        public UIButton uiSaveButton;
        public UITexture uiTextureProvider;
        public bool useDateTime = true;
        public bool nativeNotificationOnComplete = true;
        public string successNotificationMessage = "Image saved!";
        public string failNotificationMessage = "Couldn't save image :'(";

        private EventDelegate saveDelegate;

        protected virtual void Start()
        {
            saveDelegate = new EventDelegate(OnSaveButtonPressed);

            uiSaveButton.AddOnceToOnClick(saveDelegate);

            // This is a static event, so it must be unsubscribed in OnDestroy; otherwise a
            // destroyed component would still receive save results.
            UnifiedGalery.ImageSaved += OnImageSaved;

        }
        protected virtual void OnDestroy()
        {
            UnifiedGalery.ImageSaved -= OnImageSaved;
        }

        void OnSaveButtonPressed()
        {
            UnifiedGalery.SaveToGalery(uiTextureProvider.mainTexture, FormatedImageName);
        }

        /// <summary>
        /// Builds the gallery file name, e.g. "screenshot 2020-01-31 14.05.09" when useDateTime is
        /// on.
        /// </summary>
        public string FormatedImageName
        {
            get
            {
                string localizedBase = Localization.Get(imageNameLocalizationKey);
                // An empty lookup falls back to the "screenshot" text and leaves the key as set.
                if (string.IsNullOrEmpty(localizedBase))
                {
                    localizedBase = Localization.Get("screenshot");
                }
                return useDateTime
                           ? string.Format("{0} {1}", localizedBase, System.DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss"))
                           : localizedBase;
            }
        }
        
        /// <summary>
        /// The toast is shown for every save result raised by the gallery, including saves started
        /// by other components.
        /// </summary>
        void OnImageSaved(UnifiedGalery.UnifiedGalerySaveResult result)
        {
            if (nativeNotificationOnComplete)
            {
                AndroidToast.ShowToastNotification(result.isSuccess ? successNotificationMessage : failNotificationMessage);
            }
        }
    }
}
