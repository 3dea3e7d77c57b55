/*
 * Upgrade screen for the selected plane's four stats, each with a level from 0 to 10. The levels
 * are stored in PlayerPrefs under "MyPlane" plus the plane id, as four comma-separated numbers.
 * InitData reads that record and fills the bonus labels, costs and sliders. A stat can go up one
 * level for gold through GoldUpPlane, or jump to 10 through a payment whose result arrives in
 * PayReturnEvent. After either path, the matching global in TPCommonManager is recomputed from
 * m_addLevel and the plane's level table. s_isPayObject is raised when a payment starts and blocks
 * the other buttons until the result comes back.
 */
using UnityEngine;

public class TPUpMenu : MonoBehaviour {
    public GameObject m_backBtn;
    public GameObject m_beginBtn;
    public UILabel[] m_addLabel;
    public UILabel[] m_goldNumber;
    public GameObject[] m_upMax;
    public GameObject[] m_upBtn;
    public GameObject[] m_goldShow;
    public UISlider[] m_slider;
    /// <summary>
    /// Current level per stat, indexed like the UI arrays: 0 fire, 1 score, 2 bomb hit, 3 time. It
    /// is written back to PlayerPrefs after every change.
    /// </summary>
    private int[] m_addLevel = new int[4];

    private void Start() {
        TPCommonManager.s_SceneName = "UpMenu";
        // Assigning with = replaces any click handler already on these buttons instead of adding
        // to it.
        UIEventListener.Get(m_backBtn).onClick = OnGameClick;
        UIEventListener.Get(m_beginBtn).onClick = OnGameClick;
        TPUIManager.PayReturnEvent += PayReturnEvent;

        // Each of the UI arrays must hold at least four entries, or this loop and the later
        // indexing fail.
        for (int i = 0; i < 4; i++) {
            UIEventListener.Get(m_upMax[i]).onClick = OnUpMaxClick;
            UIEventListener.Get(m_upBtn[i]).onClick = OnUpClick;
        }
        InitData();
    }

    private void PayReturnEvent(int result, string payCode) {
        // Only result 1 counts as success here. Any other result returns before s_isPayObject is
        // cleared, so the upgrade and back buttons stay blocked.
        if (result != 1)
            return;
        switch (payCode) {
            case "0007":
            RmbUpPlane(0);
                // Same fire formula as the gold path. At level 10 with s_fireAddOfPet 2, the
                // result is 10*100+1000+2*10 = 2020.
                TPCommonManager.s_playerWeaponAdd = (int)m_addLevel[0] * 100 + 1000 + (int)TPCommonManager.s_fireAddOfPet * 10;
                m_addLabel[0].text = string.Empty + TPDataManager.Instance().m_planeData[TPCommonManager.s_MySelectPlaneId].m_levelMoney[m_addLevel[0]].fireAdd;
                break;
            case "0008":
            RmbUpPlane(1);
			    // The score bonus per level grows with the plane id. For plane 102 at level 4, it
			    // is 4*(30+1*10) = 160. Plane 101 gives 30 per level.
			    TPCommonManager.s_scoresBonus_a1 = m_addLevel[1] * (30 + (TPCommonManager.s_MySelectPlaneId - 101) * 10);
                m_addLabel[1].text = TPDataManager.Instance().m_planeData[TPCommonManager.s_MySelectPlaneId].m_levelMoney[m_addLevel[1]].scoreAdd;

                break;
            case "0009":
			    RmbUpPlane(2);
                // bombHit is cast to int before being stored and shown.
                TPCommonManager.s_bombHitData = (int)TPDataManager.Instance().m_planeData[TPCommonManager.s_MySelectPlaneId].m_levelMoney[m_addLevel[2]].bombHit;    
                m_addLabel[2].text = string.Empty + TPCommonManager.s_bombHitData;
                break;
            case "0010":
			    RmbUpPlane(3);
                TPCommonManager.s_intensifyTime = TPDataManager.Instance().m_planeData[TPCommonManager.s_MySelectPlaneId].m_levelMoney[m_addLevel[3]].time;
                m_addLabel[3].text = string.Empty + TPCommonManager.s_intensifyTime;
                break;
        }
        TPCommonManager.s_isPayObject = false;
    }

    private void OnUpClick(GameObject go) {
        // Ignores multi-touch and any tap made while a payment is pending.
        if (Input.touchCount > 1 || TPCommonManager.s_isPayObject) return;
        // Button object names map to stat indexes: "Up1" to "Up4" become 0 to 3. An unknown name
        // changes nothing.
        switch (go.name) {
            case "Up1":
                if (GoldUpPlane(0)) {
                    // Recomputed only when the gold upgrade succeeded, so a refused purchase
                    // leaves the current bonus in place.
                    TPCommonManager.s_playerWeaponAdd = (int)m_addLevel[0] * 100 + 1000 + (int)TPCommonManager.s_fireAddOfPet * 10;
                    m_addLabel[0].text = string.Empty + TPDataManager.Instance().m_planeData[TPCommonManager.s_MySelectPlaneId].m_levelMoney[m_addLevel[0]].fireAdd;

                }
                break;
            case "Up2":
                if (GoldUpPlane(1)) {
                    TPCommonManager.s_scoresBonus_a1 = m_addLevel[1] * (30 + (TPCommonManager.s_MySelectPlaneId - 101) * 10);
                    m_addLabel[1].text = TPDataManager.Instance().m_planeData[TPCommonManager.s_MySelectPlaneId].m_levelMoney[m_addLevel[1]].scoreAdd;
                }
                break;
            case "Up3":
                if (GoldUpPlane(2)) {
                    TPCommonManager.s_bombHitData = (int)TPDataManager.Instance().m_planeData[TPCommonManager.s_MySelectPlaneId].m_levelMoney[m_addLevel[2]].bombHit;
                    m_addLabel[2].text = string.Empty + TPCommonManager.s_bombHitData;
                }
                break;
            case "Up4":
                if (GoldUpPlane(3)) {
                    TPCommonManager.s_intensifyTime = TPDataManager.Instance().m_planeData[TPCommonManager.s_MySelectPlaneId].m_levelMoney[m_addLevel[3]].time;
                    m_addLabel[3].text = string.Empty + TPCommonManager.s_intensifyTime;
                }
                break;
        }
        TPCommonManager.s_isPayObject = false;
    }
    /// <summary>
    /// 金币升级
    /// </summary>
    /// <param name="btnId"></param>
    /// <returns>是否升级成功</returns>
    private bool GoldUpPlane(int btnId) {
        // The price is the nextMoney string stored at the current level, parsed as an int. Level
        // n's entry is what it costs to reach n+1.
        int goldNum = int.Parse(TPDataManager.Instance().m_planeData[TPCommonManager.s_MySelectPlaneId].m_levelMoney[m_addLevel[btnId]].nextMoney);
        // 金币不足，弹出金币不足提示框
        if (goldNum > TPCommonManager.s_goldCount) {
            // Not enough gold opens the gold supply menu and returns false with the level
            // unchanged.
            TPCommonManager.s_TPGameManager.CreateNoGoldMenu("GoldSupplyUI");
            return false;
        } 
        // Gold is deducted before the level rises. DCCoin.lost is then given the amount spent and
        // the remaining gold count.
        TPCommonManager.s_goldShowManager.ShowChangeGold(-goldNum);
        m_addLevel[btnId]++;
        DCCoin.lost("战机升级", "金币", goldNum, TPCommonManager.s_goldCount);
        SetBtnActive(m_addLevel[btnId], btnId);
        // level / 10f maps levels 0 to 10 onto the slider's 0 to 1 range; level 5 gives 0.5.
        m_slider[btnId].sliderValue = (m_addLevel[btnId] / 10f);
        // The record is rebuilt from all four levels, so saving one stat never resets the others.
        string addString = m_addLevel[0] + "," + m_addLevel[1] + "," + m_addLevel[2] + "," + m_addLevel[3];
        // 存储升级信息
        PlayerPrefs.SetString("MyPlane" + TPCommonManager.s_MySelectPlaneId, addString);
        // Shows the price for the next level, read at the new index.
        m_goldNumber[btnId].text = "X " + TPDataManager.Instance().m_planeData[TPCommonManager.s_MySelectPlaneId].m_levelMoney[m_addLevel[btnId]].nextMoney;
        return true;
    }

    private void RmbUpPlane(int btnId) {
        // A paid upgrade sets the stat straight to the maximum 10 and charges no gold.
        // SetBtnActive then disables both of its buttons.
        m_addLevel[btnId] = 10;
        SetBtnActive(m_addLevel[btnId], btnId);
        m_slider[btnId].sliderValue = (m_addLevel[btnId] / 10f);
        string addString = m_addLevel[0] + "," + m_addLevel[1] + "," + m_addLevel[2] + "," + m_addLevel[3];
        // 存储升级信息
        PlayerPrefs.SetString("MyPlane" + TPCommonManager.s_MySelectPlaneId, addString);
    }

    /// <summary>
    /// The pay request is sent first and the pending flag raised after. The flag is cleared in
    /// PayReturnEvent only on result 1.
    /// </summary>
    private void OnUpMaxClick(GameObject go) {
        switch (go.name) {
            case "MaxUp1":
                TPCommonManager.s_TPGameManager.MyPayExpend("0007");
                break;
            case "MaxUp2":
                TPCommonManager.s_TPGameManager.MyPayExpend("0008");
                break;
            case "MaxUp3":
                TPCommonManager.s_TPGameManager.MyPayExpend("0009");
                break;
            case "MaxUp4":
                TPCommonManager.s_TPGameManager.MyPayExpend("0010");
                break;
        }
        TPCommonManager.s_isPayObject = true;
    }


    private void OnGameClick(GameObject go) {
        if (Input.touchCount > 1 || TPCommonManager.s_isPayObject) return;
        // 开始游戏
        if (go.name.Equals("BeginBtn")) {
            // Raises the flags the game uses to start a fresh run, then swaps the prop UI for the
            // loading UI.
            TPCommonManager.s_isStartGame = true;

            TPCommonManager.s_playerProtectBlood = 200;
            if (null != TPCommonManager.s_audioManager) {
                TPCommonManager.s_audioManager.PlayingInputBtnAudio();
            }
            TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.PROPUI);
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.LOADUI);

            // 设置关卡血量
            TPCommonManager.s_playerBloodNew = TPCommonManager.s_playerBlood;

            //如果存储的信息中保存了炸弹的信息，则读取信息
            if (PlayerPrefs.HasKey("PlayerBoom")) {
                TPCommonManager.s_itemBomb.itemNumber = PlayerPrefs.GetInt("PlayerBoom");
                TPCommonManager.s_skillNum = TPCommonManager.s_itemBomb.itemNumber;
            }

            TPCommonManager.s_TPGameManager.OnDestroyUI();
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.LOADUI);

            TPCommonManager.s_isNewGame = true;
        } // 返回主菜单
        else if (go.name.Equals("BackBtn")) {
            TPCommonManager.s_TPGameManager.OnDestroyUI();
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.MAINUI);
        } else if (go.name.Equals("GoldBtn")) {
            TPCommonManager.s_TPGameManager.OnDestroyUI();
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.BUYGOLDUI);
        }
    }
    /// <summary>
    /// 初始化加成信息
    /// </summary>
    private void InitData() {
        // A missing record falls back to "0,0,0,0". Each entry is parsed and used directly as an
        // index into the plane's level table, so a stored level must be a valid index.
        string[] data = PlayerPrefs.GetString("MyPlane" + TPCommonManager.s_MySelectPlaneId, "0,0,0,0").Split(',');
        m_addLabel[0].text = string.Empty + TPDataManager.Instance().m_planeData[TPCommonManager.s_MySelectPlaneId].m_levelMoney[int.Parse(data[0])].fireAdd;
        m_addLabel[1].text = string.Empty + TPDataManager.Instance().m_planeData[TPCommonManager.s_MySelectPlaneId].m_levelMoney[int.Parse(data[1])].scoreAdd;
        m_addLabel[2].text = string.Empty + TPDataManager.Instance().m_planeData[TPCommonManager.s_MySelectPlaneId].m_levelMoney[int.Parse(data[2])].bombHit;
        m_addLabel[3].text = string.Empty + TPDataManager.Instance().m_planeData[TPCommonManager.s_MySelectPlaneId].m_levelMoney[int.Parse(data[3])].time;

        // 本地存储的 等级
        for (int i = 0; i < 4; i++) {
            m_goldNumber[i].text = "X " + TPDataManager.Instance().m_planeData[TPCommonManager.s_MySelectPlaneId].m_levelMoney[int.Parse(data[i])].nextMoney;
            m_addLevel[i] = int.Parse(data[i]);
            m_slider[i].sliderValue = (m_addLevel[i] / 10f);
            // 设置按钮是否被激活
            SetBtnActive(m_addLevel[i], i);
        }
    }
    /// <summary>
    /// 等级达到最大后
    /// 禁用button 修改背景 隐藏金币显示
    /// </summary>
    private void SetBtnActive(int level, int id) {
        // At level 10 or above, both buttons are disabled, their backgrounds swapped and the gold
        // cost hidden. Lower levels change nothing, so this never re-enables a button.
        if (level >= 10) {
            m_upBtn[id].GetComponent<BoxCollider>().enabled = false;
            m_upBtn[id].transform.Find("Background").GetComponent<UISprite>().spriteName = "shengji1";
            m_upMax[id].GetComponent<BoxCollider>().enabled = false;
            m_upMax[id].transform.Find("Background").GetComponent<UISprite>().spriteName = "manji1";
            m_goldShow[id].SetActive(false);
        }
    }
    private void OnDestroy() {
        // Unsubscribing keeps the static pay event from calling into a destroyed menu.
        TPUIManager.PayReturnEvent -= PayReturnEvent;
    }
}
