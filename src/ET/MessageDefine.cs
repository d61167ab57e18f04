/*
 * Names of the events (EventMsgMgr) that carry the game server's replies and the game's own
 * messages.
 */
namespace ET
{
    /// <summary>
    /// Each constant's value is the same text as its name, so code that raises or listens for an
    /// event by the literal string still meets code that uses the constant; change a value and
    /// every literal use of it stops matching.
    /// </summary>
    public static class MessageDefine
    {
        public const string AddPreEcpm = "AddPreEcpm";
        public const string Cashlist = "Cashlist";
        public const string Cashlog = "Cashlog";
        public const string CheckVideoCount = "CheckVideoCount";
        public const string Clearance = "Clearance";
        public const string ClearanceDuiHuan = "ClearanceDuiHuan";
        public const string ClearanceGame = "ClearanceGame";
        public const string Docash = "Docash";
        public const string GetMissionList = "GetMissionList";
        public const string GetSignList = "GetSignList";
        public const string GetSignListRefresh = "GetSignListRefresh";
        public const string GetUpdateBaoDownAddress = "GetUpdateBaoDownAddress";
        public const string GetUserChanel = "GetUserChanel";
        public const string GetValue = "GetValue";
        /// <summary>
        /// Six names share the GiveWeathRedPacket prefix and differ only in their suffix, so using
        /// the constant rather than typing the string keeps one variant from being sent where
        /// another is awaited.
        /// </summary>
        public const string GiveWeathRedPacket = "GiveWeathRedPacket";
        public const string GiveWeathRedPacketByGameOver = "GiveWeathRedPacketByGameOver";
        public const string GiveWeathRedPacketByMeiRiQiPao = "GiveWeathRedPacketByMeiRiQiPao";
        public const string GiveWeathRedPacketByMeiRiQianDao = "GiveWeathRedPacketByMeiRiQianDao";
        public const string GiveWeathRedPacketByMeiRiXingYun = "GiveWeathRedPacketByMeiRiXingYun";
        public const string GiveWeathRedPacketByXingYun = "GiveWeathRedPacketByXingYun";
        public const string InsertGuangGaoEcpm = "InsertGuangGaoEcpm";
        public const string IsDoCash = "IsDoCash";
        public const string LookVideoGetTiLi = "LookVideoGetTiLi";
        public const string MissionCash = "MissionCash";
        public const string PostSign = "PostSign";
        public const string SendTime = "SendTime";
        public const string SetHongBao = "SetHongBao";
        public const string StartHBAnimation = "StartHBAnimation";
        /// <summary>
        /// TiXianCheckVideoCount and TiXianGetValue are names of their own beside CheckVideoCount
        /// and GetValue, and the strings in each pair differ, so an event named by one never
        /// carries the other's name.
        /// </summary>
        public const string TiXianCheckVideoCount = "TiXianCheckVideoCount";
        public const string TiXianGetValue = "TiXianGetValue";
        public const string TiXianPrerious = "TiXianPrerious";
        public const string WXLogin = "WXLogin";
        public const string XianShiGO = "XianShiGO";
        public const string ZhuXiao = "ZhuXiao";
    }
}
