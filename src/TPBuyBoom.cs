/*
 * Shows a purchase dialog that pauses the game, requests pay code "0014" on confirm, and reports
 * the outcome through the static EventBuyBoom (1 bought, 0 cancelled). The shared
 * TPCommonManager.s_isPayObject flag is set while a payment is pending, so both buttons ignore
 * clicks until TPUIManager.PayReturnEvent arrives; that return clears the flag, restores the saved
 * time scale and closes the dialog.
 */
using UnityEngine;

public class TPBuyBoom :MonoBehaviour {

    public GameObject m_ret;
    public GameObject m_goon;

    public static event DelegateBuyBoom EventBuyBoom;
    public delegate void DelegateBuyBoom(int result);

    private void Start()
    {
        UIEventListener.Get(m_ret).onClick += Ret;
        UIEventListener.Get(m_goon).onClick += GoOn;
        TPUIManager.PayReturnEvent += TPUIManager_PayReturnEvent;
        Time.timeScale = 0f;
    }

    private void TPUIManager_PayReturnEvent(int result,string payCode)
    {
        TPCommonManager.s_isPayObject = false;
        TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.BUYBOOM);
        Time.timeScale = TPCommonManager.s_timeScale;
        // A successful result for any other pay code closes the dialog without raising the event,
        // while any result other than 1 reports a cancel.
        if (result == 1)
        {
            if (payCode == "0014")
            {
                if (EventBuyBoom != null)
                {
                    //购买成功
                    EventBuyBoom(1);
                }
            }
        }
        else
        {
            if (EventBuyBoom != null)
            {
                //取消购买
                EventBuyBoom(0);
            }
        }
    }

    private void GoOn(GameObject go)
    {
        if (TPCommonManager.s_isPayObject)
        {
            return;
        }

        TPCommonManager.s_isPayObject = true;
        TPCommonManager.s_TPGameManager.MyPayExpend("0014");
    }

    private void Ret(GameObject go)
    {
        if (TPCommonManager.s_isPayObject)
        {
            return;
        }
        Time.timeScale = TPCommonManager.s_timeScale;
        if(EventBuyBoom != null)
        {
            //取消购买
            EventBuyBoom(0);
        }
        TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.BUYBOOM);
    }

    private void OnDestroy()
    {
        UIEventListener.Get(m_ret).onClick -= Ret;
        UIEventListener.Get(m_goon).onClick -= GoOn;
        // Removes the handlers from the static event so a destroyed dialog no longer reacts to
        // later pay returns.
        TPUIManager.PayReturnEvent -= TPUIManager_PayReturnEvent;
    }
}
