/*
 * Runs a timed find-the-items round and a five-slot "DingDang" order tracker on an NGUI panel.
 * StartBtnOnClick picks ten distinct slots out of thirty and gives each of the ten items a random
 * atlas and sprite. It flies the items in with DOTween, picks four of them as targets and starts
 * the 60-second GameTimeEvent coroutine. gameIsStart (0 or 3 idle, 1 setting up, 2 running) is
 * checked before a round or a claim starts, and corState holds or releases the timer. The level,
 * the point total and the per-user orders persist in PlayerPrefs, the orders as one dash-separated
 * string of twenty numbers.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ET;
using ByteDance.Union;
using DG.Tweening;
using UnityEngine;

public class MainGameUI : MonoBehaviour
{

    /// <summary>
    /// Assigned at the end of Awake, after every child lookup has succeeded, so other classes can
    /// reach the panel.
    /// </summary>
    public static MainGameUI instance;

    /// <summary>
    /// Set in the Inspector; an item's atlasIndex and the atlas indexes stored in orders are
    /// positions in this array.
    /// </summary>
    public UIAtlas[] atlases;

    /// <summary>
    /// Built in Awake from GetAtlasCName, one label per atlas and in the same order.
    /// </summary>
    public string[] atlasNames;

    /// <summary>
    /// The four targets of the current round. They are fresh GoodsData copies, so setting isFind
    /// here does not touch the data given to the items.
    /// </summary>
    public List<GoodsData> findList;

    public UIButton lingQuBtn;

    /// <summary>
    /// A holds the ten clickable items and P the thirty slot markers whose positions the items
    /// take. Awake refills both by child path, replacing any Inspector values.
    /// </summary>
    public GameObject[] A;
    public GameObject[] P;
    /// <summary>
    /// anim[i] is the flying object paired with item A[i]. It crosses from startV3[i] to its item's
    /// slot and then on to endV3[i].
    /// </summary>
    public GameObject[] anim;
    public Vector3[] startV3;
    public Vector3[] endV3;


    public GameObject playerHelpPanel;

    public UIButton playerHelpBtn;

    public UIButton closeBtn;

    public UIButton closeResultBtn;

    public UIButton confirmBtn;

    public UIButton startBtn;

    public UIButton currentLevelBtn;

    public UIButton nextLevelBtn;

    public UILabel levelLabel;

    public GameObject levelResultPanel;

    /// <summary>
    /// 0 or 3 lets a round start or an order be claimed; 1 and 2 block both.
    /// </summary>
    public int gameIsStart = 0;
    /// <summary>
    /// Counts clicks that match no unfound target. GameSussOrFail ends the round once it exceeds 2.
    /// </summary>
    public int errorCount;

    public UILabel timeLabel;

    public UIButton resume;

    public GameObject[] ddItem;

    /// <summary>
    /// The running GameTimeEvent coroutine. Each restart or end of a round stops it, so only one
    /// countdown runs at a time.
    /// </summary>
    public Coroutine gameEvent;

    /// <summary>
    /// 2 holds the countdown without losing time, 1 lets it tick and 3 marks a stopped round.
    /// StartGame sets 2, and the last fly-in sets 1.
    /// </summary>
    public int corState;

    /// <summary>
    /// The loop runs while Count &lt;= 10, so it returns 11 distinct values in [0, 30), drawing
    /// again on each repeat.
    /// </summary>
    public List<int> GetPos()
    {
        List<int> posList = new List<int>();

        while (posList.Count <= 10)
        {
            int v = UnityEngine.Random.Range(0, 30);

            if (posList.FindAll(x => x == v).Count <= 0)
            {
                posList.Add(v);
            }

        }


        return posList;
    }

    /// <summary>
    /// Draws n in [x, y) and, when n is in the array, calls itself again until it draws a value
    /// outside the array.
    /// </summary>
    public static int GetRandomRangeNoRe(int x, int y, int[] array = null)
    {
        int n = UnityEngine.Random.Range(x, y);
        if (array == null)
        {
            return n;
        }

        if (array != null && array.Length > 0)
        {
            // Array.Sort reorders the caller's own array in place.
            System.Array.Sort(array);
        }

        if (array.Length == 0)
        {
            return 0;
        }
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == n)
            {
                return GetRandomRangeNoRe(x, y, array);
            }
        }
        return n;
    }

    /// <summary>
    /// Picks uniformly from [x, y) minus the excluded values, without redrawing. For example, x=0,
    /// y=10 and {3, 7} leave eight candidates, and v is drawn from [0, 8).
    /// </summary>
    public static int GetRandomRangeNoRe2(int x, int y, int[] array = null)
    {
        if (array == null)
        {
            return UnityEngine.Random.Range(x, y);
        }


        List<int> candidates = new List<int>();
        for (int i = x; i < y; i++)
        {
            candidates.Add(i);
        }

        List<int> excluded = new List<int>(array);

        // The exclusions must leave at least one candidate: with none left, Range(0, 0) gives 0
        // and candidates[0] throws.
        candidates.RemoveAll(m => excluded.Contains(m));

        int v = UnityEngine.Random.Range(0, candidates.Count);


        return candidates[v];
    }


    private void OnEnable()
    {
        levelResultPanel.gameObject.SetActive(false);
        playerHelpPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Ten atlas indexes, one per item. Repeats are allowed, so several items can come from the
    /// same atlas.
    /// </summary>
    public List<int> SetAtlasIndex()
    {
        List<int> indexList = new List<int>();
        for (int i = 0; i < 10; i++)
        {
            int n = UnityEngine.Random.Range(0, atlases.Length);
            indexList.Add(n);
        }

        return indexList;
    }

    /// <summary>
    /// Four distinct indexes in [0, 10). Each call passes the values already drawn as exclusions,
    /// and StartBtnOnClick uses them to pick target items out of its ten.
    /// </summary>
    public List<int> GetGameList()
    {
        List<int> list = new List<int>();

        int m = GetRandomRangeNoRe2(0, 10);
        int m1 = GetRandomRangeNoRe2(0, 10, new int[] { m });
        int m2 = GetRandomRangeNoRe2(0, 10, new int[] { m, m1 });
        int m3 = GetRandomRangeNoRe2(0, 10, new int[] { m, m1, m2 });

        list.Add(m);
        list.Add(m1);
        list.Add(m2);
        list.Add(m3);

        return list;
    }


    /// <summary>
    /// Five distinct values in [0, max), so max must be at least 5. SetDingDang passes the atlas
    /// count, so each order uses a different atlas.
    /// </summary>
    public List<int> GetGameRdBy5(int max)
    {
        List<int> list = new List<int>();

        int m = GetRandomRangeNoRe2(0, max);
        int m1 = GetRandomRangeNoRe2(0, max, new int[] { m });
        int m2 = GetRandomRangeNoRe2(0, max, new int[] { m, m1 });
        int m3 = GetRandomRangeNoRe2(0, max, new int[] { m, m1, m2 });
        int m4 = GetRandomRangeNoRe2(0, max, new int[] { m, m1, m2, m3 });

        list.Add(m);
        list.Add(m1);
        list.Add(m2);
        list.Add(m3);
        list.Add(m4);

        return list;
    }

    public int GetGameSpriteIndex(int max, int[] excluded)
    {
        return GetRandomRangeNoRe2(0, max, excluded);
    }

    /// <summary>
    /// Ten distinct slot indexes out of the thirty in P, one per item in A.
    /// </summary>
    public List<int> SetGameObjectPos()
    {
        List<int> list = new List<int>();
        int m = GetRandomRangeNoRe2(0, 30);
        int m1 = GetRandomRangeNoRe2(0, 30, new int[] { m });
        int m2 = GetRandomRangeNoRe2(0, 30, new int[] { m, m1 });
        int m3 = GetRandomRangeNoRe2(0, 30, new int[] { m, m1, m2 });
        int m4 = GetRandomRangeNoRe2(0, 30, new int[] { m, m1, m2, m3 });
        int m5 = GetRandomRangeNoRe2(0, 30, new int[] { m, m1, m2, m3, m4 });
        int m6 = GetRandomRangeNoRe2(0, 30, new int[] { m, m1, m2, m3, m4, m5 });
        int m7 = GetRandomRangeNoRe2(0, 30, new int[] { m, m1, m2, m3, m4, m5, m6 });
        int m8 = GetRandomRangeNoRe2(0, 30, new int[] { m, m1, m2, m3, m4, m5, m6, m7 });
        int m9 = GetRandomRangeNoRe2(0, 30, new int[] { m, m1, m2, m3, m4, m5, m6, m7, m8 });

        list.Add(m);
        list.Add(m1);
        list.Add(m2);
        list.Add(m3);
        list.Add(m4);
        list.Add(m5);
        list.Add(m6);
        list.Add(m7);
        list.Add(m8);
        list.Add(m9);

        return list;
    }

    /// <summary>
    /// Maps known atlas names to a display label that begins with a counter word. SetTitleInfo
    /// writes the label right after a number, and any unknown name is returned unchanged.
    /// </summary>
    public string GetAtlasCName(string s)
    {
        switch (s)
        {
            case "yl_jianzhucailiao":
                return "种建筑材料";
            case "yl_zhiwu":
                return "种植物";
            case "yl_shuiguo":
                return "种水果";
            case "yl_shiwu":
                return "种食物";
            case "yl_shucai":
                return "种蔬菜";
            case "yl_wenju":
                return "种文具";
            case "yl_jiaotonggongju":
                return "种交通工具";
            case "yl_xiezi":
                return "双鞋子";
            case "yl_yinliao":
                return "种饮料";
            case "yl_jianzhu":
                return "种建筑";
            case "yl_gongju":
                return "种工具";
            case "yl_maozi":
                return "个帽子";
            case "yl_dianzichanpin":
                return "种电子产品";
            default:
                return s;
        }
    }


    /// <summary>
    /// Every transform.Find below throws a NullReferenceException if the child path is missing, so
    /// these paths must match the prefab hierarchy.
    /// </summary>
    void Awake()
    {
        if (atlases != null)
        {
            // Runs before the lookups and needs atlases already assigned; a null array leaves
            // atlasNames untouched.
            atlasNames = new string[atlases.Length];
            for (int i = 0; i < atlases.Length; i++)
            {
                atlasNames[i] = GetAtlasCName(atlases[i].name);
            }
        }


        startBtn = transform.Find("StartBtn").gameObject.GetComponent<UIButton>();

        playerHelpBtn = transform.Find("PlayHelpBtn").GetComponent<UIButton>();

        playerHelpPanel = transform.Find("PlayerHelpPanel").gameObject;

        closeBtn = transform.Find("PlayerHelpPanel/Panel/CloseBtn").gameObject.GetComponent<UIButton>();

        closeResultBtn = transform.Find("LevelResultPanel/Panel/CloseBtn").gameObject.GetComponent<UIButton>();

        confirmBtn = transform.Find("PlayerHelpPanel/Panel/ConfirmBtn").gameObject.GetComponent<UIButton>();

        levelLabel = transform.Find("Label").gameObject.GetComponent<UILabel>();

        levelResultPanel = transform.Find("LevelResultPanel").gameObject;

        currentLevelBtn = transform.Find("LevelResultPanel/Panel/CurrentLevelBtn").gameObject.GetComponent<UIButton>();

        nextLevelBtn = transform.Find("LevelResultPanel/Panel/NextLevelBtn").gameObject.GetComponent<UIButton>();

        timeLabel = transform.Find("Sprite/Label").gameObject.GetComponent<UILabel>();

        resume = transform.Find("BG").gameObject.GetComponent<UIButton>();


        lingQuBtn = transform.Find("DingDangPanel/Sprite/LingQuBtn").GetComponent<UIButton>();

        // Sets up ten fly-in lanes. Items 0–2 cross diagonally from (-520, 982) to (520, -982),
        // items 3–5 cross left to right at y=100, and items 6–9 cross right to left.
        anim = new GameObject[10];
        startV3 = new Vector3[10];
        endV3 = new Vector3[10];
        for (int i = 0; i < 10; i++)
        {

            anim[i] = transform.Find("Panel/Anim" + (i + 1)).gameObject;

            if (i >= 0 && i < 3)
            {
                startV3[i] = new Vector3(-520, 982f);
                endV3[i] = new Vector3(520, -982);
            }
            else if (i >= 3 && i < 6)
            {
                startV3[i] = new Vector3(-550, 100f);
                endV3[i] = new Vector3(550, 100f);
            }
            else if (i >= 6 && i < 10)
            {
                startV3[i] = new Vector3(550, 100f);
                endV3[i] = new Vector3(-550, 100f);
            }

        }



        // Thirty slots and ten items, matching the 30 and 10 that SetGameObjectPos and GetGameList
        // draw from.
        P = new GameObject[30];
        A = new GameObject[10];


        for (int i = 0; i < P.Length; i++)
        {
            // Slot names follow "Panel/Item1 (0)" to "Panel/Item1 (29)", while item names follow
            // "Panel/Item0" to "Panel/Item9".
            P[i] = transform.Find("Panel/Item1 (" + i + ")").gameObject;
        }

        for (int i = 0; i < A.Length; i++)
        {
            A[i] = transform.Find("Panel/Item" + i).gameObject;
        }


        ddItem = new GameObject[5];
        for (int i = 0; i < ddItem.Length; i++)
        {
            ddItem[i] = transform.Find("DingDangPanel/Sprite/Item" + i).gameObject;
        }

        PockInit();

        instance = this;


        UIEventListener.Get(lingQuBtn.gameObject).onClick = LingQuBtnOnClick;

        UIEventListener.Get(startBtn.gameObject).onClick = StartBtnOnClick;
        UIEventListener.Get(playerHelpBtn.gameObject).onClick = PlayerHelpBtnOnClick;

        UIEventListener.Get(closeBtn.gameObject).onClick = CloseBtnOnClick;

        UIEventListener.Get(closeResultBtn.gameObject).onClick = CloseResultBtnOnClick;

        UIEventListener.Get(confirmBtn.gameObject).onClick = ConfirmBtnOnClick;

        UIEventListener.Get(currentLevelBtn.gameObject).onClick = CurrentLevelOnClick;

        UIEventListener.Get(nextLevelBtn.gameObject).onClick = NextLevelBtnOnClick;

        UIEventListener.Get(resume.gameObject).onClick = ResumeBtnOnClick;

        // The server reply to a clearance request reaches ClearanceCallBack as a JSON string in
        // objs[0].
        EventMsgMgr.RegisterEvent(MessageDefine.ClearanceGame, ClearanceCallBack);

        playerHelpPanel.gameObject.SetActive(true);


        // Orders are created when none are stored for this user id, then drawn into the five
        // ddItem slots.
        SetGameLevelByUI();

        InitDingDang();
        SetDingDangUI();

    }

    /// <summary>
    /// Generates orders only when the stored string is null or empty. A short but non-empty string
    /// is regenerated later, by the readers that count its fields.
    /// </summary>
    public void InitDingDang()
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString(GlobalOperate.GetUserData("id") + "_DingDang")))
        {
            SetDingDang();
        }

    }

    /// <summary>
    /// Releases the countdown that SetCorPause held and hides the overlay used as the resume
    /// button.
    /// </summary>
    private void ResumeBtnOnClick(GameObject go)
    {
        resume.gameObject.SetActive(false);
        SetCorResume();
    }

    /// <summary>
    /// errcode 0 stores the returned user data and starts a new round. The enter-error code goes to
    /// MonitorRequest, and any other code shows errmsg as a toast.
    /// </summary>
    private void ClearanceCallBack(object[] objs)
    {


        string s = objs[0] as string;

        Debug.Log(s);

        Debug.Log("ClearanceCallBack:" + s);

        string errcode = JsonOperation.GetJsonData(s, "errcode");

        Debug.Log(errcode);

        // int.Parse throws when errcode is missing or not numeric.
        if (int.Parse(errcode) == 0)
        {
            JsonData json = JsonOperation.GetJsonDataByKey(s, "user");
            if (json != null)
            {
                GlobalOperate.SetUserInfo(json);
            }

            // Stops any countdown still running before the panel is reset for a new round.
            if (gameEvent != null)
            {
                StopCoroutine(gameEvent);
            }
            UIMainPanel.instance.SetOpCenterInit();
            startBtn.gameObject.SetActive(false);
            timeLabel.text = "60s";

            levelResultPanel.gameObject.SetActive(false);
            errorCount = 0;
            gameIsStart = 1;
            SetGameLevelByUI();
            MainInfoPanel.instance.SetTiLi();
            // The level is paid for: the round is built as the start button builds it.
            gameIsStart = 0;
            // gameIsStart was set back to 0 just above because StartBtnOnClick refuses to run
            // while it is 1 or 2; that call repeats these resets and builds the round.
            StartBtnOnClick(startBtn.gameObject);
        }
        else if (int.Parse(errcode) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
        {
            ET.AndroidUnity.au.MonitorRequest(s, GlobalOperate.serverName);

        }
        else
        {
            string errmsg = ET.JsonOperation.GetJsonData(s, "errmsg");
            ToastManager.Instance.ShowToast(errmsg);

        }



    }

    private void CloseResultBtnOnClick(GameObject go)
    {
        Debug.Log("-0-1203231231");
        levelResultPanel.gameObject.SetActive(false);
        Debug.Log("-0-1203231231");

    }

    /// <summary>
    /// SetGameSucc has already stored the raised level, so the new round shows the next level
    /// number.
    /// </summary>
    private void NextLevelBtnOnClick(GameObject go)
    {
        SoundResScript.sound.StopSound();
        StartBtnOnClick(go);
    }

    /// <summary>
    /// Restarts with the stored level unchanged, since SetGameFail does not touch Game_Level.
    /// </summary>
    private void CurrentLevelOnClick(GameObject go)
    {
        StartBtnOnClick(go);
    }

    public void SetGameLevelByUI()
    {
        int level = GetGameLevel();
        levelLabel.text = "第" + level + "关";
    }

    /// <summary>
    /// Game_Level is one key for the whole device, unlike the order and player-level keys, which
    /// are prefixed with the user id.
    /// </summary>
    public void SetGameLevelSucc()
    {
        int level = GetGameLevel();
        level++;

        PlayerPrefs.SetInt("Game_Level", level);

    }

    private void ConfirmBtnOnClick(GameObject go)
    {
        playerHelpPanel.gameObject.SetActive(false);
    }

    private void CloseBtnOnClick(GameObject go)
    {
        playerHelpPanel.gameObject.SetActive(false);
    }

    private void PlayerHelpBtnOnClick(GameObject go)
    {
        playerHelpPanel.gameObject.SetActive(true);
    }


    public void PockInit()
    {
    }


    /// <summary>
    /// Reads the stored level, raises 0 or below to 1 and writes it back. On a first run the
    /// missing key reads as 0, so 1 is stored and returned.
    /// </summary>
    public int GetGameLevel()
    {
        int level = PlayerPrefs.GetInt("Game_Level");

        if (level <= 0)
        {
            level = 1;
        }

        PlayerPrefs.SetInt("Game_Level", level);

        level = PlayerPrefs.GetInt("Game_Level");

        return level;
    }

    /// <summary>
    /// The total is kept as a string. For example, a stored "250" with amount 100 becomes "350",
    /// and a non-numeric stored value makes int.Parse throw.
    /// </summary>
    public void SetFenShu(int amount = 0)
    {
        string hongBao = PlayerPrefs.GetString("Game_hongbao");
        if (string.IsNullOrEmpty(hongBao))
        {
            hongBao = "0";
            PlayerPrefs.SetString("Game_hongbao", hongBao);
        }

        int total = int.Parse(hongBao) + amount;

        PlayerPrefs.SetString("Game_hongbao", total.ToString());

        MainInfoPanel.instance.SetHongBao();
    }

    /// <summary>
    /// Claiming the orders' reward is refused while a round is being set up or played.
    /// </summary>
    private void LingQuBtnOnClick(GameObject go)
    {

        if (gameIsStart == 2 || gameIsStart == 1)
        {
            ToastManager.Instance.ShowToast("游戏进行中，请稍候再试！");
            return;
        }

        // With a round idle, nothing happens at all unless AndroidUnity.au.GetIsPut() returns
        // true.
        if (gameIsStart != 1 && gameIsStart != 2 && AndroidUnity.au.GetIsPut())
        {

            

            // On a claim, the points are added, the player level rises, and five new orders
            // replace the completed ones and are drawn.
            if (GetTaskCompelete())
            {
                ToastManager.Instance.ShowToast("订单已完成，获取100积分！");
                SetFenShu(100);
                SetPlayerLevelAdd();
                SetDingDang();
                SetDingDangUI();
            }
            else
            {
                ToastManager.Instance.ShowToast("订单未完成，请完成任务再领取！");
            }
        }



    }

    /// <summary>
    /// Builds a round from scratch: it places the items, gives them sprites, picks the targets and
    /// starts the timer. ClearanceCallBack and both result buttons also come through here.
    /// </summary>
    private void StartBtnOnClick(GameObject go)
    {
        if (gameIsStart == 1 || gameIsStart == 2)
        {
            ToastManager.Instance.ShowToast("游戏正在进行中！");
            return;
        }

        // Stops the countdown of any earlier round so two timers cannot count the same label.
        if (gameEvent != null)
        {
            StopCoroutine(gameEvent);
        }
        UIMainPanel.instance.SetOpCenterInit();
        startBtn.gameObject.SetActive(false);
        timeLabel.text = "60s";

        levelResultPanel.gameObject.SetActive(false);
        errorCount = 0;

        gameIsStart = 1;

        SetGameLevelByUI();





        List<GoodsData> goDataArray = new List<GoodsData>();


        List<int> gameObjPos;
        List<int> atlasArray;
        List<int> targetIndexes;

        // A round started before may still be flying its items in: its tweens are stopped.
        DOTween.Kill(this);
        // Kills every tween tagged with this panel and each item's own tweens, and hides all
        // items, so no earlier fly-in can move or reveal them now.
        for (int i = 0; i < A.Length; i++)
        {
            A[i].transform.DOKill();
            anim[i].transform.DOKill();
            A[i].gameObject.SetActive(false);
        }

        gameObjPos = SetGameObjectPos();

        for (int i = 0; i < A.Length; i++)
        {
            int index = i;
            // The slot position is captured per item for the closures below; the item is moved
            // there now and reset to its lane start when its fly-in begins.
            Vector3 slotPos = P[gameObjPos[index]].transform.localPosition;
            A[index].transform.localPosition = slotPos;

            // Item i starts flying after 3 + i seconds: item 0 at 3 s and item 9 at 12 s. The
            // sequence carries this panel's id, so DOTween.Kill(this) can cancel it.
            DOTween.Sequence().SetId(this)
            .AppendInterval(3f + index * 1f)
                .AppendCallback(delegate
                {
                    anim[index].transform.localPosition = startV3[index];
                    A[index].transform.localPosition = startV3[index];
                    A[index].gameObject.SetActive(true);
                    anim[index].gameObject.SetActive(true);
                })
                .AppendCallback(() =>
                {
                    // The flyer takes 2 s to reach the slot and another 2 s to leave along its
                    // lane, while the item stops at the slot and stays.
                    anim[index].transform.DOLocalMove(slotPos, 2).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        anim[index].transform.DOLocalMove(endV3[index], 2).SetEase(Ease.Linear).OnComplete(() =>
                        {

                            // The tenth flyer leaves the screen about 16 s after the round starts.
                            // Setting corState to 1 then lets the 60-second countdown begin to
                            // tick.
                            if (index >= 9)
                            {
                                corState = 1;
                            }

                        });
                    });

                    A[index].transform.DOLocalMove(slotPos, 2).SetEase(Ease.Linear);
                });

        }

        atlasArray = SetAtlasIndex();


        for (int i = 0; i < A.Length; i++)
        {
            A[i].transform.Find("Sprite").GetComponent<UISprite>().atlas = atlases[atlasArray[i]];

            // Collects the sprites already given to items of the same atlas, so no two items in a
            // round share both atlas and sprite.
            List<int> usedSpriteIndexes = new List<int>();
            for (int j = 0; j < goDataArray.Count; j++)
            {
                if (goDataArray[j].atlasIndex == atlasArray[i])
                {
                    usedSpriteIndexes.Add(goDataArray[j].spriteIndex);
                }
            }

            // The atlas must have more sprites than items already using it in this round, or the
            // pick has no candidate left.
            int spriteIndex = GetGameSpriteIndex(atlases[atlasArray[i]].spriteList.Count, usedSpriteIndexes.ToArray());
            A[i].transform.Find("Sprite").GetComponent<UIButton>().normalSprite = atlases[atlasArray[i]].spriteList[spriteIndex].name;


            // The same GoodsData instance is kept in goDataArray and handed to the item through
            // GameDataValue.Init.
            GoodsData data = new GoodsData();
            data.atlasIndex = atlasArray[i];
            data.spriteIndex = spriteIndex;
            data.isFind = false;

            goDataArray.Add(data);


            A[i].GetComponent<GameDataValue>().Init(atlasArray[i], spriteIndex, data);

        }

        // Four of the ten items become targets. The atlas and sprite are copied into new objects,
        // so the targets' isFind flags are separate from the items' data.
        targetIndexes = GetGameList();



        findList = new List<GoodsData>();

        for (int i = 0; i < targetIndexes.Count; i++)
        {
            GoodsData data = new GoodsData();
            data.atlasIndex = goDataArray[targetIndexes[i]].atlasIndex;
            data.spriteIndex = goDataArray[targetIndexes[i]].spriteIndex;
            data.isFind = false;
            findList.Add(data);
        }

        SetTitleInfo();

        // Set only after the targets exist, since the checks while playing read findList.
        gameIsStart = 2;
        errorCount = 0;
        StartCoroutine(StartGame());

    }


    /// <summary>
    /// Matches on atlas only: any item from a target's atlas marks the first unfound target of that
    /// atlas. For targets with atlases [2, 2, 5, 7], two atlas-2 clicks find both atlas-2 targets,
    /// and a third adds an error.
    /// </summary>
    public bool GameClick(int atlasIndex)
    {
        bool isfind = false;
        for (int i = 0; i < findList.Count; i++)
        {
            if (findList[i].atlasIndex == atlasIndex && (!findList[i].isFind))
            {
                findList[i].isFind = true;
                isfind = true;
                break;
            }
        }

        if (!isfind)
        {
            errorCount++;
        }
        return isfind;
    }

    /// <summary>
    /// Returns true once the round has ended, either by too many errors or by finding every target.
    /// </summary>
    public bool GameSussOrFail()
    {
        // With the limit at "> 2", two wrong clicks are allowed and the third ends the round.
        // GameRotateResult(false) then raises errorCount once more, which is already at least 2,
        // so SetGameFail runs.
        if (errorCount > 2)
        {
            gameIsStart = 3;
            GameRotateResult(false);
            return true;
        }

        if (findList.FindAll(x => x.isFind == false).Count <= 0)
        {
            gameIsStart = 3;
            GameRotateResult(true);
            Debug.Log("游戏成功");

            return true;
        }
        Debug.Log("游戏进行中");
        return false;
    }

    /// <summary>
    /// Builds the target text with one phrase per atlas, in the order of first appearance. For
    /// target atlases [2, 5, 2, 7], the phrases read found 2 of atlas 2, 1 of atlas 5 and 1 of
    /// atlas 7.
    /// </summary>
    public void SetTitleInfo()
    {
        StringBuilder s = new StringBuilder();

        List<int> indexArray = new List<int>();

        Debug.Log("材料个数：" + findList.Count);

        for (int i = 0; i < findList.Count; i++)
        {
            if (indexArray.FindAll(x => x == findList[i].atlasIndex).Count <= 0)
            {

                List<GoodsData> list = findList.FindAll(x => x.atlasIndex == findList[i].atlasIndex);

                // Counts the group's found targets only when its first entry is found. GameClick
                // always marks the first unfound target of an atlas first, so the equality below
                // holds only when the whole group is found.
                List<GoodsData> list2 = findList.FindAll(x => x.atlasIndex == findList[i].atlasIndex && x.isFind == findList[i].isFind && x.isFind == true);

                if (list.Count == list2.Count)
                {
                    if (s.ToString().Length > 0)
                    {
                        s.Append("、");
                    }

                    // An atlas whose targets are all found is wrapped in NGUI color markup, which
                    // closes with "[-]". The count shown is the size of the group, not how many
                    // are left.
                    s.Append("[00ffff]");
                    s.Append("找到" + list.Count + GetAtlasCName(atlases[findList[i].atlasIndex].name));
                    s.Append("[-]");
                }
                else
                {
                    if (s.ToString().Length > 0)
                    {
                        s.Append("、");
                    }

                    s.Append("找到" + list.Count + GetAtlasCName(atlases[findList[i].atlasIndex].name));
                }

                indexArray.Add(findList[i].atlasIndex);
            }
        }



        transform.Find("ContentLabel").GetComponent<UILabel>().text = s.ToString();

        // So each call that refreshes the text also checks whether the round has ended.
        GameSussOrFail();

    }

    public void SetCorStart()
    {
        corState = 1;
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background and with false when it comes
    /// back.
    /// </summary>
    public void OnApplicationPause(bool isPause)
    {

        if (isPause)
        {

            SetCorPause();
        }
        else
        {
            // Coming back sets corState to 1 whether or not a round is running.
            SetCorResume();
        }
    }

    /// <summary>
    /// Holds the countdown and shows the resume overlay only while a round is being set up or
    /// played.
    /// </summary>
    public void SetCorPause()
    {
        if (gameIsStart == 1 || gameIsStart == 2)
        {
            corState = 2;

            resume.gameObject.SetActive(true);

        }
    }

    public void SetCorResume()
    {

        corState = 1;
        resume.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ends the round and the countdown. The resume overlay is hidden only when a countdown
    /// coroutine exists.
    /// </summary>
    public void SetCorStop()
    {
        gameIsStart = 3;
        corState = 3;
        if (gameEvent != null)
        {
            StopCoroutine(gameEvent);

            resume.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Counts down 60 whole seconds into timeLabel, and only the value 2 of corState stops the
    /// count.
    /// </summary>
    public IEnumerator GameTimeEvent()
    {

        int time = 60;

        timeLabel.text = time + "s";

        while (time > 0)
        {
            // corState is checked before each one-second wait, so a pause that arrives during the
            // wait still takes off that second.
            if (corState != 2)
            {
                yield return new WaitForSeconds(1f);

                time--;

                timeLabel.text = time + "s";

            }
            else
            {

                // While held, the coroutine yields once per frame without losing time.
                yield return null;
            }


        }
        if (time <= 0)
        {
            time = 0;
        }
        // A round already ended by a win or a loss has gameIsStart at 3, so the timeout does not
        // end it a second time.
        if (time <= 0 && gameIsStart == 2)
        {
            gameIsStart = 3;


            ToastManager.Instance.ShowToast("时间到，游戏失败！");

            GameRotateResultByTimeOver();
        }

    }

    /// <summary>
    /// A win ends the round at once. A loss adds one more error and shows the failure panel only if
    /// errorCount is then at least 2.
    /// </summary>
    public void GameRotateResult(bool flag)
    {
        if (flag)
        {
            gameIsStart = 3;
            StartCoroutine(SetGameSucc());
        }
        else
        {
            errorCount++;
            if (errorCount >= 2)
            {
                gameIsStart = 3;
                StartCoroutine(SetGameFail());
            }
        }
    }

    /// <summary>
    /// Time running out ends the round as a loss whatever errorCount holds.
    /// </summary>
    public void GameRotateResultByTimeOver()
    {
        gameIsStart = 3;
        StartCoroutine(SetGameFail());
    }

    public void GetDingDang()
    {

        string s = PlayerPrefs.GetString(GlobalOperate.GetUserData("id") + "_DingDang");

    }

    /// <summary>
    /// Writes five new orders for this user with count 0. Each level branch gives a total of 10.
    /// </summary>
    public void SetDingDang()
    {
        int level = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_PlayerLevel");

        StringBuilder sb = new StringBuilder();

        int total = 0;

        if (level <= 2)
        {
            total = 10;
        }
        else if (level > 2 && level <= 5)
        {
            total = 10;
        }
        else
        {
            total = 10;
        }

        // Needs at least five atlases, one distinct atlas per order, each with a random sprite
        // from that atlas.
        List<int> list = GetGameRdBy5(atlases.Length);
        for (int i = 0; i < list.Count; i++)
        {

            int rdSpriteIndex = UnityEngine.Random.Range(0, atlases[list[i]].spriteList.Count);

            // Each order adds four fields. With the final dash trimmed, the string looks like
            // "3-12-10-0-0-4-10-0-…" and has 20 fields.
            sb.Append(list[i] + "-" + rdSpriteIndex + "-" + total + "-" + 0 + "-");

        }

        PlayerPrefs.SetString(GlobalOperate.GetUserData("id") + "_DingDang", sb.ToString().TrimEnd('-'));


    }

    /// <summary>
    /// Reads the orders and draws them into the five ddItem slots: the sprite, the "count/total"
    /// text and the progress bar.
    /// </summary>
    public void SetDingDangUI()
    {

        string s = PlayerPrefs.GetString(GlobalOperate.GetUserData("id") + "_DingDang");
        if (string.IsNullOrEmpty(s))
        {
            SetDingDang();
            s = PlayerPrefs.GetString(GlobalOperate.GetUserData("id") + "_DingDang");
        }

        string[] array = s.Split('-');

        // A stored string with fewer than twenty fields is replaced with new orders before
        // parsing. int.Parse still throws on a field that is not numeric.
        if (array.Length < 20)
        {
            SetDingDang();
            array = PlayerPrefs.GetString(GlobalOperate.GetUserData("id") + "_DingDang").Split('-');
        }

        List<DingDang> ddList = new List<DingDang>();

        for (int i = 0; i < 5; i++)
        {


            DingDang dd = new DingDang();
            dd.altasIndex = int.Parse(array[i * 4]);
            dd.spriteIndex = int.Parse(array[i * 4 + 1]);
            dd.total = int.Parse(array[i * 4 + 2]);
            dd.count = int.Parse(array[i * 4 + 3]);
            ddList.Add(dd);
        }


        for (int i = 0; i < ddList.Count; i++)
        {
            ddItem[i].transform.Find("Sprite").GetComponent<UISprite>().atlas = atlases[ddList[i].altasIndex];
            ddItem[i].transform.Find("Sprite").GetComponent<UISprite>().spriteName = atlases[ddList[i].altasIndex].spriteList[ddList[i].spriteIndex].name;
            ddItem[i].transform.Find("Label").GetComponent<UILabel>().text = ddList[i].count + "/" + ddList[i].total;

            // A total of 0 sets the bar to 0 instead of dividing by zero. Otherwise count 3 of
            // total 10 gives 0.3.
            if (ddList[i].total == 0)
            {
                ddItem[i].transform.Find("ProgressBar").GetComponent<UISlider>().value = 0;
            }
            else
            {
                ddItem[i].transform.Find("ProgressBar").GetComponent<UISlider>().value = (float)ddList[i].count / ddList[i].total;

            }



        }


    }


    /// <summary>
    /// Adds one to the first order matching both atlas and sprite, capped at its total. The new
    /// string is only stored, so the slots change after SetDingDangUI runs.
    /// </summary>
    public void UpdateDingDang(int atlasIndex, int spriteIndex)
    {
        string s = PlayerPrefs.GetString(GlobalOperate.GetUserData("id") + "_DingDang");
        if (string.IsNullOrEmpty(s))
        {
            SetDingDang();
            s = PlayerPrefs.GetString(GlobalOperate.GetUserData("id") + "_DingDang");
        }

        string[] array = s.Split('-');

        if (array.Length < 20)
        {
            SetDingDang();
            array = PlayerPrefs.GetString(GlobalOperate.GetUserData("id") + "_DingDang").Split('-');
        }

        List<DingDang> ddList = new List<DingDang>();

        for (int i = 0; i < 5; i++)
        {
            DingDang dd = new DingDang();
            dd.altasIndex = int.Parse(array[i * 4]);
            dd.spriteIndex = int.Parse(array[i * 4 + 1]);
            dd.total = int.Parse(array[i * 4 + 2]);
            dd.count = int.Parse(array[i * 4 + 3]);
            ddList.Add(dd);
        }


        // When no order matches, the string is written back with its values unchanged.
        DingDang dd2 = ddList.Find(x => (x.altasIndex == atlasIndex && x.spriteIndex == spriteIndex));
        if (dd2 != null)
        {
            if (dd2.count < dd2.total)
            {
                dd2.count += 1;
            }


        }


        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < ddList.Count; i++)
        {
            sb.Append(ddList[i].altasIndex + "-" + ddList[i].spriteIndex + "-" + ddList[i].total + "-" + ddList[i].count + "-");
        }

        PlayerPrefs.SetString(GlobalOperate.GetUserData("id") + "_DingDang", sb.ToString().TrimEnd('-'));


    }

    /// <summary>
    /// True when no order has a count below its total, meaning all five are full. Like the other
    /// readers, it can first regenerate missing or short orders.
    /// </summary>
    public bool GetTaskCompelete()
    {
        string s = PlayerPrefs.GetString(GlobalOperate.GetUserData("id") + "_DingDang");

        if (string.IsNullOrEmpty(s))
        {
            SetDingDang();
            s = PlayerPrefs.GetString(GlobalOperate.GetUserData("id") + "_DingDang");
        }

        string[] array = s.Split('-');

        if (array.Length < 20)
        {
            SetDingDang();
            array = PlayerPrefs.GetString(GlobalOperate.GetUserData("id") + "_DingDang").Split('-');
        }

        List<DingDang> ddList = new List<DingDang>();

        for (int i = 0; i < 5; i++)
        {
            DingDang dd = new DingDang();
            dd.altasIndex = int.Parse(array[i * 4]);
            dd.spriteIndex = int.Parse(array[i * 4 + 1]);
            dd.total = int.Parse(array[i * 4 + 2]);
            dd.count = int.Parse(array[i * 4 + 3]);
            ddList.Add(dd);
        }

        DingDang dd2 = ddList.Find(x => x.total > x.count);

        if (dd2 == null)
        {
            return true;
        }

        return false;

    }

    /// <summary>
    /// Raises this user's stored player level by 1; a missing key reads as 0, so the first call
    /// stores 1.
    /// </summary>
    public void SetPlayerLevelAdd()
    {
        int playerLevel = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_PlayerLevel");
        playerLevel++;
        PlayerPrefs.SetInt(GlobalOperate.GetUserData("id") + "_PlayerLevel", playerLevel);
        MainInfoPanel.instance.SetLv();
    }

    /// <summary>
    /// After a half-second delay, it raises the stored level first, so the next-level button and
    /// the next round show the new number.
    /// </summary>
    public IEnumerator SetGameSucc()
    {
        yield return new WaitForSeconds(0.5f);
        SoundResScript.sound.PlaySound(SoundResScript.SoundId.BIG_CLAP);

        SetGameLevelSucc();
        if (gameEvent != null)
        {
            StopCoroutine(gameEvent);
        }
        levelResultPanel.transform.Find("Panel/Sprite1").gameObject.SetActive(true);
        levelResultPanel.transform.Find("Panel/Sprite2").gameObject.SetActive(false);
        currentLevelBtn.gameObject.SetActive(false);
        nextLevelBtn.gameObject.SetActive(true);
        levelResultPanel.gameObject.SetActive(true);
        startBtn.gameObject.SetActive(true);
    }
    /// <summary>
    /// After a half-second delay, it stops the countdown and shows the failure image with the retry
    /// button, leaving the level as it is.
    /// </summary>
    public IEnumerator SetGameFail()
    {
        yield return new WaitForSeconds(0.5f);

        if (gameEvent != null)
        {
            StopCoroutine(gameEvent);
        }

        SoundResScript.sound.PlaySound(SoundResScript.SoundId.CRY);
        levelResultPanel.transform.Find("Panel/Sprite1").gameObject.SetActive(false);
        levelResultPanel.transform.Find("Panel/Sprite2").gameObject.SetActive(true);
        currentLevelBtn.gameObject.SetActive(true);
        nextLevelBtn.gameObject.SetActive(false);

        levelResultPanel.gameObject.SetActive(true);
        startBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the result panel with both result images and both level buttons hidden, and stops any
    /// countdown.
    /// </summary>
    public void SetGameInit()
    {
        if (gameEvent != null)
        {
            StopCoroutine(gameEvent);
        }
        levelResultPanel.transform.Find("Panel/Sprite1").gameObject.SetActive(false);
        levelResultPanel.transform.Find("Panel/Sprite2").gameObject.SetActive(false);
        currentLevelBtn.gameObject.SetActive(false);
        nextLevelBtn.gameObject.SetActive(false);

        levelResultPanel.gameObject.SetActive(true);
        startBtn.gameObject.SetActive(true);


    }

    /// <summary>
    /// The short delay lets the start handler finish before the countdown begins.
    /// </summary>
    public IEnumerator StartGame()
    {
        yield return new WaitForSeconds(0.1f);

        if (gameEvent != null)
        {
            StopCoroutine(gameEvent);
        }

        // The timer starts held; the last flyer's completion sets corState to 1 and only then does
        // the countdown tick.
        corState = 2;

        gameEvent = StartCoroutine(GameTimeEvent());

        gameIsStart = 2;



    }

    public List<int> sortList;
    /// <summary>
    /// Refills the pool with the digits 1 to 6, which GetSort draws from without replacement.
    /// </summary>
    public void SetSortInit()
    {
        sortList = new List<int>();
        for (int i = 1; i < 7; i++)
        {
            sortList.Add(i);
        }
    }


    /// <summary>
    /// Two distinct digits from 1–6 joined as text, for example "42".
    /// </summary>
    public string GetSort2()
    {
        StringBuilder sb = new StringBuilder();

        SetSortInit();


        int v1 = GetSort();

        int v2 = GetSort();

        sb.Append(v1);
        sb.Append(v2);


        return sb.ToString();
    }



    /// <summary>
    /// Draws all six digits, which yields a shuffled permutation of 1–6 as text, for example
    /// "315642".
    /// </summary>
    public string GetSortAll()
    {
        StringBuilder sb = new StringBuilder();

        SetSortInit();


        int v1 = GetSort();

        int v2 = GetSort();

        int v3 = GetSort();

        int v4 = GetSort();

        int v5 = GetSort();

        int v6 = GetSort();

        sb.Append(v1);
        sb.Append(v2);
        sb.Append(v3);
        sb.Append(v4);
        sb.Append(v5);
        sb.Append(v6);

        return sb.ToString();
    }

    /// <summary>
    /// Removes and returns a random pool entry, and returns 0 once the pool is empty or was never
    /// filled.
    /// </summary>
    public int GetSort()
    {
        if (sortList != null && sortList.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, sortList.Count);
            int value = sortList[index];
            sortList.RemoveAt(index);
            return value;
        }
        return 0;
    }


    /// <summary>
    /// The result is discarded. The call still creates orders when the stored string is missing or
    /// short.
    /// </summary>
    void Start()
    {

        GetTaskCompelete();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
