/*
 * The data of the rewarded video being watched: the point (which reward it pays), the key from
 * getValue, the ad's ecpm, network and timing data, and the red packet it earned. The server
 * gets it in sendTime / insertGuangGaoEcpm / giveWeathRedPacket. Also the 10 s withdrawal
 * cool-down.
 */
namespace ET
{
    /// <summary>
    /// Video points (VideoInfo.videoPoint) the code names.
    /// </summary>
    public enum CallVideoSourceType
    {
        TYPE_DOCASH = 3, //提现视频
    }

    public static class VideoInfo
    {
        /// <summary>
        /// Which reward the video pays: 0 bubble, 1 stamina, 2 speed-up/water/harvest, 3 withdrawal,
        /// 4 sign-in, 5 lucky wheel, 6/8/9 daily tasks, 7 level cleared; -1 none.
        /// </summary>
        public static int videoPoint = -1;
        public static string video_point = "";
        public static string key = "";
        public static string mCpm = "";
        public static string ecpm = "";
        public static string guanggao_type = "";
        public static string aid = "";
        public static string qid = "";
        public static string id = "";
        public static string hongBaoId = "";
        public static string is_low = "";
        public static string pkg = "";
        public static string reqBiddingType = "";
        public static string requestId = "";
        public static string platformName = "";
        public static string timer_start = "";
        public static string timer_end = "";
        public static string show_stime = "";
        public static string show_etime = "";
        /// <summary>
        /// End of the last video, ms since 1970; the ad cool-downs count from it.
        /// </summary>
        public static long show_etime_point = 0;
        public static long video_time = 0;
        public static int isOnClick = 0;
        public static int is_jump = 0;
        public static int rewardVerify = 0;
        static long tiXianTime = 0;

        public static void SetVideoPoint(int p)
        {
            videoPoint = p;
            video_point = p.ToString();
        }

        public static int GetVideoPoint()
        {
            return videoPoint;
        }

        public static string GetVideoPointByString()
        {
            return video_point;
        }

        /// <summary>
        /// After timer_start and timer_end are set: the video's length in seconds, and the end
        /// time the cool-downs count from.
        /// </summary>
        public static void SetTimerEnd()
        {
            video_time = (long.Parse(timer_end) - long.Parse(timer_start)) / 1000;
            show_etime_point = long.Parse(timer_end);
        }

        /// <summary>
        /// Clears one video's data; key, mCpm and show_etime_point stay.
        /// </summary>
        public static void SetClear()
        {
            videoPoint = -1;
            video_point = "";
            ecpm = "";
            aid = "";
            qid = "";
            id = "";
            hongBaoId = "";
            is_low = "";
            pkg = "";
            reqBiddingType = "";
            requestId = "";
            platformName = "";
            timer_start = "";
            timer_end = "";
            show_stime = "";
            show_etime = "";
            video_time = 0;
            isOnClick = 0;
            is_jump = 0;
            rewardVerify = 0;
        }

        public static void SetTiXianTime()
        {
            tiXianTime = long.Parse(GlobalOperate.GetTimeStampLong());
        }

        /// <summary>
        /// True when a withdrawal may start: never tried, or 10 s since the last try.
        /// </summary>
        public static bool GetTiXianCD()
        {
            return tiXianTime == 0 || long.Parse(GlobalOperate.GetTimeStampLong()) - tiXianTime >= 10000;
        }

        /// <summary>
        /// Whole seconds left of the withdrawal cool-down.
        /// </summary>
        public static int GetTiXianWaitTime()
        {
            return (int)((tiXianTime + 10000 - long.Parse(GlobalOperate.GetTimeStampLong())) / 1000);
        }
    }
}
