/*
 * Offers a pay pack and grants its rewards when the payment reports back; which pay code is sent
 * depends on whether a game has just ended. OK and cancel share one handler and are split by
 * button name. The shared s_isPayObject flag blocks further clicks from the moment a payment is
 * requested until its result arrives.
 */
using UnityEngine;
public class TPEveryLoginMenu : MonoBehaviour
{
    public GameObject m_okBtn;
    public GameObject m_cancelBtn;
    public UISprite m_name;
    void Start()
    {
        UIEventListener.Get(m_okBtn).onClick = OnOkClick;
        // Both buttons use OnOkClick; assigning with = replaces any handler already on them.
        UIEventListener.Get(m_cancelBtn).onClick = OnOkClick;

        TPUIManager.PayReturnEvent += PayReturnEvent;
        // After a game ends, the title sprite is switched.
        if (TPCommonManager.s_isGameEnd)
        {
            m_name.spriteName = "benju";
        }
    }

    /// <summary>
    /// Any pay result, for any code, clears the pay flag and destroys this menu at the end; only
    /// results 1 and 2 for codes 0012 and 0016 grant anything.
    /// </summary>
    private void PayReturnEvent(int result, string payCode)
    {
        if (payCode.Equals("0012"))
        {
            switch (result)
            {
                case 1:
                case 2:
                    TPCommonManager.s_TPGameManager.SetIntPlayerPrefs(2, 10000);
                    TPCommonManager.s_TPGameManager.SetIntPlayerPrefs(3, 9);
                    TPCommonManager.s_TPGameManager.SetIntPlayerPrefs(1, 3);
                    PlayerPrefs.SetInt("IsBuyGiftBag", 0);
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
                case 6:
                    break;
            }
        }
        else if (payCode.Equals("0016"))
        {
            switch (result)
            {
                case 1:
                case 2:
                    TPCommonManager.s_TPGameManager.SetIntPlayerPrefs(2, 10000);
                    TPCommonManager.s_TPGameManager.SetIntPlayerPrefs(3, 9);
                    TPCommonManager.s_TPGameManager.SetIntPlayerPrefs(1, 3);
                    // Besides the shared rewards, 0016 tears down the current UI and opens the
                    // main UI.
                    TPCommonManager.s_TPGameManager.OnDestroyUI();
                    TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.MAINUI);
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
                case 6:
                    break;
            }
        }
        TPCommonManager.s_isPayObject = false;

        Destroy(this.gameObject);
    }

    private void OnOkClick(GameObject go)
    {
        if (Input.touchCount > 1 || TPCommonManager.s_isPayObject)
        {
            return;
        }
        if (go.name.Equals("ok"))
        {
            // Example: with s_isGameEnd true and s_level 1 the request uses 0016; at level 0, or
            // outside a finished game, it uses 0012.
            if (TPCommonManager.s_isGameEnd && TPCommonManager.s_level >= 1)
            {
                TPCommonManager.s_TPGameManager.MyPayExpend("0016");
            }
            else
            {
                TPCommonManager.s_TPGameManager.MyPayExpend("0012");
            }
            TPCommonManager.s_isPayObject = true;
        }
        else
        {
            // Cancel closes only this menu, except after a finished game at level 1 or higher,
            // where it also returns to the main UI.
            Destroy(this.gameObject);
            if (TPCommonManager.s_isGameEnd && TPCommonManager.s_level >= 1)
            {
                TPCommonManager.s_TPGameManager.OnDestroyUI();
                TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.MAINUI);
            }
        }
    }



    void OnDestroy()
    {
        TPUIManager.PayReturnEvent -= PayReturnEvent;
    }
}
