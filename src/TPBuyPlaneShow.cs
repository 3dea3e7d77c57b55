/*
 * Shows a purchase offer for plane 102 or 103 and, once payment succeeds, grants that plane's
 * reward bundle and closes. SetInitData fills the labels and sprites for the given id. OnOkClick
 * sends a pay code chosen from TPCommonManager.s_MySelectPlaneId and raises the shared
 * s_isPayObject flag. PayReturnEvent is subscribed in Start and removed in OnDestroy, and it
 * applies the result. While s_isPayObject is set, the cancel button does nothing, so the panel
 * stays open until a payment result arrives.
 */
using System;
using UnityEngine;

public class TPBuyPlaneShow : MonoBehaviour {
    public GameObject m_okBtn;
    public GameObject m_noBtn;
    public UILabel m_name;
    public UISprite m_firstSprite;
    public UILabel m_thirdLabel;
    public UISprite m_thirdSprite;
    public UILabel m_secondLabel;
    public UISprite m_secondSprite;
    public UILabel m_label;

    void Start() {
        UIEventListener.Get(m_okBtn).onClick += OnOkClick;
        UIEventListener.Get(m_noBtn).onClick += OnNoClick;
        TPUIManager.PayReturnEvent += PayReturnEvent;
    }

    /// <summary>
    /// Results 1 and 2 both count as success. Any other result returns early, leaving the panel
    /// open and s_isPayObject still true.
    /// </summary>
    void PayReturnEvent(int result,string payCode) {
        if (result != 1 && result != 2)
            return;
        // Code "0001" is what OnOkClick sends for any plane other than 102, and it carries the
        // plane 103 rewards. "0013" is sent for plane 102.
        if (payCode.Equals("0001")) {
            // Writing "0,0,0,0" creates the plane's upgrade record with all four stats at level 0,
            // in the comma-separated format TPUpMenu reads back.
            PlayerPrefs.SetString("MyPlane103", "0,0,0,0");
            
            TPCommonManager.s_goldShowManager.ShowChangeGold(30000);
            DCCoin.gain("充值奖励", "金币", 30000, TPCommonManager.s_goldCount);
            TPWingman wingman = TPCommonManager.s_wingmanInfo[4];
            // The wingman and debris files are rewritten only when ownership actually changes, so
            // a repeat purchase still grants gold without a second write.
            if (wingman.isOwn != 1) {
                wingman.isOwn = 1;
                XMLManager.GetInstances().WriteWingmanFile(4);
                XMLManager.GetInstances().WriteDebrisFile();
            }
        } else if (payCode.Equals("0013")) {
            PlayerPrefs.SetString("MyPlane102", "0,0,0,0");
            
            TPCommonManager.s_TPGameManager.SetIntPlayerPrefs((int)E_PlayCount.E_SKILLCOUNT, 5);
            TPWingman wingman = TPCommonManager.s_wingmanInfo[3];
            if (wingman.isOwn != 1) {
                wingman.isOwn = 1;
                XMLManager.GetInstances().WriteWingmanFile(3);
                XMLManager.GetInstances().WriteDebrisFile();
            }
        }
        // Every accepted result closes the panel and clears the pay flag, even if the code matched
        // neither branch.
        Destroy(gameObject);     
        TPCommonManager.s_isPayObject = false;
    }

    public void SetInitData(int id) {
        if (id == 102) {
            m_name.text = "月火战机";
            m_firstSprite.spriteName = "Plane102";
            m_thirdSprite.spriteName = "pet3";
            m_secondLabel.text = "炸弹 x 5";
            m_secondSprite.spriteName = "prop0005";
            m_thirdLabel.text = "毒牙";
            m_label.text = "提示：您将解锁更强大的月火战机，同时获得炸弹*5、毒牙僚机,点击继续游戏，即同意扣除话费6元，不含通信费。客服电话：400-000-0000";
        } else if (id == 103) {
            m_name.text = "烈阳战机";
            m_firstSprite.spriteName = "Plane103";
            m_thirdSprite.spriteName = "pet4";
            m_thirdLabel.text = "赤色金刚";
            m_secondLabel.text = "金币 x 30000";
            m_secondSprite.spriteName = "prop0007";
            m_secondSprite.transform.localScale = new Vector3(54f, 52f, 0);
            m_label.text = "提示：您将解锁更强大的烈阳战机，同时获得金币*5W、赤色金刚僚机，点击继续游戏，即同意扣除话费15元，不含通信费。客服电话：400-000-0000";
        }
    }

    void OnOkClick(GameObject go) {
        if (Input.touchCount >= 2)
            return;
        // Disabling the collider stops further taps from sending a second pay request while the
        // first is pending.
        go.GetComponent<BoxCollider>().enabled = false;

        if (TPCommonManager.s_MySelectPlaneId == 102) {
            TPCommonManager.s_TPGameManager.MyPayExpend("0013");
        } else {
            TPCommonManager.s_TPGameManager.MyPayExpend("0001");
        }
        TPCommonManager.s_isPayObject = true;
    }

    void OnNoClick(GameObject go) {
        if (Input.touchCount >= 2 || TPCommonManager.s_isPayObject)
            return;
        go.GetComponent<BoxCollider>().enabled = false;
        Destroy(gameObject);
    }
    void OnDestroy() {
        TPUIManager.PayReturnEvent -= PayReturnEvent;
    }

}
