// Stand-in for the ad mediation SDK: the SDK entry, the ad unit and settings builders, constants and enums.
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public static class ABUAdSDK
    {
        static ABUAdSDK()
        {
            AdSdkStandIn.Install();
        }

        /// <summary>The Java-side ad manager (video and Admob options).</summary>
        public static AndroidJavaObject GetAdManager()
        {
            return new AndroidJavaObject(new MediationAdManager());
        }

        // There is no debug tool, theme, segment or privacy handling to configure in the stand-in.
        public static void LauchVisualDebugTool() { }
        public static void SetUserInfoForSegment(ABUUserInfoForSegment userInfo) { }
        public static void SetThemeStatusIfCan(ABUAdSDKThemeStatus themeStatus) { }
        public static void SetPrivacyConfig(ABUPrivacyConfig config) { }
    }

    /// <summary>An ad unit to load. The stand-in reads only the code id, express flag and ad count;
    /// the other settings only change how a real network renders.</summary>
    public class ABUAdUnit
    {
        public string codeId;
        public bool expressIfCan;
        public int adCount = 1;

        public class Builder
        {
            readonly ABUAdUnit unit = new ABUAdUnit();

            public Builder(int type) { }

            public Builder SetCodeId(string codeId) { unit.codeId = codeId; return this; }
            public Builder SetExpressIfCan(bool express) { unit.expressIfCan = express; return this; }
            public Builder SetAdCount(int count) { unit.adCount = count; return this; }
            public Builder SetImageAcceptedSize(int width, int height) { return this; }
            public Builder SetExpressViewAcceptedSize(int width, int height) { return this; }
            public Builder SetRewardName(string name) { return this; }
            public Builder SetRewardAmount(int amount) { return this; }
            public Builder SetUserID(string userId) { return this; }
            public Builder SetMediaExtra(string extra) { return this; }
            public Builder SetTTVideoOption(AndroidJavaObject option) { return this; }
            public Builder SetAdmobNativeAdOptions(AndroidJavaObject options) { return this; }
            public Builder setCustomData(Dictionary<string, string> customData) { return this; }
            public Builder SetUseExpress2IfCanForGDT(bool use) { return this; }
            public Builder setSplashButtonType(ABUSplashButtonType type) { return this; }
            public Builder setDownloadType(ABUDownloadType type) { return this; }
            public Builder SetAutoRefreshTime(int seconds) { return this; }
            public ABUAdUnit Build() { return unit; }
        }
    }

    public class ABUPrivacyConfig
    {
        public bool limitPersonalAds, canUseLocation, notAdult, limitProgrammaticAds,
            canUsePhoneState, canUseWifiState, canUseWriteExternal;
        public double longitude, latitude;

        public class Builder
        {
            readonly ABUPrivacyConfig config = new ABUPrivacyConfig();

            public Builder SetLimitPersonalAds(bool value) { config.limitPersonalAds = value; return this; }
            public Builder SetCanUseLocation(bool value) { config.canUseLocation = value; return this; }
            public Builder SetLongitude(double value) { config.longitude = value; return this; }
            public Builder SetLatitude(double value) { config.latitude = value; return this; }
            public Builder SetNotAdult(bool value) { config.notAdult = value; return this; }
            public Builder SetLimitProgrammaticAds(bool value) { config.limitProgrammaticAds = value; return this; }
            public Builder SetCanUsePhoneState(bool value) { config.canUsePhoneState = value; return this; }
            public Builder SetCanUseWifiState(bool value) { config.canUseWifiState = value; return this; }
            public Builder SetCanUseWriteExternal(bool value) { config.canUseWriteExternal = value; return this; }
            public ABUPrivacyConfig Build() { return config; }
        }
    }

    public class ABUUserInfoForSegment
    {
        public string userID, channel;
        public int age;
        public Dictionary<string, string> customDataDictionary;

        public class Builder
        {
            readonly ABUUserInfoForSegment info = new ABUUserInfoForSegment();

            public Builder SetUserID(string value) { info.userID = value; return this; }
            public Builder SetChannel(string value) { info.channel = value; return this; }
            /// <summary>
            /// SetSubChannel, SetUserGroup and SetGender here drop their value, and Build carries
            /// none of them, while the SDK's builder records them with the other fields.
            /// </summary>
            public Builder SetSubChannel(string value) { return this; }
            public Builder SetUserGroup(string value) { return this; }
            public Builder SetAge(int value) { info.age = value; return this; }
            public Builder SetGender(ABUUserInfoGender value) { return this; }
            public Builder setCustomDataDictionary(Dictionary<string, string> value) { info.customDataDictionary = value; return this; }
            public ABUUserInfoForSegment Build() { return info; }
        }
    }

    public static class ABUConstantHelper
    {
        public const string ABUShowExtroInfoKeySceneType = "scene_type";
        public const string ABUShowExtroInfoKeySceneDescription = "scene_description";
    }

    public enum ABURitSceneType { ABURitSceneType_game_finish_rewards, BURitSceneType_custom }
    public enum ABUAdSDKThemeStatus { ABUAdSDKThemeStatusNormal, ABUAdSDKThemeStatusNight }
    public enum ABUSplashButtonType { ABUSplashButtonTypeFullScreen, ABUSplashButtonTypeDownloadBar }
    public enum ABUDownloadType { DOWNLOAD_TYPE_NO_POPUP, DOWNLOAD_TYPE_POPUP }
    /// <summary>
    /// These two enums hold one value each here, where the SDK's enums list further networks and
    /// genders.
    /// </summary>
    public enum ABUAdnType { ABUAdnPangle }
    public enum ABUUserInfoGender { ABUUserInfoGenderFemale }
}
