using System.Collections.Generic;
using com.SollaTo.Framework;
using UnityEngine;

namespace com.SollaTo.TPS.NGUI
{
    public class UIDialogController : MonoBehaviour
    {
        public UIDialogPanel dialogPanelTemplate;
        public UIPanel dialogsContainer;
        List<UIDialogPanel> activeDialogs = new List<UIDialogPanel>();
        public KeyCode closeWindowKey = KeyCode.Escape;
        public Animator dimAnimator;
        public string showDimAnim;
        public string hideDimAnim;

        protected void Awake()
        {
            dialogPanelTemplate.gameObject.SetActive(false);
        }

        /// <summary>
        /// The key closes only the newest dialog, the last one added.
        /// </summary>
        protected virtual void Update()
        {
            if (Input.GetKeyUp(closeWindowKey) && activeDialogs.Count > 0)
            {
                activeDialogs[activeDialogs.Count - 1].Close();
            }

        }

        /// <summary>
        /// One above the highest open dialog or the container; e.g. a container at 5 with dialogs
        /// at 6 and 7 gives 8.
        /// </summary>
        protected int NewDialogPanelDepth
        {
            get
            {
                int maxCurrentDepth = dialogsContainer.depth;

                foreach (var dialog in activeDialogs)
                {
                    if (dialog.uiPanelContainer.depth > maxCurrentDepth)
                    {
                        maxCurrentDepth = dialog.uiPanelContainer.depth;
                    }
                }

                return maxCurrentDepth + 1;
            }
        }

        public void ShowDialog(string message, DialogResponseEventHandler callback)
        {
            var newDialog = AddDialog();
            // The depth is read after AddDialog, so the new dialog is in the list with its
            // template depth included.
            newDialog.ShowDialog(message, callback, NewDialogPanelDepth);
            newDialog.DialogDestroying += OnDialogDestroying;
        }

        public void ShowAlert(string message, DialogResponseEventHandler callback = null)
        {
            var newDialog = AddDialog();
            newDialog.ShowAlert(message, NewDialogPanelDepth, callback);
            newDialog.DialogDestroying += OnDialogDestroying;
        }

        UIDialogPanel AddDialog()
        {
            var newDialog = ObjectExtensions.Instantiate<UIDialogPanel>(dialogPanelTemplate);
            // The copy goes under the template's parent, not dialogsContainer.
            newDialog.transform.parent = dialogPanelTemplate.transform.parent;
            newDialog.transform.CopyLocalTransforms(dialogPanelTemplate.transform);
            newDialog.gameObject.SetActive(true);

            // The dim shows only when the first dialog opens and hides when the last one is
            // destroyed.
            if (activeDialogs.Count <= 0)
            {
                dimAnimator.SetTrigger(showDimAnim);
            }

            activeDialogs.Add(newDialog);
            return newDialog;
        }
    
        void OnDialogDestroying(UIDialogPanel panel)
        {
            activeDialogs.Remove(panel);

            if (activeDialogs.Count <= 0)
            {
                dimAnimator.SetTrigger(hideDimAnim);
            }
        }
    }
}
