/*
 * Keeps three named records in a dictionary, writes them to one JSON file at start, and lets keys
 * reload, edit or save them. Start adds empty records under "first", "second" and "third" and then
 * saves, so the file exists before any read. R loads each record from the file into an inspector
 * field. C copies those fields into the dictionary and logs its JSON. S copies them and rewrites
 * the file.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System.IO;
using UnityEngine.Networking;

public class test_LitJSON : MonoBehaviour
{
    /// <summary>
    /// Serializable lets Unity show these records in the inspector.
    /// </summary>
    [System.Serializable]
    public struct myDate
    {
        public int Exp;
        public int HP;

        public int Level;
        public int MapID;
        public int MissionCount;
        public int MissionID;
        public string ScriptSign;
    }

    public myDate theFirstPersion_Dates;

    public myDate theSecondPersion_Dates;

    public myDate theThirdPersion_Dates;

    /// <summary>
    /// Serialized as one JSON object whose keys are the three name strings below.
    /// </summary>
    Dictionary<string, myDate> myJsonDates = new Dictionary<string, myDate>();

    string myName_first = "first";
    string myName_second = "second";
    string myName_third = "third";

    // Use this for initialization
    void Start()
    {
        Init_Date(myName_first);
        Init_Date(myName_second);
        Init_Date(myName_third);

        SaveJSONDate(myJsonDates);
    }

    // Update is called once per frame
    void Update()
    {   //r键读取
        if (Input.GetKeyDown(KeyCode.R))
        {
            Debug.Log("Start Read JsonDates:\n");
            theFirstPersion_Dates = ReadJSONDate(myName_first);
            theSecondPersion_Dates = ReadJSONDate(myName_second);
            theThirdPersion_Dates = ReadJSONDate(myName_third);
        }

        //c键重定义
        if (Input.GetKeyDown(KeyCode.C))
        {
            Debug.Log("change JsonDates\n");
            ChangeDate(myName_first, theFirstPersion_Dates);
            ChangeDate(myName_second, theSecondPersion_Dates);
            ChangeDate(myName_third, theThirdPersion_Dates);
        }

        //s键保存
        if (Input.GetKeyDown(KeyCode.S))
        {
            myJsonDates[myName_first] = theFirstPersion_Dates;
            myJsonDates[myName_second] = theSecondPersion_Dates;
            myJsonDates[myName_third] = theThirdPersion_Dates;
            SaveJSONDate(myJsonDates);
        }
    }

    public void Init_Date(string namesID)
    {
        // Add throws on a key already present, so each name can be initialized only once.
        myJsonDates.Add(namesID, new myDate());
    }

    public void ChangeDate(string namesID, myDate nowDates)
    {
        myJsonDates[namesID] = nowDates;
        string strJson = JsonMapper.ToJson(myJsonDates);
        Debug.Log("序列化后的values值：" + strJson);
    }

    public myDate ReadJSONDate(string names)
    {
        //读
        StreamReader sr = File.OpenText("Assets/Data/LitJsonDate.json");
        // The whole file is parsed again on each call, so pressing R parses it three times.
        Dictionary<string, myDate> finalDate = JsonMapper.ToObject<Dictionary<string, myDate>>(sr.ReadToEnd());
        sr.Close(); sr.Dispose();
        Debug.Log("the " + names + " ExpNumber:" + finalDate[names].Exp);
        // A name missing from the file throws KeyNotFoundException here.
        return finalDate[names];
    }

    public void SaveJSONDate(Dictionary<string, myDate> finalDate)
    {
        //存
        string path = "Assets/Data/LitJsonDate.json";
        string strJson = JsonMapper.ToJson(finalDate);
        Debug.Log("序列化后的values值：" + strJson);
        // CreateText replaces any existing file, and the relative path needs an existing
        // Assets/Data folder.
        StreamWriter sw = new FileInfo(path).CreateText();
        sw.WriteLine(strJson);
        sw.Close();
        sw.Dispose();
    }
}
