using System.Collections;
using UnityEngine;

namespace com.SollaTo.TPS.NGUI
{
    [RequireComponent(typeof(Animation))]
    public class UIDialogPanel : MonoBehaviour
    {
        public bool forwardToShow = true;
        public bool forwardToHide = true;
        public UIButton uiOkButton;
        public UIButton uiYesButton;
        public UIButton uiNoButton;
        public UILabel uiMessageLabel;
        public UIPanel uiPanelContainer;
        public UIPlayAnimation showAnim;
        public UIPlayAnimation hideAnim;
        public float destroyDelay = 1;

        DialogResponseEventHandler callback;

        /// <summary>
        /// This is serialized so clones made from a template that already subscribed do not add the
        /// handlers again.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        bool didSubscribeToGui;

        public event System.Action<UIDialogPanel> DialogDestroying = delegate { };

        protected virtual void OnEnable()
        {
            if (!didSubscribeToGui)
            {
                uiOkButton.onClick.Add(new EventDelegate(OnOkButtonClicked));
                uiYesButton.onClick.Add(new EventDelegate(OnYesButtonClicked));
                uiNoButton.onClick.Add(new EventDelegate(OnNoButtonClicked));
                // Both hideAnim finishing and the delay coroutine call DestroyNow, whichever comes
                // first; destroying twice is allowed by Unity.
                hideAnim.onFinished.Add(new EventDelegate(DestroyNow));
                didSubscribeToGui = true;
            }
        }

        /// <summary>
        /// The controller relies on this to drop the dialog and hide the dim when it was the last
        /// one.
        /// </summary>
        protected virtual void OnDestroy()
        {
            DialogDestroying(this);
        }

        void OnNoButtonClicked()
        {
            if (callback != null)
            {
                callback(false);
            }
            Close();
        }

        void OnYesButtonClicked()
        {
            if (callback != null)
            {
                callback(true);
            }
            Close();
        }

        void OnOkButtonClicked()
        {
            // OK reports true to the same callback signature as Yes.
            if (callback != null)
            {
                callback(true);
            }
            Close();
        }

        IEnumerator WaitAndDestroy()
        {
            yield return new WaitForSeconds(destroyDelay);
            DestroyNow();
        }

        public void Close()
        {
            // Cleared first so Escape or a second click during the hide animation does not call it
            // again.
            callback = null;
            hideAnim.Play(forwardToHide, false);
            StartCoroutine(WaitAndDestroy());
        }

        public void DestroyNow()
        {
            Destroy(gameObject);
        }

        public void ShowDialog(string message, DialogResponseEventHandler callback, int panelDepth)
        {
            this.callback = callback;
            uiMessageLabel.text = message;
            uiPanelContainer.depth = panelDepth;
            uiOkButton.gameObject.SetActive(false);
            uiYesButton.gameObject.SetActive(true);
            uiNoButton.gameObject.SetActive(true);

            showAnim.Play(forwardToShow, false);
        }

        public void ShowAlert(string message, int panelDepth, DialogResponseEventHandler callback = null)
        {
            this.callback = callback;
            uiMessageLabel.text = message;
            uiPanelContainer.depth = panelDepth;
            uiOkButton.gameObject.SetActive(true);
            uiYesButton.gameObject.SetActive(false);
            uiNoButton.gameObject.SetActive(false);

            showAnim.Play(forwardToShow, false);
        }
    }
}
