using System.Collections.Generic;
using com.SollaTo.Framework;

namespace com.SollaTo.TPS.NGUI
{
    using UnityEngine;

    [RequireComponent(typeof (UIPanel), typeof (UITweener))]
    public class KiwiNguiPanel : MonoBehaviour
    {
        public UIButton[] uiButtons;
        /// <summary>
        /// Built once in Awake from uiButtons, so buttons added to the array later are not
        /// affected.
        /// </summary>
        UIColliderBasedButton[] uiColliderBasedButtons;
        public bool tweenForwardToShow = true;
        public UITweener[] tweeners = new UITweener[0];

        protected virtual void Awake()
        {
            uiColliderBasedButtons = UIColliderBasedButton.FromUIButtons(uiButtons);
        }

        /// <summary>
        /// Collider disabling, in addition to the Disabled state, stops hidden buttons from
        /// receiving touches.
        /// </summary>
        public void Hide()
        {
            tweeners.TweenHide(tweenForwardToShow);
            UIColliderBasedButton.SetEnabled(uiColliderBasedButtons, false);
        }

        public void Show()
        {
            tweeners.TweenShow(tweenForwardToShow);
            UIColliderBasedButton.SetEnabled(uiColliderBasedButtons, true);
        }

        /// <summary>
        /// Wraps a button with its optional 3D and 2D colliders so both can be toggled together;
        /// either one may be null.
        /// </summary>
        class UIColliderBasedButton
        {

            public UIColliderBasedButton(UIButton uiButton)
            {
                UIButton = uiButton;
                Collider = uiButton.GetComponent<Collider>();
                Collider2D = uiButton.GetComponent<Collider2D>();
            }

            public UIButton UIButton
            {
            	get;
            	private set;
            }

            public Collider Collider
            {
            	get;
            	private set;
            }

            public Collider2D Collider2D
            {
            	get;
            	private set;
            }

            public void Disable()
            {
                // Sets the visual state; the colliders are what actually stop input.
                UIButton.state = UIButtonColor.State.Disabled;
                if (Collider != null)
                {
                    Collider.enabled = false;
                }
                if (Collider2D != null)
                {
                    Collider2D.enabled = false;
                }
            }

            public void Enable()
            {
                UIButton.state = UIButtonColor.State.Normal;
                if (Collider != null)
                {
                    Collider.enabled = true;
                }
                if (Collider2D != null)
                {
                    Collider2D.enabled = true;
                }
            }

            /// <summary>
            /// Returns one wrapper per button in order; an empty input gives an empty array, and a
            /// null array throws.
            /// </summary>
            public static UIColliderBasedButton[] FromUIButtons(IEnumerable<UIButton> uiButtons)
            {
                var result = new List<UIColliderBasedButton>();

                foreach (var uiButton in uiButtons)
                {
                    result.Add(new UIColliderBasedButton(uiButton));
                }

                return result.ToArray();
            }

            public static void SetEnabled(IEnumerable<UIColliderBasedButton> buttons, bool value)
            {
                foreach (var uiColliderBasedButton in buttons)
                {
                    if (value)
                    {
                        uiColliderBasedButton.Enable();
                    }
                    else
                    {
                        uiColliderBasedButton.Disable();
                    }
                }
            }
        }
    }
}
