using UnityEngine;

/// <summary>
/// In-fight screen: the bomb button, the end of a fight and the upload of a new best score.
/// </summary>
public class TPFightingUI : MonoBehaviour
{
    public static TPFightingUI fightUI;

    public GameObject m_boomBtn;
    public UILabel m_boomLabel;
    // Bombs in the pack that TPBuyBoom sells.
    private const int BOOM_PACK_COUNT = 5;

    private string m_uploadName;

    void Awake()
    {
        fightUI = this;
        TPCommonManager.s_TPFightingUI = this;
    }

    void Start()
    {
        UIEventListener.Get(m_boomBtn).onClick += OnClickForBoom;
        TPBuyBoom.EventBuyBoom += OnBuyBoom;
        OnShowBoom();
    }

    /// <summary>
    /// Uses a bomb when there is one; otherwise offers the bomb pack.
    /// </summary>
    public void OnClickForBoom(GameObject go)
    {
        if (TPCommonManager.s_skillNum > 0)
        {
            TPCommonManager.s_TPGameManager.SetIntPlayerPrefs((int)E_PlayCount.E_SKILLCOUNT, -1);
            OnShowBoom();
        }
        else
        {
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.BUYBOOM);
        }
    }

    public void AddBoom()
    {
        TPCommonManager.s_TPGameManager.SetIntPlayerPrefs((int)E_PlayCount.E_SKILLCOUNT, 1);
        OnShowBoom();
    }

    private void OnBuyBoom(int result)
    {
        if (result == 1)
        {
            TPCommonManager.s_TPGameManager.SetIntPlayerPrefs((int)E_PlayCount.E_SKILLCOUNT, BOOM_PACK_COUNT);
            OnShowBoom();
        }
    }

    private void OnShowBoom()
    {
        m_boomLabel.text = string.Empty + TPCommonManager.s_skillNum;
    }

    /// <summary>
    /// The fight is over: a new best score is kept and sent to the rank server under the player's
    /// name, asking for one first; then the game end screen opens.
    /// </summary>
    public void OnSendMsgOfGameOver()
    {
        if (TPCommonManager.s_scores <= PlayerPrefs.GetInt("UserMaxScore", 0))
        {
            OnGameEnd();
            return;
        }
        PlayerPrefs.SetInt("UserMaxScore", TPCommonManager.s_scores);
        if (PlayerPrefs.HasKey("MyTopName"))
        {
            OnUpload(PlayerPrefs.GetString("MyTopName"));
        }
        else
        {
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.INPUTNAME);
        }
    }

    /// <summary>
    /// 1: upload under the entered name; 2: go on without uploading; 0: try the upload again.
    /// </summary>
    public void InputName(int type)
    {
        switch (type)
        {
            case 0:
                OnUpload(m_uploadName);
                break;
            case 1:
                OnUpload(TPCommonManager.s_playerName);
                break;
            case 2:
                TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.RECONNECTION);
                OnGameEnd();
                break;
        }
    }

    private void OnUpload(string name)
    {
        m_uploadName = name;
        StartCoroutine(NetManager.OnGetInstances().MyUploadScore(name, TPCommonManager.s_scores, TPCommonManager.s_MySelectPlaneId, OnUploadReturn));
    }

    private void OnUploadReturn(TPPlayerInfo info)
    {
        if (info == null || info.result != 1)
        {
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.RECONNECTION);
            return;
        }
        PlayerPrefs.SetString("MyTopName", m_uploadName);
        OnGameEnd();
    }

    private void OnGameEnd()
    {
        TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.GAMEENDUI);
    }

    void OnDestroy()
    {
        TPBuyBoom.EventBuyBoom -= OnBuyBoom;
        if (fightUI == this)
        {
            fightUI = null;
            TPCommonManager.s_TPFightingUI = null;
        }
    }
}
