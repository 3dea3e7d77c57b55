using UnityEngine;

/// <summary>
/// Main screen: opens the screens that return here, switches planes and offers the daily gift.
/// </summary>
public class TPMainUI : MonoBehaviour
{
    public delegate void PlaneChangeHandle(int id, int type);
    public static event PlaneChangeHandle eventPlaneChange;

    public GameObject[] m_btnArr;
    public GameObject m_giftBtn;

    private static int[] s_planeIds = { 101, 102, 103 };

    void Start()
    {
        for (int i = 0; i < m_btnArr.Length; i++)
        {
            UIEventListener.Get(m_btnArr[i]).onClick += OnBtnClick;
        }
        m_giftBtn.SetActive(TPCommonManager.s_isCanBuyEveryDayGift);
    }

    private void OnBtnClick(GameObject go)
    {
        if (Input.touchCount > 1 || TPCommonManager.s_isPayObject)
        {
            return;
        }
        if (null != TPCommonManager.s_audioManager)
        {
            TPCommonManager.s_audioManager.PlayingInputBtnAudio();
        }
        switch (go.name)
        {
            case "SetBtn":
                OnOpenUI(E_UIType.SETUI);
                break;
            case "RankBtn":
                OnOpenUI(E_UIType.RANKMENU);
                break;
            case "TyrantBtn":
                OnOpenUI(E_UIType.TYRANTMENU);
                break;
            case "UpBtn":
                if (!OfferPlane(TPCommonManager.s_MySelectPlaneId))
                {
                    OnOpenUI(E_UIType.UPMENU);
                }
                break;
            case "GoldBtn":
                TPCommonManager.s_SceneName = "MAIN";
                OnOpenUI(E_UIType.BUYGOLDUI);
                break;
            case "QuitBtn":
                TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.QUITUI);
                break;
            case "LeftBtn":
                OnChangePlane(-1);
                break;
            case "RightBtn":
                OnChangePlane(1);
                break;
            case "GiftBtn":
                TPCommonManager.s_TPGameManager.CreateNoGoldMenu("EveryDayUI");
                break;
        }
    }

    /// <summary>
    /// Each of these screens goes back to the main screen by itself.
    /// </summary>
    private void OnOpenUI(E_UIType type)
    {
        TPCommonManager.s_TPGameManager.OnDestroyUI();
        TPCommonManager.s_TPGameManager.OnCreateUI(type);
    }

    /// <summary>
    /// Steps to the next or previous plane and offers it when it is not owned.
    /// </summary>
    private void OnChangePlane(int step)
    {
        int index = System.Array.IndexOf(s_planeIds, TPCommonManager.s_MySelectPlaneId);
        int id = s_planeIds[(index + step + s_planeIds.Length) % s_planeIds.Length];
        TPCommonManager.s_MySelectPlaneId = id;
        if (eventPlaneChange != null)
        {
            eventPlaneChange(id, 1);
        }
        OfferPlane(id);
    }

    /// <summary>
    /// A plane with no "MyPlane" key is not owned, except the first, and is offered for sale.
    /// </summary>
    private bool OfferPlane(int id)
    {
        if (id == s_planeIds[0] || PlayerPrefs.HasKey("MyPlane" + id))
        {
            return false;
        }
        GameObject go = Instantiate(Resources.Load("Prefabs/UI/ShowFrame/BuyPlaneUI")) as GameObject;
        go.GetComponent<TPBuyPlaneShow>().SetInitData(id);
        return true;
    }

    void OnDestroy()
    {
        for (int i = 0; i < m_btnArr.Length; i++)
        {
            UIEventListener.Get(m_btnArr[i]).onClick -= OnBtnClick;
        }
    }
}
