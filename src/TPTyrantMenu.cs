/*
 * Sells two planes for real-money payment. Each buy button checks that the plane's PlayerPrefs key
 * is absent, then calls MyPayExpend with a pay code and sets s_isPayObject, which blocks the back
 * button until a reply arrives. PayReturnEvent handles the reply: on result 1 or 2 it clears the
 * flag and grants the matching plane, skill count and wingman, writing the wingman data through
 * XMLManager.
 */
using UnityEngine;

public class TPTyrantMenu : MonoBehaviour
{
    public GameObject m_backBtn;
    public GameObject[] m_buyBtn;

    void Start()
    {
        UIEventListener.Get(m_backBtn).onClick += OnGameClick;
        for (int i = 0; i < m_buyBtn.Length; i++)
        {
            UIEventListener.Get(m_buyBtn[i]).onClick += OnBuyClick;
        }

        TPUIManager.PayReturnEvent += PayReturnEvent;
    }

    void PayReturnEvent(int result, string payCode)
    {
        // Any other result returns early and leaves s_isPayObject as it was.
        if (result != 1 && result != 2)
        {
            return;
        }
        TPCommonManager.s_isPayObject = false;

        // "0001" is the code sent by BuyBtn2. The plane key and skill count are written before the
        // wingman check, so they are granted even when that wingman is already owned.
        if (payCode.Equals("0001"))
        {
            PlayerPrefs.SetString("MyPlane103", "0,0,0,0");

            TPCommonManager.s_TPGameManager.SetIntPlayerPrefs((int)E_PlayCount.E_SKILLCOUNT, 10);

            //僚机可能已经通过其他途径获得，所以要判断雇佣
            TPWingman tempWingman = TPCommonManager.s_wingmanInfo[4];
            if (tempWingman.isOwn == 1)
            {
                print("不必重复雇佣");
                return;
            }
            tempWingman.isOwn = 1;

            // The ownership change is saved only when the wingman was not already owned.
            XMLManager.GetInstances().WriteWingmanFile(4);
            XMLManager.GetInstances().WriteDebrisFile();
        }
        else if (payCode.Equals("0013"))
        {
            PlayerPrefs.SetString("MyPlane102", "0,0,0,0");

            TPCommonManager.s_TPGameManager.SetIntPlayerPrefs((int)E_PlayCount.E_SKILLCOUNT, 5);

            //僚机可能已经通过其他途径获得，所以要判断雇佣
            TPWingman tempWingman = TPCommonManager.s_wingmanInfo[3];
            if (tempWingman.isOwn == 1)
            {
                print("不必重复雇佣");
                return;
            }
            tempWingman.isOwn = 1;

            XMLManager.GetInstances().WriteWingmanFile(3);
            XMLManager.GetInstances().WriteDebrisFile();
        }
        
    }


    void OnBuyClick(GameObject go)
    {
        if (Input.touchCount > 1)
        {
            return;
        }

        if (go.name.Equals("BuyBtn1"))
        {
            // An existing plane key means the plane is owned, so no payment is started.
            if (!PlayerPrefs.HasKey("MyPlane102"))
            {
                TPCommonManager.s_TPGameManager.MyPayExpend("0013");
                TPCommonManager.s_isPayObject = true;
            }
            else
            {
                TPCommonManager.s_TPGameManager.CreateLabelShow("已拥有战机！\n支付失败！");
            }
        }
        else if (go.name.Equals("BuyBtn2"))
        {
            if (!PlayerPrefs.HasKey("MyPlane103"))
            {
                TPCommonManager.s_TPGameManager.MyPayExpend("0001");
                TPCommonManager.s_isPayObject = true;
            }
            else
            {
                TPCommonManager.s_TPGameManager.CreateLabelShow("已拥有战机！\n支付失败！");
            }
        }
    }


    void OnGameClick(GameObject go)
    {
        // Back is ignored during multi-touch and while a payment is pending.
        if (Input.touchCount > 1 || TPCommonManager.s_isPayObject)
        {
            return;
        }

        if (go.name.Equals("BackBtn"))
        {
            TPCommonManager.s_TPGameManager.OnDestroyUI();
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.MAINUI);
        }
    }

    void OnDestroy()
    {
        UIEventListener.Get(m_backBtn).onClick -= OnGameClick;
        for (int i = 0; i < m_buyBtn.Length; i++)
        {
            UIEventListener.Get(m_buyBtn[i]).onClick -= OnBuyClick;
        }

        // PayReturnEvent is static, so it must be unsubscribed. Otherwise a destroyed menu would
        // still handle payment replies.
        TPUIManager.PayReturnEvent -= PayReturnEvent;
    }

}
