/*
 * Fills one cash-out amount option from a server record and uploads a log line when the player
 * selects it. Show copies price and id out of the record. For types 1 and 2 it also draws the
 * remaining-uses badge and the price label, clears the UIToggle, activates the object and hooks
 * the toggle's change event. The two hooks differ only in which log text they upload.
 */
using System.Collections.Generic;
using UnityEngine;
namespace ET
{
    public class ScriptValue : MonoBehaviour
    {
        public float value_float = 0;
        public string value_string;
        public bool value_bool = false;
        public int value_int = 0;
        public Dictionary<string, string> dic;
        /// <summary>
        /// Stays -1 until Show runs; only types 1 and 2 get a display and a selection hook.
        /// </summary>
        public int type = -1;
        public string value_id = "";

        // Use this for initialization
        void Start()
        {

        }
        /// <summary>
        /// dic must hold "price" and "id", or the indexer throws KeyNotFoundException. Types 1 and
        /// 2 also need a numeric "limit". Any other type only stores the values and leaves the
        /// display untouched.
        /// </summary>
        public void Show(Dictionary<string, string> dic, int type)
        {
            this.dic = dic;
            this.type = type;
            value_string = dic["price"];
            value_id = dic["id"];
            if (type == 1)
            {
                // A limit of -1 gets the unlimited badge. Any other number, e.g. 3, gets the other
                // sprite and a label saying three uses remain. int.Parse throws on a non-numeric
                // limit.
                int limit_num = int.Parse(this.dic["limit"]);
                if (limit_num == -1)
                {
                    this.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "形状 2";
                    this.transform.Find("Sprite/Label").GetComponent<UILabel>().text = "无限制";
                }
                else
                {
                    this.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "形状 3";
                    this.transform.Find("Sprite/Label").GetComponent<UILabel>().text = "剩余" + limit_num.ToString() + "次";
                }
                this.transform.Find("Label").GetComponent<UILabel>().text = dic["price"] + "元";
                // Resetting to false before activating makes every reused option start unselected.
                this.gameObject.GetComponent<UIToggle>().value = false;
                this.gameObject.SetActive(true);
                // The handler is added only when the change list is empty, so calling Show again
                // on a reused option neither stacks a second handler nor logs twice.
                if (this.gameObject.GetComponent<UIToggle>().onChange == null)
                {
                    EventDelegate.Add(this.gameObject.GetComponent<UIToggle>().onChange, OnCheckStatusChange1);

                }
                else if (this.gameObject.GetComponent<UIToggle>().onChange.Count <= 0)
                {
                    EventDelegate.Add(this.gameObject.GetComponent<UIToggle>().onChange, OnCheckStatusChange1);
                }

            }
            else if (type == 2)
            {
                int limit_num = int.Parse(this.dic["limit"]);
                if (limit_num == -1)
                {
                    this.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "形状 2";
                    this.transform.Find("Sprite/Label").GetComponent<UILabel>().text = "无限制";
                }
                else
                {
                    this.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "形状 3";
                    this.transform.Find("Sprite/Label").GetComponent<UILabel>().text = "剩余" + limit_num.ToString() + "次";
                }
                this.transform.Find("Label").GetComponent<UILabel>().text = dic["price"] + "元";
                this.gameObject.GetComponent<UIToggle>().value = false;
                this.gameObject.SetActive(true);
                if (this.gameObject.GetComponent<UIToggle>().onChange == null)
                {
                    EventDelegate.Add(this.gameObject.GetComponent<UIToggle>().onChange, OnCheckStatusChange2);

                }
                else if (this.gameObject.GetComponent<UIToggle>().onChange.Count <= 0)
                {
                    EventDelegate.Add(this.gameObject.GetComponent<UIToggle>().onChange, OnCheckStatusChange2);
                }
            }
        }
        /// <summary>
        /// Runs on every toggle change, on and off. Only a change to selected while type is still 1
        /// uploads a log, and that log carries the shown price text.
        /// </summary>
        private void OnCheckStatusChange1()
        {
            if (this.gameObject.GetComponent<UIToggle>().value)
            {
                if (type == 1)
                {
                    AndroidUnity.au.RequestServer("uploadLog", "", "log=提现界面提现选中" + this.transform.Find("Label").GetComponent<UILabel>().text, true);
                }
            }
        }
        /// <summary>
        /// Same pattern for type 2 options, with a differently worded log line.
        /// </summary>
        private void OnCheckStatusChange2()
        {
            if (this.gameObject.GetComponent<UIToggle>().value)
            {
                if (type == 2)
                {
                    AndroidUnity.au.RequestServer("uploadLog", "", "log=提现界面试玩提现选中" + this.transform.Find("Label").GetComponent<UILabel>().text, true);
                }
            }
        }
        // Update is called once per frame
        void Update()
        {

        }
    }
}
