/*
 * The banner ad at the bottom of the main screen, on "UI Root". Panels close it while they are
 * open and show it again when they close; isShowBanner is the flag GlobalOperate.canShowBanner
 * reports (a banner that appears while it is off is closed at once).
 */
using System.Collections;
using UnityEngine;
using ByteDance.Union;

namespace ET
{
    public class BannerAdMng : MonoBehaviour
    {
        public static BannerAdMng Instance;
        public static bool isShowBanner = false;

        private Coroutine delayShow;

        private void Awake()
        {
            Instance = this;
        }

        public static void ShowBanner()
        {
            isShowBanner = true;
            Singeton<AdFunctionScript>.Instance.FunctionDispatch("banner_load_show");
        }

        /// <summary>
        /// Also cancels a pending ShowBannerDelay.
        /// </summary>
        public static void CloseBanner()
        {
            isShowBanner = false;
            ABUBannerAd.CloseBannerAd();
            if (Instance != null && Instance.delayShow != null)
            {
                Instance.StopCoroutine(Instance.delayShow);
                Instance.delayShow = null;
            }
        }

        /// <summary>
        /// The player closed the banner: it comes back 30 s later unless CloseBanner runs first.
        /// </summary>
        public void ShowBannerDelay()
        {
            if (delayShow != null)
            {
                StopCoroutine(delayShow);
            }
            delayShow = StartCoroutine(ShowBannerLater());
        }

        private IEnumerator ShowBannerLater()
        {
            yield return new WaitForSeconds(30f);
            delayShow = null;
            ShowBanner();
        }
    }
}
