/*
 * Reads values out of the game server's JSON replies (LitJson). Values come back as text: a
 * string as it is, null as "", an object or array as JSON, anything else as its ToString. A
 * missing key reads as "-1", which the callers test for.
 */
using System.Collections.Generic;
using LitJson;

namespace ET
{
    public static class JsonOperation
    {
        /// <summary>
        /// The top-level value of key as text, "-1" when absent.
        /// </summary>
        public static string GetJsonData(string json, string key)
        {
            return GetText(JsonMapper.ToObject(json), key);
        }

        /// <summary>
        /// The top-level value of key, null when absent.
        /// </summary>
        public static JsonData GetJsonDataByKey(string json, string key)
        {
            JsonData data = JsonMapper.ToObject(json);
            return data != null && data.IsObject && data.ContainsKey(key) ? data[key] : null;
        }

        /// <summary>
        /// The value of key inside "data" as text, "-1" when absent.
        /// </summary>
        public static string GetJsonDataForDataKey(string json, string key)
        {
            return GetJsonDataForKeyByKey(json, "data", key);
        }

        /// <summary>
        /// The value of key2 inside key1 as text, "-1" when absent.
        /// </summary>
        public static string GetJsonDataForKeyByKey(string json, string key1, string key2)
        {
            JsonData data = GetJsonDataByKey(json, key1);
            return data == null ? "-1" : GetText(data, key2);
        }

        /// <summary>
        /// One dictionary for each item of the array under key, holding those of the fields the
        /// item has, as text. Empty when there is no array.
        /// </summary>
        public static List<Dictionary<string, string>> GetJsonDataForArray(string json, string key, params string[] fields)
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
            JsonData array = GetJsonDataByKey(json, key);
            if (array == null || !array.IsArray)
            {
                return list;
            }
            for (int i = 0; i < array.Count; i++)
            {
                JsonData item = array[i];
                Dictionary<string, string> dic = new Dictionary<string, string>();
                for (int j = 0; j < fields.Length; j++)
                {
                    if (item != null && item.IsObject && item.ContainsKey(fields[j]))
                    {
                        dic.Add(fields[j], ToText(item[fields[j]]));
                    }
                }
                list.Add(dic);
            }
            return list;
        }

        static string GetText(JsonData data, string key)
        {
            if (data == null || !data.IsObject || !data.ContainsKey(key))
            {
                return "-1";
            }
            return ToText(data[key]);
        }

        internal static string ToText(JsonData value)
        {
            if (value == null)
            {
                return "";
            }
            if (value.IsString)
            {
                return (string)value;
            }
            if (value.IsObject || value.IsArray)
            {
                return value.ToJson();
            }
            return value.ToString();
        }
    }
}
