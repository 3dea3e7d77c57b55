/*
 * Displays the player's gold and is the one place the pay handlers use to add gold; it registers
 * itself in s_goldShowManager on Awake.
 */
using UnityEngine;

public class TPGoldShowMenu : MonoBehaviour
{
    public GameObject m_goldBtn;
    public UILabel m_label;

    void Awake()
    {
        TPCommonManager.s_goldShowManager = this;
        m_label.text = string.Empty + TPCommonManager.s_goldCount;
    }

    void Start()
    {
        UIEventListener.Get(m_goldBtn).onClick += OnGoldClick;
    }


    private void OnGoldClick(GameObject go)
    {

        // Blocked during multi-touch, while a payment is pending, or on the BuyGold screen.
        if (Input.touchCount > 1 || TPCommonManager.s_SceneName == "BuyGold" || TPCommonManager.s_isPayObject)
        {
            return;
        }
        TPCommonManager.s_TPGameManager.CreateNoGoldMenu("GoldSupplyUI");
    }

    public void ShowChangeGold(int gold)
    {
        // Adds and saves under PlayerGold: 1000 held plus 5000 gives 6000, shown at once.
        TPCommonManager.s_goldCount = (int)TPCommonManager.s_goldCount + gold;
        PlayerPrefs.SetInt("PlayerGold", TPCommonManager.s_goldCount);
        m_label.text = string.Empty + TPCommonManager.s_goldCount;
    }

}
