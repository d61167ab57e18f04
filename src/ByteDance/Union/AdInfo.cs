/*
 * The project's ad settings: the app id and ad unit ids given to the ad mediation SDK, and the
 * per-network keys under which the rewarded video's custom data is sent.
 */
namespace ByteDance.Union
{
    public static class AdInfo
    {
        public const string AppID = "5100001";
        /// <summary>Rewarded video.</summary>
        public const string JL = "951000001";
        /// <summary>Interstitial (bottom).</summary>
        public const string CP = "951000002";
        /// <summary>Interstitial (full screen).</summary>
        public const string CQP = "951000003";
        /// <summary>Splash.</summary>
        public const string KP = "951000004";
        /// <summary>Banner.</summary>
        public const string BN = "951000005";
        /// <summary>Native feed.</summary>
        public const string XX = "951000006";

        public const string CUSTOM_DATA_KEY_ADMOB = "admob";
        public const string CUSTOM_DATA_KEY_GDT = "gdt";
        public const string CUSTOM_DATA_KEY_KS = "ks";
        public const string CUSTOM_DATA_KEY_BAIDU = "baidu";
        public const string CUSTOM_DATA_KEY_SIGMOB = "sigmob";
        public const string CUSTOM_DATA_KEY_KLEVIN = "klevin";
        public const string CUSTOM_DATA_KEY_MINTEGRAL = "mintegral";
    }
}
