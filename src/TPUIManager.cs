/*
 * Keeps one persistent UI root that creates, caches and destroys screen prefabs by UI type, and
 * also holds saved player counters, pay replies and analytics calls. Start keeps the first
 * instance, publishes it and the background through TPCommonManager, and opens the screen named by
 * m_nowUIType. OnCreateUI records the requested type, returns if that type is already cached, and
 * otherwise calls a per-type helper. Many helpers first load the start scene and show the
 * background, then call OnGetUILoad, which loads the prefab at OnGetPath's path, builds it with
 * OnCreateUIByGameObject and caches it in m_dicForUI. The OnDestroyUI overloads remove one cached
 * screen or all of them, and pay replies are parsed by resultMessgae, which raises PayReturnEvent.
 */
using UnityEngine;
using System.Collections.Generic;

public class TPUIManager : MonoBehaviour
{
    /// <summary>
    /// GameObject of the first manager to run Start; a later copy sees it set and destroys itself,
    /// so only one manager survives scene loads.
    /// </summary>
    private static GameObject m_go;

    /// <summary>
    /// This object's transform; most created screens are parented under it, so they outlive level
    /// loads along with the manager.
    /// </summary>
    private Transform m_root;
      
    /// <summary>
    /// Background texture found under "Anchor/Texture"; the menu helpers switch it on and
    /// OnGotoFightUI switches it off.
    /// </summary>
    private GameObject m_bg;

    /// <summary>
    /// 管理所有UI的字典
    /// </summary>
    private Dictionary<E_UIType, GameObject> m_dicForUI = new Dictionary<E_UIType, GameObject>(10);

    /// <summary>
    /// Top bar created by OnTopUI; ShowTopUI does nothing while it is null.
    /// </summary>
    public static GameObject m_topUI;
    /// <summary>
    /// 现在UI类型
    /// </summary>
    public static E_UIType m_nowUIType = E_UIType.LOGINUI;


    public delegate void DelegateQuit();

    /// <summary>
    /// 付费返回事件 int类型 需要判断
    /// </summary>
    public delegate void PayReturnHandle(int result, string payCode);
    public static event DelegateQuit EventQuit;
    /// <summary>
    /// Raised by resultMessgae with a status code from 1 to 6 and the third field of the pay reply.
    /// </summary>
    public static event PayReturnHandle PayReturnEvent;

    /// <summary>
    /// Replaced by the code passed to each MyPayExpend call before that call sends it.
    /// </summary>
    private string payCode = "0001";
    /// <summary>
    /// Last raw pay reply string that resultMessgae received.
    /// </summary>
    private string result = string.Empty;




    // Use this for initialization
    void Start()
    {
        // A second manager, such as one in a scene loaded again, removes itself here and returns
        // before it touches any shared state.
        if (m_go)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            m_go = gameObject;
        }

        TPCommonManager.s_timeScale = Time.timeScale;

        // Other code reaches this instance through this field; MyInitData opens its screens
        // through it, so it depends on Start having run first.
        TPCommonManager.s_TPGameManager = this;

        m_root = transform;

        // The prefab must contain "Anchor/Texture"; without it FindChild gives null and reading
        // gameObject throws.
        m_bg = m_root.FindChild("Anchor/Texture").gameObject;

        TPCommonManager.s_MainBg = m_bg;

        // Needed because the helpers call Application.LoadLevel; the cached screens parented to
        // m_root survive only because this root does.
        DontDestroyOnLoad(gameObject);

        // With the default LOGINUI this reaches OnGotoLoginUI, which may open the main screen
        // instead.
        OnCreateUI(m_nowUIType);

        // Starts the analytics session just as OnApplicationPause does when the app comes back to
        // the foreground.
        DCAgent.onResume();

    }

    /// <summary>
    /// Pauses and resumes the analytics session in step with the app going to and returning from
    /// the background.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            DCAgent.onPause();
        }
        else
        {
            DCAgent.onResume();
        }
    }

    private void MyInitData()
    {
        // A missing NewPlayer key reads as 0, so a device with no saved flag counts as a new
        // player.
        if (PlayerPrefs.GetInt("NewPlayer", 0) == 0)
        {
            TPCommonManager.s_isNewPlayer = true;
        }
        else
        {
            TPCommonManager.s_isNewPlayer = false;
        }

        if (!PlayerPrefs.HasKey("LoginOut"))
        {
            PlayerPrefs.SetInt("LoginOut", 0);
        }

        // The first run seeds gold 3000 and diamonds 0 in PlayerPrefs and leaves s_goldCount and
        // s_diamondCount as they are; later runs copy both into shared state, each with a default
        // of 3000 when the key is absent.
        if (!PlayerPrefs.HasKey("FirstLogin"))
        {
            PlayerPrefs.SetInt("FirstLogin", 1);

            PlayerPrefs.SetInt("PlayerGold", 3000);

            PlayerPrefs.SetInt("PlayerDiamond", 0);
        }
        else
        {
            TPCommonManager.s_goldCount = PlayerPrefs.GetInt("PlayerGold", 3000);

            TPCommonManager.s_diamondCount = PlayerPrefs.GetInt("PlayerDiamond", 3000);
        }

        // Only the iOS and macOS players get the 60 fps target; other platforms keep the engine
        // default.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Application.targetFrameRate = 60;
        }

        TPDataManager.Instance().MyItemData();

        // The award dictionary is swapped for an empty one just before MyBossAward runs, so
        // repeated initialisation never builds on old entries.
        TPDataManager.Instance().m_bossAward = new Dictionary<string, TPBossAward>();

        TPDataManager.Instance().MyBossAward();

        // Saved FightPet data is dropped on every initialisation.
        if (PlayerPrefs.HasKey("FightPet"))
        {
            PlayerPrefs.DeleteKey("FightPet");
        }

        TPDataManager.Instance().OnInitWingmanData();

        TPDataManager.Instance().OnInitDebrisData();

        InitBossStyleCount();

        #region 逻辑判断跳转

        // New players go to the load screen, returning players to the main screen, which also
        // brings up the ship and the top bar.
        if (TPCommonManager.s_isNewPlayer)
        {
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.LOADUI);
        }
        else
        {
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.MAINUI);
        }

        #endregion

        //清除玩家无尽模式血数据
        if (PlayerPrefs.HasKey("PlayerPro"))
        {
            PlayerPrefs.DeleteKey("PlayerPro");
        }
    }

    private void InitBossStyleCount()
    {
        // LastTimeLogin holds a yyyyMMdd string; it must have at least eight digits, or Substring
        // or int.Parse throws. The day span is measured from midnight of the stored date, so a
        // login at 09:00 the next day gives 33 hours, Days 1, and resets the count to 5, while a
        // second login on the same day gives Days 0 and keeps the saved count.
        if (PlayerPrefs.HasKey("LastTimeLogin"))
        {
            string str = PlayerPrefs.GetString("LastTimeLogin");

            int year = int.Parse(str.Substring(0, 4));
            int month = int.Parse(str.Substring(4, 2));
            int day = int.Parse(str.Substring(6, 2));

            // The new date is written after the old one has been parsed, so the comparison below
            // still uses the previous login. When the key is absent, nothing in this method writes
            // it.
            PlayerPrefs.SetString("LastTimeLogin", System.DateTime.Now.ToString("yyyyMMdd"));

            System.TimeSpan ts = System.DateTime.Now - new System.DateTime(year, month, day);

            if (ts.Days >= 1)
            {
                PlayerPrefs.SetInt("BossCount", 5);
                TPCommonManager.s_bossStyleCount = 5;
                TPCommonManager.s_isCanBuyEveryDayGift = true;
            }
            else
            {
                // A missing BossCount key reads as 0.
                TPCommonManager.s_bossStyleCount = PlayerPrefs.GetInt("BossCount");
            }
        }
        else
        {
            TPCommonManager.s_bossStyleCount = 5;
        }

        // A missing key or any nonzero value turns the daily gift on; a stored 0 changes nothing,
        // so the daily reset above can still have turned it on.
        if (PlayerPrefs.HasKey("IsBuyGiftBag"))
        {
            if (PlayerPrefs.GetInt("IsBuyGiftBag") != 0)
            {
                TPCommonManager.s_isCanBuyEveryDayGift = true;
            }
        }
        else
        {
            TPCommonManager.s_isCanBuyEveryDayGift = true;
        }

        // The bomb count is only restored when a saved value exists; otherwise the item keeps its
        // current number.
        if (PlayerPrefs.HasKey("PlayerBoom"))
        {
            TPCommonManager.s_itemBomb.itemNumber = PlayerPrefs.GetInt("PlayerBoom");
        }
    }

    /// <summary>
    /// 初始化飞机
    /// </summary>
    private void CreatePlayer()
    {
        OnCreateUI(E_UIType.PLAYER);
    }

    /// <summary>
    /// 读取物体路径
    /// </summary>
    /// <param name="type"></param>
    private GameObject OnGetUILoad(E_UIType type)
    {
        GameObject go;

        // The first request for a type loads and instantiates its prefab, and every later request
        // returns the same cached instance. If no prefab is found at the path, temp is null and
        // OnCreateUIByGameObject fails on temp.transform.
        if (!m_dicForUI.TryGetValue(type, out go))
        {
            GameObject temp = Resources.Load(OnGetPath(type), typeof(GameObject)) as GameObject;

            go = OnCreateUIByGameObject(temp, type);

            // The TryGetValue miss above guarantees that Add never meets a duplicate key.
            m_dicForUI.Add(type, go);
        }

        return go;
    }

    /// <summary>
    /// 把读取出来的路径的物体设置位置大小
    /// </summary>
    /// <param name="temp"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    private GameObject OnCreateUIByGameObject(GameObject temp, E_UIType type)
    {
        // The prefab's local scale and position are read before instantiation and set again
        // afterwards, because setting the parent keeps the world transform and would change these
        // local values.
        Vector3 scale = temp.transform.localScale;

        Vector3 position = temp.transform.localPosition;

        // Depth overrides for five overlay types; every other type keeps the prefab's own z.
        if (type == E_UIType.GAMEENDUI)
        {
            position.z = -50;
        }
        else if (type == E_UIType.REVIVEUI)
        {
            position.z = -20;
        }
        else if (type == E_UIType.QUITUI)
        {
            position.z = -60;
        }
        else if (type == E_UIType.BuyDebris)
        {
            position.z = -50;
        }
        else if (type == E_UIType.RECONNECTION)
        {
            position.z = -40;
        }

        GameObject go = Instantiate(temp) as GameObject;

        // Seven types stay unparented at the scene root: player, quit, input name, revive,
        // buy-bomb, parse and daily login. All other types go under m_root.
        if (type != E_UIType.PLAYER && type != E_UIType.QUITUI && type != E_UIType.INPUTNAME && type != E_UIType.REVIVEUI && type != E_UIType.BUYBOOM && type != E_UIType.PARSEUI && type != E_UIType.EVERYDAYLOGIN)
        {
            go.transform.parent = m_root;
        }
        else if (type == E_UIType.PLAYER)
        {
            // The player object is activated whatever active state the prefab was saved with.
            go.SetActive(true);
            // Kept through the level load that the main screen asks for, as UI Root is.
            DontDestroyOnLoad(go);
        }

        // Scale and position are applied as local values, relative to m_root for parented screens
        // and to the world for the unparented ones.
        go.transform.localScale = scale;

        go.transform.localPosition = position;

        // Removes the "(Clone)" suffix that Instantiate adds, so "mainUI(Clone)" becomes "mainUI"
        // and matches the prefab name.
        go.name = go.name.Split('(')[0];

        return go;
    }

    private string OnGetPath(E_UIType type)
    {
        // Any type without a case, such as NONE, returns this empty path. Each path is relative to
        // a Resources folder and has no file extension.
        string path = string.Empty;

        switch (type)
        {
            case E_UIType.LOGINUI:

                path = "Prefabs/UI/UIScenes/loginUI";

                break;

            case E_UIType.LOADUI:

                path = "Prefabs/UI/UIScenes/loadUI";

                break;

            case E_UIType.MAINUI:

                path = "Prefabs/UI/UIScenes/mainUI";

                break;

            case E_UIType.FIGHTUI:

                path = "Prefabs/UI/UIScenes/FightUI";

                break;

            case E_UIType.REVIVEUI:

                path = "Prefabs/UI/UIScenes/NreviveUI";

                break;

            case E_UIType.GAMEENDUI:

                path = "Prefabs/UI/UIScenes/GameEndUI";

                break;

            case E_UIType.PROPUI:

                path = "Prefabs/UI/UIScenes/buyPropUI";

                break;

            case E_UIType.SETUI:

                path = "Prefabs/UI/UIScenes/setUI";

                break;

            case E_UIType.PLAYER:

                path = "Prefabs/UI/UIScenes/Player";

                break;

            case E_UIType.BUYGOLDUI:

                path = "Prefabs/UI/UIScenes/buyGoldUI";

                break;

            case E_UIType.TOPUI:

                path = "Prefabs/UI/UIScenes/GoldShow";

                break;

            case E_UIType.AWARDUI:

                path = "Prefabs/UI/UIScenes/LadderAwardUI";

                break;

            case E_UIType.QUITUI:

                path = "Prefabs/UI/UIScenes/QuitUI";

                break;

            case E_UIType.BUYDIAMONDUI:

                path = "Prefabs/UI/UIScenes/buyDiamondUI";

                break;

            case E_UIType.WINGMAN:

                path = "Prefabs/UI/UIScenes/wingmen/PetUI";

                break;

            case E_UIType.BOSSUI:

                path = "Prefabs/UI/UIScenes/BossUI";

                break;

            case E_UIType.BOSSENDUI:

                path = "Prefabs/UI/UIScenes/BossEndUI";

                break;

            case E_UIType.BuyDebris:

                path = "Prefabs/UI/UIScenes/BuyDebrisShow";

                break;

            case E_UIType.RECONNECTION:

                path = "Prefabs/UI/UIScenes/ReconnectionUI";

                break;

            case E_UIType.UPMENU:

                path = "Prefabs/UI/UIScenes/UpMenu";

                break;

            case E_UIType.RANKMENU:

                path = "Prefabs/UI/UIScenes/RankMenu";

                break;

            case E_UIType.TYRANTMENU:

                path = "Prefabs/UI/UIScenes/TyrantMenu";

                break;

            case E_UIType.PROMPTSHOWUI:

                path = "Prefabs/UI/RewardsShowUI/PromptShowUI";

                break;

            case E_UIType.EVERYDAYLOGIN:

                path = "Prefabs/UI/UIScenes/EveryDayUI";

                break;

            case E_UIType.INPUTNAME:

                path = "Prefabs/UI/UIScenes/InputNameUI";

                break;

            case E_UIType.BUYBOOM:

                path = "Prefabs/UI/UIScenes/NboomUI";

                break;

            case E_UIType.PARSEUI:

                path = "Prefabs/UI/UIScenes/NParseUI";

                break;
        }

        return path;
    }

    /// <summary>
    /// 设置UI类型 进行对应的创建UI
    /// </summary>
    /// <param name="type"></param>
    public void OnCreateUI(E_UIType type)
    {
        // The current type is recorded even when the screen is already cached and nothing else
        // happens, and Update reads this value.
        m_nowUIType = type;

        // A cached type skips its helper entirely, with no scene load, background change or top
        // bar; a cached MAINUI asked for from a fight scene therefore stays in that scene.
        if (m_dicForUI.ContainsKey(type))
        {
            return;
        }

        switch (type)
        {
            case E_UIType.LOGINUI:

                OnGotoLoginUI();

                break;

            case E_UIType.GAMEENDUI:

                OnCreateGameEndUI();

                break;

            case E_UIType.MAINUI:

                // The main screen also brings up the ship and the top bar, and each of these goes
                // through its own cache entry.
                OnCreateMainUI();

                CreatePlayer();

                OnTopUI();

                break;

            case E_UIType.AWARDUI:

                OnCreateAwardUI();

                break;

            case E_UIType.LOADUI:

                OnGotoLoadUI();

                break;

            case E_UIType.PROPUI:

                OnGotoPropUI();
                OnTopUI();
                break;

            case E_UIType.FIGHTUI:

                OnGotoFightUI();

                break;

            case E_UIType.REVIVEUI:

                OnGotoReviveUI();

                break;

            case E_UIType.SETUI:

                OnGotoSetUI();

                break;

            case E_UIType.BUYGOLDUI:

                OnBuyGoldUI();
                OnTopUI();
                break;

            case E_UIType.QUITUI:

                OnCreateQuitUI();

                break;

            case E_UIType.PLAYER:

                OnCreatePlayerUI();

                break;

            case E_UIType.BUYDIAMONDUI:

                OnBuyDiamondUI();

                break;

            case E_UIType.WINGMAN:

                OnCreatePetUI();

                break;
            case E_UIType.BOSSUI:

                OnCreateBossUI();

                break;

            case E_UIType.BOSSENDUI:

                OnCreateBossEndUI();

                break;

            case E_UIType.BuyDebris:

                OnBuyDebrisUI();

                break;

            case E_UIType.RECONNECTION:

                OnReconnUI();

                break;

            case E_UIType.UPMENU:

                OnCreateUpUI();

                OnTopUI();

                break;

            case E_UIType.RANKMENU:

                OnCreateRankUI();

                break;

            case E_UIType.TYRANTMENU:

                OnCreateTyrantUI();

                break;

            case E_UIType.PROMPTSHOWUI:

                OnCreatePromptUI();

                break;

            case E_UIType.EVERYDAYLOGIN:

                OnCreateEveryUI();

                break;

            case E_UIType.INPUTNAME:

                OnInputNameUI();

                break;

            case E_UIType.BUYBOOM:

                OnBuyBoomUI();

                break;

            case E_UIType.PARSEUI:

                OnParseUI();

                break;
        }
    }

    private void OnParseUI()
    {
        OnGetUILoad(E_UIType.PARSEUI);
    }

    private void OnBuyBoomUI()
    {
        OnGetUILoad(E_UIType.BUYBOOM);
    }

    private void OnInputNameUI()
    {
        OnGetUILoad(E_UIType.INPUTNAME);
    }

    private void OnCreateEveryUI()
    {
        OnGetUILoad(E_UIType.EVERYDAYLOGIN);
    }

    private void OnCreatePromptUI()
    {
        OnGetUILoad(E_UIType.PROMPTSHOWUI);
    }

    private void OnCreateTyrantUI()
    {
        // Same steps as the other menu helpers, with the background switched on before the start
        // scene loads.
        if (!m_bg.activeSelf)
        {
            m_bg.SetActive(true);
        }

        if (Application.loadedLevel != (int)E_SCENETYPE.START)
        {
            // LoadLevel takes effect at the end of the frame, so the screen created just below is
            // built in the current scene and survives the switch only because it is parented under
            // the persistent root.
            Application.LoadLevel((int)E_SCENETYPE.START);
        }

        OnGetUILoad(E_UIType.TYRANTMENU);
    }

    private void OnCreateRankUI()
    {
        OnGetUILoad(E_UIType.RANKMENU);
    }

    private void OnCreateUpUI()
    {
        if (Application.loadedLevel != (int)E_SCENETYPE.START)
        {
            Application.LoadLevel((int)E_SCENETYPE.START);
        }

        if (!m_bg.activeSelf)
        {
            m_bg.SetActive(true);
        }

        OnGetUILoad(E_UIType.UPMENU);
    }

    public void OnReconnUI()
    {
        OnGetUILoad(E_UIType.RECONNECTION);
    }

    public GameObject OnBuyDebrisUI()
    {
        return OnGetUILoad(E_UIType.BuyDebris);
    }

    private void OnCreateBossEndUI()
    {
        OnGetUILoad(E_UIType.BOSSENDUI);
    }

    private void OnCreateBossUI()
    {
        OnGetUILoad(E_UIType.BOSSUI);
    }

    private void OnCreatePetUI()
    {
        OnGetUILoad(E_UIType.WINGMAN);
    }

    private void OnCreateQuitUI()
    {
        OnGetUILoad(E_UIType.QUITUI);
    }

    private void OnTopUI()
    {
        m_topUI = OnGetUILoad(E_UIType.TOPUI);
    }

    /// <summary>
    /// Each call replaces the tween with a new one that slides the bar: type 0 moves it from y 518
    /// down to 440, any other value moves it back up.
    /// </summary>
    public static void ShowTopUI(int type)
    {
        if (null != m_topUI)
        {
            // The bar must have a child named "Top"; without it FindChild returns null and
            // GetComponent throws.
            TweenPosition tp = m_topUI.transform.FindChild("Top").GetComponent<TweenPosition>();


            if (null != tp)
            {
                Destroy(tp);
            }

            tp = m_topUI.transform.FindChild("Top").gameObject.AddComponent<TweenPosition>();

            if (type == 0)
            {

                tp.from = new Vector3(0, 518.0f);
                tp.to = new Vector3(0, 440);

                tp.duration = 0.5f;

            }
            else
            {
                tp.from = new Vector3(0, 440);
                tp.to = new Vector3(0, 518.0f);
                tp.duration = 0.5f;
            }
        }
    }

    private void OnBuyGoldUI()
    {
        OnGetUILoad(E_UIType.BUYGOLDUI);
    }

    private void OnBuyDiamondUI()
    {
        // Reset only when the diamond screen is actually built, so a cached screen keeps the
        // flag's current value.
        TPCommonManager.s_isCloseBuyCollder = false;

        OnGetUILoad(E_UIType.BUYDIAMONDUI);
    }
    private void OnGotoSetUI()
    {
        OnGetUILoad(E_UIType.SETUI);
    }

    /// <summary>
    /// 特定删除
    /// </summary>
    /// <param name="type"></param>
    public void OnDestroyUI(E_UIType type)
    {
        // The current type is cleared even when the given type was not cached.
        m_nowUIType = E_UIType.NONE;

        GameObject go;

        if (m_dicForUI.TryGetValue(type, out go))
        {
            m_dicForUI.Remove(type);

            Destroy(go);

            // The main screen owns the ship: removing MAINUI also destroys and uncaches PLAYER, so
            // the next MAINUI request builds both again. The top bar stays cached.
            if (type == E_UIType.MAINUI)
            {
                if (m_dicForUI.TryGetValue(E_UIType.PLAYER, out go))
                {
                    m_dicForUI.Remove(E_UIType.PLAYER);

                    Destroy(go);
                }
            }
        }
    }

    /// <summary>
    /// 所有都删除 场景切换的临界条件
    /// </summary>
    public void OnDestroyUI()
    {
        m_nowUIType = E_UIType.NONE;

        // Every cached screen is destroyed, the persistent player included, and the dictionary is
        // cleared only after the loop because removing entries during a foreach would throw.
        foreach (KeyValuePair<E_UIType, GameObject> item in m_dicForUI)
        {
            Destroy(item.Value);
        }

        m_dicForUI.Clear();
    }

    /// <summary>
    /// Forgets the cached entry without destroying its object, which the caller then owns; the next
    /// request for that type builds a new instance.
    /// </summary>
    public void OnRemoveType(E_UIType type)
    {
        if (m_dicForUI.ContainsKey(type))
        {
            m_dicForUI.Remove(type);
        }
    }

    private void OnGotoLoginUI()
    {
        if (Application.loadedLevel != (int)E_SCENETYPE.START)
        {
            // The start scene is loaded only when it is not the current level index; the screens
            // below are built before the switch completes and survive it under the persistent
            // root.
            Application.LoadLevel((int)E_SCENETYPE.START);
        }

        if (!m_bg.activeSelf)
        {
            m_bg.SetActive(true);
        }


        // A successful login that has not been logged out skips the login screen and opens the
        // main screen with its ship and top bar, while m_nowUIType stays LOGINUI.
        if (TPCommonManager.s_loginPara != null && TPCommonManager.s_loginPara.result == 1 && !TPCommonManager.s_isLoginOut)
        {
            OnGetUILoad(E_UIType.MAINUI);
            CreatePlayer();
            OnTopUI();
        }
        else
        {
            OnGetUILoad(E_UIType.LOGINUI);
        }
    }

    private void OnCreatePlayerUI()
    {
        OnGetUILoad(E_UIType.PLAYER);
    }

    /// <summary>
    /// 战斗UI
    /// </summary>
    private void OnGotoFightUI()
    {
        // The fight screen hides the background and clears the end flag, and unlike the menu
        // helpers it never loads a scene.
        m_bg.SetActive(false);

        TPCommonManager.s_isEnd = false;

        OnGetUILoad(E_UIType.FIGHTUI);

    }

    private void OnGotoReviveUI()
    {
        OnGetUILoad(E_UIType.REVIVEUI);
    }

    private void OnGotoPropUI()
    {
        if (Application.loadedLevel != (int)E_SCENETYPE.START)
        {
            Application.LoadLevel((int)E_SCENETYPE.START);
        }

        if (!m_bg.activeSelf)
        {
            m_bg.SetActive(true);
        }

        OnGetUILoad(E_UIType.PROPUI);
    }

    private void OnGotoLoadUI()
    {
        // This helper leaves the background as it is.
        if (Application.loadedLevel != (int)E_SCENETYPE.START)
        {
            Application.LoadLevel((int)E_SCENETYPE.START);
        }

        OnGetUILoad(E_UIType.LOADUI);
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    private void OnCreateGameEndUI()
    {
        // Ignored in the start scene, although OnCreateUI has already set m_nowUIType to
        // GAMEENDUI, which Update then checks.
        if (Application.loadedLevel == (int)E_SCENETYPE.START)
        {
            return;
        }

        TPCommonManager.s_isEnd = true;

        OnGetUILoad(E_UIType.GAMEENDUI);
    }

    private void OnCreateMainUI()
    {
        if (Application.loadedLevel != (int)E_SCENETYPE.START)
        {
            Application.LoadLevel((int)E_SCENETYPE.START);
        }

        if (!m_bg.activeSelf)
        {
            m_bg.SetActive(true);
        }

        OnGetUILoad(E_UIType.MAINUI);
    }

    /// <summary>
    /// 领奖UI
    /// </summary>
    private void OnCreateAwardUI()
    {
        if (Application.loadedLevel != (int)E_SCENETYPE.START)
        {
            Application.LoadLevel((int)E_SCENETYPE.START);
        }

        if (!m_bg.activeSelf)
        {
            m_bg.SetActive(true);
        }

        OnGetUILoad(E_UIType.AWARDUI);
    }

    /// <summary>
    /// 震动
    /// </summary>

    public static void Shake()
    {
        Handheld.Vibrate();
    }


    /// <summary>
    /// 游戏类型判断（是否读取关卡，比如无尽模式）
    /// </summary>
    /// <returns></returns>
    public int OnIsGameOver()
    {
        //  没有进入boss关卡
        if (Application.loadedLevel <= (int)E_SCENETYPE.MAINUI && TPCommonManager.s_isBossStyle == 0)
        {
            // Return codes, traced: no boss level and a level index at or below MAINUI; play type
            // 1 gives 1 with lives left and 4 without; any other play type gives 0 in the MAINUI
            // scene, 1 in a lower scene, and 2 with no lives. Every other case returns 0. For
            // example play type 0, zero lives and no boss level give 2.
            if (TPCommonManager.s_playType == 1)
            {
                if (TPCommonManager.s_playerOfLive > 0)
                {
                    return 1;
                }
                else
                {
                    return 4;
                }
            }
            else
            {
                if (TPCommonManager.s_playerOfLive > 0)
                {
                    if (Application.loadedLevel == (int)E_SCENETYPE.MAINUI)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return 2;
                }
            }
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// boss关卡游戏结束判断
    /// </summary>
    /// <returns></returns>
    public bool OnIsBossGameOver()
    {
        // True only past the MAINUI level index, in boss style 1, with no lives left.
        if (Application.loadedLevel > (int)E_SCENETYPE.MAINUI && TPCommonManager.s_isBossStyle == 1 && TPCommonManager.s_playerOfLive <= 0)
        {
            return true;
        }

        return false;
    }

    void Update()
    {

        if (m_nowUIType == E_UIType.RECONNECTION)
        {
            return;
        }

        if (m_nowUIType == E_UIType.GAMEENDUI)
        {
            return;
        }

        if (m_nowUIType == E_UIType.BOSSENDUI)
        {
            return;
        }

        if (TPCommonManager.s_playType == 1)
        {
            return;
        }

        // 阻止系统返回按钮（ 废弃的功能 ）
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                return;
            }
        }
    }


    #region 易登录相关

    /// <summary>
    /// 显示无金幣菜单
    /// </summary>
    public void CreateNoGoldMenu(string path)
    {
        // The prefab is loaded from the ShowFrame folder plus the given name and instantiated at
        // the scene root; it is neither parented nor cached.
        GameObject go = Instantiate(Resources.Load("Prefabs/UI/ShowFrame/" + path)) as GameObject;
    }

    public void CreateLabelShow(string str)
    {
        GameObject go = Instantiate(Resources.Load("Prefabs/UI/Menu/Show/ReminderShow")) as GameObject;

        // 统一大小
        Vector3 localScale = go.transform.localScale;

        // The reminder goes under "Anchor" so it shows on the UI root; its scale is read before
        // parenting and set again afterwards, because reparenting changes local scale.
        go.transform.parent = m_root.Find("Anchor");

        go.transform.localScale = localScale;

        // A z of -100 sets its depth apart from the overlays, whose z values range from -20 to
        // -60.
        go.transform.localPosition = new Vector3(0, 0, -100.0f);

        go.transform.FindChild("Label").gameObject.SetActive(true);

        go.transform.FindChild("Label").GetComponent<UILabel>().text = str;

        // The reminder removes itself one second after it is created.
        Destroy(go, 1.0f);
    }


    private void resultMessgae(string strx)
    {
        print(strx);

        result = strx;

        // The reply is split on ';': field 0 is the status and field 2 the pay code, so a reply
        // with fewer than three fields throws when field 2 is read. Tracing "success;x;0004" gives
        // status 1, the event receives (1, "0004"), and the charge reported is 5.
        string[] array = strx.Split(';');

        // An unknown status keeps this value 4 and clears s_isPayObject, as every non-success
        // status does.
        int resultState = 4;

        switch (array[0])
        {
            case "success": resultState = 1; break;

            case "pass": resultState = 2; TPCommonManager.s_isPayObject = false; break;

            case "pause": resultState = 3; TPCommonManager.s_isPayObject = false; break;

            case "error": resultState = 4; TPCommonManager.s_isPayObject = false; break;

            case "fail": TPCommonManager.s_isPayObject = false; resultState = 5; break;

            case "cancel": TPCommonManager.s_isPayObject = false; resultState = 6; break;

            default: TPCommonManager.s_isPayObject = false; break;
        }

        if (PayReturnEvent != null)
        {
            PayReturnEvent(resultState, array[2]);
        }

        // Only a successful payment goes on to the analytics charge report.
        if (resultState != 1)
        {
            return;
        }


        int num = 0;

        // An unlisted code leaves num at 0, and a zero charge is still reported.
        switch (array[2])
        {
            case "0001": num = 15; break;
            case "0002": num = 10; break;
            case "0003": num = 2; break;
            case "0004": num = 5; break;
            case "0005": num = 10; break;
            case "0006": num = 2; break;
            case "0007": num = 2; break;
            case "0008": num = 2; break;
            case "0009": num = 2; break;
            case "0010": num = 2; break;
            case "0011": num = 2; break;
            case "0012": num = 6; break;
            case "0013": num = 10; break;
            case "0014": num = 2; break;
            case "0015": num = 5; break;
            case "0016": num = 10; break;
            case "0017": num = 6; break;
        }

        print(num);

        DCVirtualCurrency.onChargeOnlySuccess(num, "RMB", "短信支付");
    }

    public void  MyPayExpend ( string code)
    {
        payCode = code;

        // Reaches the current Android activity through the Unity player class and calls its Pay
        // method with the code and three empty strings.
        AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject jo = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        jo.Call("Pay", payCode, string.Empty, string.Empty, string.Empty);

        Debug.Log(payCode);
    }

    public void SetIntPlayerPrefs(int type, int args)
    {
        int tempCount = 0;

        switch (type)
        {
            case (int)E_PlayCount.E_LIVECOUNT:

                // The stored count plus args is clamped at zero, so stored 2 with args -5 gives -3
                // and saves 0. The consume event always reports 1, whatever size a negative args
                // has.
                tempCount = PlayerPrefs.GetInt("PlayerLive", 0) + args;

                tempCount = tempCount < 0 ? 0 : tempCount;

                PlayerPrefs.SetInt("PlayerLive", tempCount);

                if (args > 0)
                {
                    // 获得物品的统计
                    DCItem.get("生命", "消耗品", args, "充值奖励");
                }
                else if (args < 0)
                {
                    // 商品消耗统计
                    DCItem.consume("生命", "消耗品", 1, "玩家战斗消耗");
                }

                break;

            case (int)E_PlayCount.E_GOLDCOUNT:

                // After the clamp s_goldCount is read back from PlayerPrefs. Only gains are
                // reported to analytics; spending gold reports nothing.
                tempCount = PlayerPrefs.GetInt("PlayerGold", 0) + args;

                tempCount = tempCount < 0 ? 0 : tempCount;

                PlayerPrefs.SetInt("PlayerGold", tempCount);

                TPCommonManager.s_goldCount = PlayerPrefs.GetInt("PlayerGold");

                if (args > 0)
                {
                    // 虚拟货币获取数值统计
                    DCCoin.gain("奖励", "金币", args, TPCommonManager.s_goldCount);
                }

                break;

            case (int)E_PlayCount.E_SKILLCOUNT:

                tempCount = PlayerPrefs.GetInt("PlayerBoom", 0) + args;

                tempCount = tempCount < 0 ? 0 : tempCount;

                PlayerPrefs.SetInt("PlayerBoom", tempCount);

                // The in-session skill count mirrors the clamped stored value.
                TPCommonManager.s_skillNum = tempCount;

                if (args > 0)
                {
                    // 获得物品的统计
                    DCItem.get("炸弹", "消耗品", args, "充值奖励");
                }
                else if (args < 0)
                {
                    // 商品消耗统计
                    DCItem.consume("炸弹", "消耗品", 1, "玩家战斗消耗");
                }

                break;
        }

        // Save runs even for an unknown type, which changes nothing.
        PlayerPrefs.Save();
    }

    public void ReduceLive()
    {
        // Stored extra lives are spent first; s_playerOfLive only drops once none are left. Stored
        // 1 becomes 0 with the session count unchanged, and the next call lowers the session
        // count.
        int tempCount = PlayerPrefs.GetInt("PlayerLive", 0);

        if (tempCount > 0)
        {
            tempCount--;

            PlayerPrefs.SetInt("PlayerLive", tempCount);

            PlayerPrefs.Save();
        }
        else
        {
            TPCommonManager.s_playerOfLive--;
        }
    }

    public int GetIntPlayerPrefs(int type)
    {
        int result = 0;

        // Gold and unknown types fall through and return 0.
        switch (type)
        {
            case (int)E_PlayCount.E_LIVECOUNT:

                result = PlayerPrefs.GetInt("PlayerLive", 0);

                break;

            case (int)E_PlayCount.E_SKILLCOUNT:

                result = PlayerPrefs.GetInt("PlayerBoom", 0);

                break;

        }

        return result;
    }

    public void DeletePlayerPrefs()
    {
        // The four keys are removed without PlayerPrefs.Save, so the removal is written to disk
        // only when PlayerPrefs is next saved.
        PlayerPrefs.DeleteKey("PlayerLive");

        PlayerPrefs.DeleteKey("PlayerBoom");

        PlayerPrefs.DeleteKey("MyTopName");

        PlayerPrefs.DeleteKey("UserMaxScore");
    }

    #endregion
}
