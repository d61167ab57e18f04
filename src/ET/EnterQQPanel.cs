/*
 * The "join the QQ group" popup of the main screen. ShowQQLoad shows the player's group number
 * (qq_group, from the server's last reply); the close button hides it and resumes the game, the
 * enter button asks the phone to open the group.
 */
using UnityEngine;

namespace ET
{
    public class EnterQQPanel : MonoBehaviour
    {
        private void Awake()
        {
            UIEventListener.Get(transform.Find("Panel/CloseBtn").gameObject).onClick = CloseBtnOnClick;
            UIEventListener.Get(transform.Find("Panel/EnterBtn").gameObject).onClick = EnterBtnOnClick;
        }

        /// <summary>
        /// isTiXian: opened by the withdrawal flow (true) or by the main screen's button (false).
        /// </summary>
        public void ShowQQLoad(bool isTiXian = true)
        {
            AndroidUnity.au.RequestServer("uploadLog", "", isTiXian ? "log=提现弹出加群界面" : "log=主界面弹出加群界面", true);
            transform.Find("Panel/Label").GetComponent<UILabel>().text = GlobalOperate.GetUserData("qq_group");
            transform.Find("Panel").gameObject.SetActive(true);
        }

        public void CloseBtnOnClick(GameObject go)
        {
            transform.Find("Panel").gameObject.SetActive(false);
            MainGameUI.instance.SetCorResume();
        }

        private void EnterBtnOnClick(GameObject go)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidUnity.au.GetAndroidJO().CallStatic("JoinQQGroup", GlobalOperate.GetUserData("qq_group"));
            }
        }
    }
}
