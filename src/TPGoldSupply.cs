/*
 * Offers a single gold pack: OK sets the shared pay flag and requests code 0002. The next pay
 * result, whatever it is, closes the offer and clears the flag.
 */
using UnityEngine;

public class TPGoldSupply : MonoBehaviour
{
    public GameObject m_backBtn;
    public GameObject m_okBtn;
    void Start()
    {
        UIEventListener.Get(m_backBtn).onClick += OnBackClick;
        UIEventListener.Get(m_okBtn).onClick += OnOkClick;

        TPUIManager.PayReturnEvent += PayReturnEvent;
    }

    private void PayReturnEvent(int result, string payCode)
    {
        // Only a successful 0002 result credits 50000 gold and reports the gain together with the
        // new total.
        if (result == 1 && payCode.Equals("0002"))
        {
            TPCommonManager.s_goldShowManager.ShowChangeGold(50000);
            DCCoin.gain("充值奖励","金币",50000, TPCommonManager.s_goldCount);
        }
        Destroy(gameObject);
        TPCommonManager.s_isPayObject = false;
    }

    private void OnOkClick(GameObject go)
    {
        TPCommonManager.s_isPayObject = true;

        TPCommonManager.s_TPGameManager.MyPayExpend("0002");
    }

    private void OnBackClick(GameObject go)
    {
        // Back is refused while a payment is pending, so the menu stays until its result arrives.
        if (Input.touchCount > 1 || TPCommonManager.s_isPayObject)
        {
            return;
        }
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        TPUIManager.PayReturnEvent -= PayReturnEvent;
    }
}
