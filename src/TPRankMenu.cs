/*
 * Shows a ranked ladder of players for one group, fetched from a server, with a switch between the
 * first group's list and the local player's own group. Start wires the buttons and the scroll
 * event, resets the shared rank data, and starts the first request. The request coroutines fill
 * TPCommonManager.s_rankData keyed by rank, and RefreshLadderData picks a window of ranks to draw.
 * Each row comes from a pool of Transforms under the "Child" object: pooled rows are reused before
 * new prefabs are made. Scrolling past either edge of the window draws five more rows above or
 * below.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class TPRankMenu : MonoBehaviour
{
    public GameObject m_backBtn;
    public GameObject m_topShowDataObj;

    public GameObject m_heroTopBtn;
    public GameObject m_myTopBtn;

    public UILabel m_groupName;
    public UISprite m_groupIcon;

    /// <summary>
    /// Incremented each time a pooled row is reused, and not read in this class.
    /// </summary>
    private int m_libNumber;
    private int m_groupId;
    private string m_ladderTopUrl = "groupRank.htm";
    private string m_playerInfoUrl = "detailRank.htm";

    //排行榜列表
    private List<Transform> m_ladderObjLib = new List<Transform>();
    /// <summary>
    /// Rows currently shown. MyLadderLibClear moves them all back to m_ladderObjLib, the free list.
    /// </summary>
    private List<Transform> m_ladderUsedObjLib = new List<Transform>();
    /// <summary>
    /// Lowest rank currently drawn. Scrolling up lowers it in steps of five, never below 1.
    /// </summary>
    private int m_ladderHead = 1;//按区间显示
    /// <summary>
    /// Highest rank currently drawn. Scrolling down raises it in steps of five, never above
    /// s_rankData.Count.
    /// </summary>
    private int m_ladderEnd = 100;//按区间显示
    /// <summary>
    /// Vertical spacing between rows. It is used both to place rows and to work out scroll
    /// thresholds and panel offsets.
    /// </summary>
    private float m_groupDis = 110f;

    void Start()
    {
        UIEventListener.Get(m_backBtn).onClick += OnGameClick;

        UIEventListener.Get(m_heroTopBtn).onClick += OnTopClick;
        UIEventListener.Get(m_myTopBtn).onClick += OnTopClick;

        SpringPanel.MyPanelReturnEvent += MyLadderTopRefresh;

        // The coroutines started here yield on their request before building any row. So
        // InitSaveLibData still caches the existing children before CreateLadderObj first runs.
        InitLadderTop();

        InitSaveLibData();
    }

    private void OnTopClick(GameObject go)
    {
        // The player's own group needs a known playerRank. Otherwise a message is shown and
        // nothing changes.
        if (go.name.Equals("MyTopBtn"))
        {
            if (TPCommonManager.s_loginPara.playerRank == null)
            {
                TPCommonManager.s_TPGameManager.CreateLabelShow("排行尚未成功！\n同志还需努力！");
                return;
            }
            // Rows are returned to the pool before the new group is drawn. In the other branch the
            // clear comes after StartCoroutine, but the coroutine yields on its request first, so
            // the clear still happens before any row is built.
            MyLadderLibClear();
            m_heroTopBtn.SetActive(true);
            m_myTopBtn.SetActive(false);
            // Group ids outside 1..50 are not fetched. Only the player's own row is drawn.
            if (TPCommonManager.s_loginPara.playerRank.groupId >= 51 || TPCommonManager.s_loginPara.playerRank.groupId <= 0)
            {
                RefreshOnceLadderRankData(TPCommonManager.s_loginPara.playerRank);
            }
            else
            {
                StartCoroutine(MyLadderTop(TPCommonManager.s_loginPara.playerRank.groupId, false));
            }
            // Group ids are offset by 1000 for the name lookup and the badge sprite, e.g. group 3
            // gives 1003 and "BadgeIcon1003".
            m_groupId = TPCommonManager.s_loginPara.playerRank.groupId + 1000;
        }
        else
        {
            m_heroTopBtn.SetActive(false);
            m_myTopBtn.SetActive(true);
            StartCoroutine(MyLadderTop(1));
            m_groupId = 1001;
            MyLadderLibClear();
        }
        m_groupName.text = MyLadderTopName(m_groupId);
        m_groupIcon.spriteName = "BadgeIcon" + m_groupId;
    }

    private void OnGameClick(GameObject go)
    {
        // Multi-touch taps are ignored.
        if (Input.touchCount > 1)
        {
            return;
        }

        if (go.name.Equals("BackBtn"))
        {
            TPCommonManager.s_TPGameManager.OnDestroyUI();
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.MAINUI);
        }
    }

    /// <summary>
    /// 初始化排行榜信息
    /// </summary>
    private void InitLadderTop()
    {
        // Replaces the shared rank data and login parameters with empty ones, so playerRank is
        // null until MyPlayerInfo fills it.
        TPCommonManager.s_rankData = new Dictionary<int, TPRankInfo>();
        TPCommonManager.s_loginPara = new TPLoginPara();
        TPCommonManager.s_loginPara.ladderRank = new TPRankInfo();
        // With a saved name, the player's own rank is requested and the hero button is offered.
        // Without one, group 1 is loaded and the my-rank button is offered.
        if (PlayerPrefs.HasKey("MyTopName"))
        {

            StartCoroutine(MyPlayerInfo(PlayerPrefs.GetString("MyTopName")));

            //排行版界面是否从主菜单显示，防止如果本赛季在玩游戏的过程中时间已经走过，
            //会进入我的排名失败
            m_heroTopBtn.SetActive(true);
            m_myTopBtn.SetActive(false);
        }
        else
        {
            m_groupId = 1001;
            StartCoroutine(MyLadderTop(1));

            m_heroTopBtn.SetActive(false);
            m_myTopBtn.SetActive(true);
        }
        // On the saved-name path m_groupId still holds its earlier value here. MyPlayerInfo sets
        // the name and badge again once the reply arrives.
        m_groupName.text = MyLadderTopName(m_groupId);
        m_groupIcon.spriteName = "BadgeIcon" + m_groupId;
    }

    /// <summary>
    /// 获取我的排行榜信息
    /// </summary>
    IEnumerator MyPlayerInfo(string userName)
    {
        // Posts the player name to the detail endpoint and waits for the reply, with a wait
        // animation shown meanwhile.
        string url = TPCommonManager.s_loginBaseUrl + m_playerInfoUrl;

        WWWForm wwwfrom = new WWWForm();
        wwwfrom.AddField("name", userName);
        WWW www = new WWW(url, wwwfrom);

        //显示正在与服务器通讯
        GameObject waitObj = Instantiate(Resources.Load("Prefabs/UI/Menu/AnimationShow")) as GameObject;
        // The scale is saved and restored because re-parenting keeps the world transform and would
        // otherwise change localScale.
        Vector3 scale = waitObj.transform.localScale;
        waitObj.transform.parent = TPCommonManager.s_TPGameManager.transform.FindChild("Anchor");
        waitObj.transform.localPosition = new Vector3(0, 0, -30f);
        waitObj.transform.localScale = scale;

        yield return www;

        // The wait animation is removed on both success and failure.
        Destroy(waitObj);

        if (www.error != null)
        {
            Debug.Log("error is :" + www.error);
            TPCommonManager.s_TPGameManager.CreateLabelShow("网络连接失败！");
        }
        else
        {
            Debug.Log(www.text);

            TPPlayerInfo m_rankData = JsonMapper.ToObject<TPPlayerInfo>(www.text);

            // Only a result of 1 with a non-null playerRank is used. Any other reply leaves the
            // view as it was.
            if (m_rankData.result == 1 && m_rankData.playerRank != null)
            {
                TPCommonManager.s_loginPara.playerRank = m_rankData.playerRank;

                if (TPCommonManager.s_loginPara.playerRank.groupId >= 51 || TPCommonManager.s_loginPara.playerRank.groupId <= 0)
                {
                    RefreshOnceLadderRankData(TPCommonManager.s_loginPara.playerRank);
                }
                else
                {
                    StartCoroutine(MyLadderTop(TPCommonManager.s_loginPara.playerRank.groupId, false));
                }
               
                m_groupId = TPCommonManager.s_loginPara.playerRank.groupId + 1000;
                m_groupName.text = MyLadderTopName(m_groupId);
                m_groupIcon.spriteName = "BadgeIcon" + m_groupId;
            }
        }
    }

    /// <summary>
    /// Posts groupId, rebuilds s_rankData from the reply and draws it. isHero true draws the top of
    /// the list; false centres the view on the player's rank.
    /// </summary>
    IEnumerator MyLadderTop(int groupId, bool isHero = true)
    {
        //排行榜更新数据肯定不会是当前我访问的时候，所以任何时候访问的都是玩家昵称访问，当前v1.1版本，组
        //别只是是死的，排行也都是军衔，以后可以添加其他等级读取，服务器保留了接口
        string url = TPCommonManager.s_loginBaseUrl + m_ladderTopUrl;

        WWWForm wwwfrom = new WWWForm();
        wwwfrom.AddField("groupId", groupId);
        WWW www = new WWW(url, wwwfrom);

        //显示正在与服务器通讯
        GameObject waitObj = Instantiate(Resources.Load("Prefabs/UI/Menu/AnimationShow")) as GameObject;
        Vector3 scale = waitObj.transform.localScale;
        waitObj.transform.parent = TPCommonManager.s_TPGameManager.transform.FindChild("Anchor");
        waitObj.transform.localPosition = new Vector3(0, 0, -30f);
        waitObj.transform.localScale = scale;

        yield return www;

        Destroy(waitObj);

        if (www.error != null)
        {
            Debug.Log("error is :" + www.error);
            TPCommonManager.s_TPGameManager.CreateLabelShow("网络连接失败！");
        }
        else
        {
            Debug.Log(www.text);
            TPLadderTopData m_rankData = JsonMapper.ToObject<TPLadderTopData>(www.text);

            if (m_rankData != null)
            {
                if (m_rankData.result == 0)
                {
                    print("请求的数据为null！");
                }
                else if (m_rankData.result == 1)
                {
                    // The dictionary is emptied rather than replaced, so other holders of the
                    // reference see the new contents.
                    if (TPCommonManager.s_rankData != null)
                    {
                        TPCommonManager.s_rankData.Clear();
                    }

                    for (int i = 0; i < m_rankData.playerRanks.Length; i++)
                    {
                        // A rank of 0 is stored as 1 so it fits the 1-based keys drawn by
                        // UpdateLadderRankInfo. Entries with the same rank overwrite each other.
                        if (m_rankData.playerRanks[i].rank == 0)
                        {
                            m_rankData.playerRanks[i].rank = 1;
                        }
                        TPCommonManager.s_rankData[m_rankData.playerRanks[i].rank] = m_rankData.playerRanks[i];
                    }

                    RefreshLadderData(isHero);
                }
                else
                {
                    print("请求的数据为null！");
                }
            }
            else
            {
                print("排行榜无数据！");
            }
        }
    }

    /// <summary>
    /// Called by the scroll panel when it springs back. A position at or below the top threshold
    /// loads the five ranks above m_ladderHead. Example: head 11 gives threshold 10*110-65 = 1035;
    /// y ≤ 1035 draws ranks 6..10 and head becomes 6. Any other position loads up to five ranks
    /// after m_ladderEnd. Example: end 20, Count 23 draws 21..23 and end becomes 23.
    /// </summary>
    private void MyLadderTopRefresh(Vector3 position)
    {
        if (position.y <= ((m_ladderHead - 1) * m_groupDis - 65f))
        {
            // Rank 1 is already drawn, so there is nothing above it to load.
            if (m_ladderHead <= 1)
            {
                return;
            }
            UpdateLadderRankInfo((m_ladderHead - 5 < 1 ? 1 : m_ladderHead - 5), m_ladderHead - 1);
            m_ladderHead = m_ladderHead - 5 < 1 ? 1 : m_ladderHead - 5;
        }
        else
        {
            // The last rank is already drawn, so there is nothing below it to load.
            if (m_ladderEnd >= TPCommonManager.s_rankData.Count)
            {
                return;
            }
            UpdateLadderRankInfo(m_ladderEnd + 1, (m_ladderEnd + 5) > TPCommonManager.s_rankData.Count ? TPCommonManager.s_rankData.Count : (m_ladderEnd + 5));
            m_ladderEnd = (m_ladderEnd + 5) > TPCommonManager.s_rankData.Count ? TPCommonManager.s_rankData.Count : (m_ladderEnd + 5);
        }
    }

    private void RefreshLadderData(bool isRefresh)
    {
        // The highlighted rank is always taken from playerRank, which may be null.
        // RefreshOnceLadderRankData checks for null before comparing.
        TPCommonManager.s_loginPara.ladderRank = TPCommonManager.s_loginPara.playerRank;
        UIPanel panel = m_topShowDataObj.GetComponent<UIPanel>();
        if (!isRefresh)
        {
            // Centres a window of up to 20 ranks on the player. Example: rank 15 gives ranks
            // 6..25, capped at Count. The panel moves to (15-1)*110-65 = 1475 and the clip centre
            // to -1540, so the player's row is in view.
            m_ladderHead = TPCommonManager.s_loginPara.ladderRank.rank - 9;
            m_ladderEnd = TPCommonManager.s_loginPara.ladderRank.rank + 10;

            
            m_ladderHead = m_ladderHead < 1 ? 1 : m_ladderHead;
            m_ladderEnd = m_ladderEnd > TPCommonManager.s_rankData.Count ? TPCommonManager.s_rankData.Count : m_ladderEnd;

            m_topShowDataObj.transform.localPosition = new Vector3(0f, (TPCommonManager.s_loginPara.ladderRank.rank - 1) * m_groupDis - 65f, 0);

            panel.clipRange = new Vector4(0, -(TPCommonManager.s_loginPara.ladderRank.rank - 1) * m_groupDis, panel.clipRange.z, panel.clipRange.w);
        }
        else
        {
            // Top-of-list view: ranks 1 to min(20, Count), with the panel and clip range reset to
            // their starting place.
            if (TPCommonManager.s_rankData.Count <= 20)
            {
                m_ladderHead = 1;
                m_ladderEnd = TPCommonManager.s_rankData.Count;
            }
            else
            {
                m_ladderHead = 1;
                m_ladderEnd = 20;
            }

            m_topShowDataObj.transform.localPosition = new Vector3(0, -65f, 0);

            panel.clipRange = new Vector4(0, 0, panel.clipRange.z, panel.clipRange.w);
        }
        UpdateLadderRankInfo(m_ladderHead, m_ladderEnd);
    }


    /// <summary>
    /// Draws every rank from start to end inclusive. Each rank in that range must be a key in
    /// s_rankData.
    /// </summary>
    private void UpdateLadderRankInfo(int start, int end)
    {
        if (start == end)
        {
            RefreshOnceLadderRankData(TPCommonManager.s_rankData[start]);
            return;
        }

        for (int i = start; i < end + 1; i++)
        {
            RefreshOnceLadderRankData(TPCommonManager.s_rankData[i]);
        }
    }

    /// <summary>
    /// 缓存已有的子物体
    /// </summary>
    void InitSaveLibData()
    {
        // Caches rows already placed under "Child" as free, hidden pool entries. If "Child" is
        // missing, no rows are cached.
        Transform libObj = m_topShowDataObj.transform.FindChild("Child");
        if (libObj == null)
        {
            return;
        }
        for (int i = 0; i < libObj.childCount; i++)
        {
            m_ladderObjLib.Add(libObj.GetChild(i));
            libObj.GetChild(i).gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 访问这里进行创建或者提取缓存
    /// </summary>
    /// <returns></returns>
    Transform CreateLadderObj()
    {
        // Reuses the first free row when one exists. Otherwise it instantiates a PlayerInfo prefab
        // under "Child". Either way the row is recorded as in use.
        if (m_ladderObjLib.Count != 0)
        {
            m_ladderUsedObjLib.Add(m_ladderObjLib[0]);
            Transform newObj = m_ladderObjLib[0];
            m_ladderObjLib.RemoveAt(0);

            m_libNumber++;
            return newObj;
        }

        Transform createObj = (Instantiate(Resources.Load("Prefabs/UI/Menu/PlayerInfo")) as GameObject).transform;
        createObj.parent = m_topShowDataObj.transform.Find("Child").transform;
        createObj.localScale = Vector3.one;
        m_ladderUsedObjLib.Add(createObj);

        return createObj;
    }

    /// <summary>
    /// 将物体存进库
    /// </summary>
    void MyLadderLibClear()
    {
        // Hides every row in use and hands it back to the free list. The list is cleared after the
        // loop so it is not changed while being walked.
        for (int i = 0; i < m_ladderUsedObjLib.Count; i++)
        {
            m_ladderObjLib.Add(m_ladderUsedObjLib[i]);
            m_ladderUsedObjLib[i].gameObject.SetActive(false);
        }

        m_ladderUsedObjLib.Clear();
    }

    /// <summary>
    /// Fills one pooled row from info and places it by rank. The y position is 365 - rank*110, e.g.
    /// rank 1 at 255 and rank 3 at 35.
    /// </summary>
    void RefreshOnceLadderRankData(TPRankInfo info)
    {
        Transform oneRank = CreateLadderObj();
        oneRank.gameObject.SetActive(true);

        // A reused row may still show the "Me" marker from its last use, so the marker is hidden
        // first.
        if (oneRank.Find("Me").gameObject.activeSelf)
        {
            oneRank.Find("Me").gameObject.SetActive(false);
        }

        oneRank.name = "PlayerInfo" + info.rank;
        oneRank.localPosition = new Vector3(0, 365 - info.rank * m_groupDis);

        if (!oneRank.gameObject.activeSelf)
        {
            oneRank.gameObject.SetActive(true);
        }

        // The plane sprite index is 27 + planeId - 100, e.g. planeId 101 gives "comm0028".
        oneRank.FindChild("Image").GetComponent<UISprite>().spriteName = string.Format(
                                                             "comm00{0}", (27 + info.planeId - 100));
        LoadMyNumber(oneRank.Find("RankNum"), info.rank, "Rank/", 2);

        if (TPCommonManager.s_loginPara.ladderRank != null)
        {
            // The "Me" marker appears only when both rank and groupId match the highlighted entry.
            if (TPCommonManager.s_loginPara.ladderRank.rank == info.rank && TPCommonManager.s_loginPara.ladderRank.groupId == info.groupId)
            {
                oneRank.Find("Me").gameObject.SetActive(true);
            }
        }

        oneRank.FindChild("Name").GetComponent<UILabel>().text = info.name;

        //分数
        TPImageReplaceWord.ShowScore(string.Empty + info.score, oneRank.FindChild("Score").gameObject, 4, 2, 1f, false);
    }

    /// <summary>
    /// Replaces the children of parent with one number prefab per digit, loaded from
    /// "Prefabs/Numbers/" + name + suffix. -1 loads the "Max" prefab, values above 10000 or below 0
    /// draw nothing, and with typeId 2 any value up to 3 (0 included) loads a single "Top" prefab.
    /// </summary>
    void LoadMyNumber(Transform parent, int number, string name, int typeId = 1)
    {
        // Old digits are destroyed first. Unity's Destroy takes effect at the end of the frame.
        if (parent.childCount != 0)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Destroy(parent.GetChild(i).gameObject);
            }
        }
        if (number == -1)
        {
            LoadNumberPrefabs(name + "Max", parent, Vector3.zero);
        }
        else if (number > 10000 || number < 0)
        {
            return;
        }
        else if (typeId == 2 && number <= 3)
        {
            //前三最特别显示
            LoadNumberPrefabs(name + "Top" + number, parent, Vector3.zero);
        }
        else
        {
            // Splits the number into digits. Example: 1234 gives 0,1,2,3,4 and takes the
            // four-digit branch. Since values above 10000 return early, only 10000 itself reaches
            // the five-digit branch.
            int n_10000 = number / 10000;
            int n_1000 = (number / 1000) % 10;
            int n_100 = (number / 100) % 10;
            int n_10 = (number / 10) % 10;
            int n_1 = number % 10;

            // Digits are spaced 30 units apart and centred on 0, so a four-digit number sits at
            // -45, -15, 15, 45.
            if (n_10000 != 0)
            {
                //五位数
                LoadNumberPrefabs(name + n_10000, parent, new Vector3(-60, 0, 0));
                LoadNumberPrefabs(name + n_1000, parent, new Vector3(-30, 0, 0));
                LoadNumberPrefabs(name + n_100, parent, new Vector3(0, 0, 0));
                LoadNumberPrefabs(name + n_10, parent, new Vector3(30, 0, 0));
                LoadNumberPrefabs(name + n_1, parent, new Vector3(60, 0, 0));
            }
            else if (n_1000 != 0)
            {
                //四位数
                LoadNumberPrefabs(name + n_1000, parent, new Vector3(-45, 0, 0));
                LoadNumberPrefabs(name + n_1, parent, new Vector3(45, 0, 0));
                LoadNumberPrefabs(name + n_100, parent, new Vector3(-15, 0, 0));
                LoadNumberPrefabs(name + n_10, parent, new Vector3(15, 0, 0));
            }
            else if (n_100 != 0)
            {
                //三位数
                LoadNumberPrefabs(name + n_100, parent, new Vector3(-30, 0, 0));
                LoadNumberPrefabs(name + n_10, parent, new Vector3(0, 0, 0));
                LoadNumberPrefabs(name + n_1, parent, new Vector3(30, 0, 0));
            }
            else if (n_10 != 0)
            {
                //两位数
                LoadNumberPrefabs(name + n_10, parent, new Vector3(-15, 0, 0));
                LoadNumberPrefabs(name + n_1, parent, new Vector3(15, 0, 0));
            }
            else
            {
                //一位数
                LoadNumberPrefabs(name + n_1, parent, new Vector3(0, 0, 0));
            }
        }
    }

    /// <summary>
    /// Spawns one prefab under parent at the given local position. The scale is restored after
    /// re-parenting, and the object is named after its resource path.
    /// </summary>
    void LoadNumberPrefabs(string path, Transform parent, Vector3 positon)
    {
        GameObject levelObject = Instantiate(Resources.Load("Prefabs/Numbers/" + path, typeof(GameObject))) as GameObject;
        Vector3 scale = levelObject.transform.localScale;
        levelObject.transform.parent = parent;
        levelObject.transform.localScale = scale;
        levelObject.transform.localPosition = positon;
        levelObject.name = path;
    }

    /// <summary>
    /// Maps offset group ids 1001..1051 to their display names. Any other id gives an empty string.
    /// </summary>
    public string MyLadderTopName(int groupId)
    {
        switch (groupId)
        {
            case 1001:
                return "统领组";
            case 1002:
                return "总司令组";
            case 1003:
                return "司令组";
            case 1004:
                return "大元帅组";
            case 1005:
                return "元帅组";
            case 1006:
                return "少帅组";
            case 1007:
                return "次帅组";
            case 1008:
                return "大将军组";
            case 1009:
                return "将军组";
            case 1010:
                return "特级上将组";
            case 1011:
                return "六星上将组";
            case 1012:
                return "五星上将组";
            case 1013:
                return "四星上将组";
            case 1014:
                return "三星上将组";
            case 1015:
                return "二星上将组";
            case 1016:
                return "一星上将组";
            case 1017:
                return "中将组";
            case 1018:
                return "下将组";
            case 1019:
                return "少将组";
            case 1020:
                return "高级准将组";
            case 1021:
                return "准将组";
            case 1022:
                return "大校组";
            case 1023:
                return "上校组";
            case 1024:
                return "中校组";
            case 1025:
                return "下校组";
            case 1026:
                return "少校组";
            case 1027:
                return "高级准校组";
            case 1028:
                return "准校组";
            case 1029:
                return "大尉组";
            case 1030:
                return "上尉组";
            case 1031:
                return "中尉组";
            case 1032:
                return "下尉组";
            case 1033:
                return "少尉组";
            case 1034:
                return "高级准尉组";
            case 1035:
                return "准尉组";
            case 1036:
                return "上级军士长组";
            case 1037:
                return "一级军士长组";
            case 1038:
                return "二级军士长组";
            case 1039:
                return "三级军士长组";
            case 1040:
                return "大士组";
            case 1041:
                return "上士组";
            case 1042:
                return "中士组";
            case 1043:
                return "下士组";
            case 1044:
                return "上等兵组";
            case 1045:
                return "一等兵组";
            case 1046:
                return "二等兵组";
            case 1047:
                return "三等兵组";
            case 1048:
                return "四等兵组";
            case 1049:
                return "五等兵组";
            case 1050:
                return "新兵组";
            case 1051:
                return "预备役组";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The scroll event is static, so it must be unsubscribed. Otherwise a destroyed menu would
    /// keep getting scroll callbacks.
    /// </summary>
    void OnDestroy()
    {
        UIEventListener.Get(m_backBtn).onClick -= OnGameClick;

        UIEventListener.Get(m_heroTopBtn).onClick -= OnTopClick;
        UIEventListener.Get(m_myTopBtn).onClick -= OnTopClick;

        SpringPanel.MyPanelReturnEvent -= MyLadderTopRefresh;
    }
}
