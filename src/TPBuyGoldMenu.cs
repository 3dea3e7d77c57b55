/*
 * Turns clicks on the purchase buttons into payment requests, and credits gold when a matching
 * successful result arrives through the static TPUIManager.PayReturnEvent. The back button closes
 * this menu and reopens the screen named by s_SceneName. A request and its credit are linked only
 * by pay code, so the code mapping in OnBuyClick and PayReturnEvent must stay in step.
 */
using UnityEngine;
using System.Collections.Generic;
public class TPBuyGoldMenu : MonoBehaviour
{
    public GameObject[] m_buyBtn;
    public GameObject m_backBtn;
		
    private static Dictionary<string, int> fd;	
    void Start()
    {
        for (int i = 0; i < m_buyBtn.Length; i++)
        {
            UIEventListener.Get(m_buyBtn[i]).onClick += OnBuyClick;
        }

        UIEventListener.Get(m_backBtn).onClick += OnBackClick;

        // The event is static, so this subscription outlives the menu unless OnDestroy removes it.
        TPUIManager.PayReturnEvent += PayReturnEvent;
    }

    private void PayReturnEvent(int result, string payCode)
    {
        // Only result 1 credits gold; any other result is ignored.
        if (result != 1)
        {
            return;
        }

        // Codes pair with OnBuyClick: Buy3 sends 0003 and gets 5000, Buy2 sends 0004 for 15000,
        // and Buy1 sends 0005 for 50000. Any other code credits nothing.
        if (payCode.Equals("0003"))
        {
            TPCommonManager.s_goldShowManager.ShowChangeGold(5000);
        }
        else if (payCode.Equals("0004"))
        {
            TPCommonManager.s_goldShowManager.ShowChangeGold(15000);
        }
        else if (payCode.Equals("0005"))
        {
            TPCommonManager.s_goldShowManager.ShowChangeGold(50000);
        }
    }


    private void OnBuyClick(GameObject go)
    {
        // Clicks made with more than one finger down are ignored.
        if (Input.touchCount > 1)
        {
            return;
        }

        // Buttons are told apart by GameObject name; a button with any other name sends no
        // request.
        if (go.name.Equals("Buy1"))
        {
            TPCommonManager.s_TPGameManager.MyPayExpend("0005");
        }
        else if (go.name.Equals("Buy2"))
        {
            TPCommonManager.s_TPGameManager.MyPayExpend("0004");
        }
        else if (go.name.Equals("Buy3"))
        {
            TPCommonManager.s_TPGameManager.MyPayExpend("0003");
        }
    }


    private void OnBackClick(GameObject go)
    {
        if (Input.touchCount > 1)
        {
            return;
        }
        // The menu is destroyed first and the previous screen is rebuilt after it; an empty name
        // or one not in the switch leaves no screen created.
        TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.BUYGOLDUI);
        if (!string.IsNullOrEmpty(TPCommonManager.s_SceneName))
        {
            switch (TPCommonManager.s_SceneName)
            {
                case "SET":
                    TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.SETUI);
                    break;
                case "MAIN":
                case "GRADE":
                    TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.MAINUI);
                    break;
                case "PROP":
                    TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.PROPUI);
                    break;
                case "BOSS":
                    TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.BOSSUI);
                    break;
                case "PET":
                    TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.WINGMAN);
                    break;
                case "UpMenu":
                    TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.UPMENU);
                    break;
                default:
                    break;
            }
        }
    }

    void OnDestroy()
    {
        for (int i = 0; i < m_buyBtn.Length; i++)
        {
            UIEventListener.Get(m_buyBtn[i]).onClick -= OnBuyClick;
        }

        UIEventListener.Get(m_backBtn).onClick -= OnBackClick;
        TPUIManager.PayReturnEvent -= PayReturnEvent;
    }
}
