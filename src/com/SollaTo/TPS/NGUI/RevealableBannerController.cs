using System.Collections.Generic;

namespace com.SollaTo.TPS.NGUI 
{
    public class RevealableBannerController : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Holds at most one revealed banner; revealing another conceals the previous one.
        /// </summary>
        RevealableBanner revealedBanner;
        readonly List<RevealableBanner> banners = new List<RevealableBanner>();

        public void AddBanner(RevealableBanner banner)
        {
            if (!banners.Contains(banner))
            {
                banners.Add(banner);
                banner.BannerRevealed += OnBannerRevealed;
                banner.BannerConcealed += OnBannerConcealed;
                banner.BannerDestroying += OnBannerDestroying;
            }
        }

        /// <summary>
        /// Clears only the list; if the destroyed banner was the revealed one, revealedBanner still
        /// points to it.
        /// </summary>
        void OnBannerDestroying(RevealableBanner banner)
        {
            banners.Remove(banner);
        }

        void OnBannerConcealed(RevealableBanner banner)
        {
            if (banner == revealedBanner)
            {
                revealedBanner = null;
            }
        }

        /// <summary>
        /// A repeated reveal of the same banner does not conceal itself.
        /// </summary>
        void OnBannerRevealed(RevealableBanner banner)
        {
            if (revealedBanner != null && banner != revealedBanner)
            {
                revealedBanner.Conceal();
            }

            revealedBanner = banner;
        }
    }
}
