/*
 * Handles a dialog with three buttons: OK requests pay code "0017", while NO and Ret close the
 * dialog and raise EventParse with 2 and 3. A pay return closes the dialog and clears the shared
 * pending-payment flag for any result or code. It raises EventParse(1) only for a successful
 * "0017". Time.timeScale is left untouched throughout.
 */
using UnityEngine;

/// <summary>
/// 解析
/// </summary>
public class TPParse : MonoBehaviour {

    public GameObject m_btnOK;
    public GameObject m_btnNO;
    public GameObject m_btnRet;


    public static event DelegateParse EventParse;
    public delegate void DelegateParse(int result);

    private void Start()
    {
        UIEventListener.Get(m_btnOK).onClick += OnOKClick;
        UIEventListener.Get(m_btnNO).onClick += OnNOClick;
        UIEventListener.Get(m_btnRet).onClick += OnRetClick;
        TPUIManager.PayReturnEvent += TPUIManager_PayReturnEvent;
    }

    private void TPUIManager_PayReturnEvent(int result, string payCode)
    {
        TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.PARSEUI);
        TPCommonManager.s_isPayObject = false;
        // The flag is cleared before this check, so a failed payment still unlocks the buttons.
        if (result != 1) return;
        if (payCode == "0017")
        {
            if(EventParse != null)
            {
                EventParse(1);
            }
        }
    }

    private void OnOKClick(GameObject go)
    {
        // While a payment is pending every button is ignored, so no second request or close can
        // overlap it.
        if (TPCommonManager.s_isPayObject)
        {
            return;
        }
        TPCommonManager.s_isPayObject = true;
        TPCommonManager.s_TPGameManager.MyPayExpend("0017");
    }

    private void OnNOClick(GameObject go)
    {
        if (TPCommonManager.s_isPayObject)
        {
            return;
        }
        if (EventParse != null)
        {
            EventParse(2);
        }
        TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.PARSEUI);
    }

    private void OnRetClick(GameObject go)
    {
        if (TPCommonManager.s_isPayObject)
        {
            return;
        }
        if (EventParse != null)
        {
            EventParse(3);
        }
        TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.PARSEUI);
    }

    private void OnDestroy()
    {
        UIEventListener.Get(m_btnOK).onClick -= OnOKClick;
        UIEventListener.Get(m_btnNO).onClick -= OnNOClick;
        UIEventListener.Get(m_btnRet).onClick -= OnRetClick;
        TPUIManager.PayReturnEvent -= TPUIManager_PayReturnEvent;
    }
}
