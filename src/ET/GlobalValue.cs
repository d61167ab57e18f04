/*
 * Field names of the game server's replies.
 */
namespace ET
{
    public static class GlobalValue
    {
        public const string s_Msg_errcode = "errcode";
        public const string s_Msg_errmsg = "errmsg";
        public const string s_Msg_show_qq = "show_qq";
        public const string s_Msg_qq_group = "qq_group";
    }
}
