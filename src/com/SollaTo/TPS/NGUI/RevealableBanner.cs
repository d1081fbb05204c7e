using com.SollaTo.Framework.TPS.NGUI;
using UnityEngine;

namespace com.SollaTo.TPS.NGUI
{ 
    public class RevealableBanner : MonoBehaviour
    {
        public delegate void RevealableBannerEventHandler(RevealableBanner banner);

        public event RevealableBannerEventHandler BannerRevealed = delegate { };
        public event RevealableBannerEventHandler BannerConcealed = delegate { };
        public event RevealableBannerEventHandler BannerDestroying = delegate { };

        public RevealableBannerController bannerController;
        protected bool isRevealed;
        public UIButton uiButton;

        /// <summary>
        /// This is serialized so a copy made with Instantiate keeps the flag and does not add a
        /// second click handler to the button it already has.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        bool didSubscribe;
        public UIPlayAnimationsProxy revealAnimations;
        public UIPlayAnimationsProxy concealAnimations;
        public UIDynamicGrid dynamicGrid;

        protected virtual void OnDestroy()
        {
            BannerDestroying(this);
        }

        protected virtual void Awake()
        {
            if (!didSubscribe)
            {
                uiButton.onClick.Add(new EventDelegate(OnRevealButtonClicked));
                didSubscribe = true;
            }

            // The controller ignores duplicates, so registering again is harmless.
            bannerController.AddBanner(this);
        }

        void OnRevealButtonClicked()
        {
            if (!isRevealed)
            {
                // The grid layout is changed before the animation so the reveal space opens
                // together with it.
                dynamicGrid.RepositionWithDummy();
                Reveal();
            }
            else
            {
                dynamicGrid.RepositionWithoutDummy();
                Conceal();
            }
        }

        /// <summary>
        /// The event is raised before isRevealed changes, so the controller may conceal another
        /// banner while this one is still flagged as hidden.
        /// </summary>
        public virtual void Reveal()
        {
            revealAnimations.PlayNow();
            BannerRevealed(this);
            isRevealed = true;
        }

        public virtual void Conceal()
        {
            concealAnimations.PlayNow();
            BannerConcealed(this);
            isRevealed = false;
        }
    }
}
