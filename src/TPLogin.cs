/*
 * Runs the startup data setup in Awake and, two seconds later, swaps the current UI for the
 * loading UI (for a new player) or the main UI. MyInitData reads and seeds PlayerPrefs and
 * TPCommonManager statics, and loads the TPDataManager tables. InitBossStyleCount refreshes the
 * daily boss count from the last login date.
 */
using UnityEngine;

public class TPLogin : MonoBehaviour {
    void Awake()
    {
        //相应的初始化步骤
        MyInitData();
        Invoke("OnJump", 2f);
    }

    private void MyInitData()
    {
        
        // A missing NewPlayer key reads as 0, so a fresh install counts as a new player.
        TPCommonManager.s_isNewPlayer = PlayerPrefs.GetInt("NewPlayer",0) == 0;
        //登录退出标志位
        if (!PlayerPrefs.HasKey("LoginOut"))
        {
            PlayerPrefs.SetInt("LoginOut", 0);
        }
        //第一次登录赠送金钱
        if (!PlayerPrefs.HasKey("FirstLogin"))
        {
            // On the very first run, gold 3000 and diamonds 0 are written to PlayerPrefs but are
            // not copied into s_goldCount and s_diamondCount here.
            PlayerPrefs.SetInt("FirstLogin", 1);
            PlayerPrefs.SetInt("PlayerGold", 3000);//金币
            PlayerPrefs.SetInt("PlayerDiamond", 0);//钻石
        }
        else
        {
            TPCommonManager.s_goldCount = PlayerPrefs.GetInt("PlayerGold", 3000);
            TPCommonManager.s_diamondCount = PlayerPrefs.GetInt("PlayerDiamond", 3000);
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Application.targetFrameRate = 60;
        }
        TPDataManager.Instance().MyItemData();//加载道具
        // The boss award dictionary is replaced with an empty one before MyBossAward is called.
        TPDataManager.Instance().m_bossAward = new System.Collections.Generic.Dictionary<string, TPBossAward>();
        TPDataManager.Instance().MyBossAward();
        // FightPet and PlayerPro are removed on every start, so later reads of these keys see
        // their defaults.
        PlayerPrefs.DeleteKey("FightPet");
        TPDataManager.Instance().OnInitWingmanData();
        TPDataManager.Instance().OnInitDebrisData();
        InitBossStyleCount();
        PlayerPrefs.DeleteKey("PlayerPro");
    }
    void OnJump()
    {
        TPCommonManager.s_TPGameManager.OnDestroyUI();
        if (TPCommonManager.s_isNewPlayer)
        {
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.LOADUI);
        }
        else
        {
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.MAINUI);
        }
    }

    void InitBossStyleCount()
    {
        if (PlayerPrefs.HasKey("LastTimeLogin"))
        {
            string m_oldTime = PlayerPrefs.GetString("LastTimeLogin");
            // LastTimeLogin is stored as yyyyMMdd, and characters 0-3, 4-5 and 6-7 give the year,
            // month and day. A shorter or non-numeric value throws.
            int year = int.Parse(m_oldTime.Substring(0, 4));
            int mon = int.Parse(m_oldTime.Substring(4, 2));
            int day = int.Parse(m_oldTime.Substring(6, 2));
            PlayerPrefs.SetString("LastTimeLogin", System.DateTime.Now.ToString("yyyyMMdd"));
            System.DateTime m_oldDate = new System.DateTime(year, mon, day);
            // The old date is at midnight, so Days is 1 or more whenever the current calendar day
            // is later than the stored one, even by a few minutes.
            System.TimeSpan m_spanTime = System.DateTime.Now - m_oldDate;
            if(m_spanTime.Days>=1)
            {
                PlayerPrefs.SetInt("BossCount",5);
                TPCommonManager.s_bossStyleCount = 5;
                TPCommonManager.s_isCanBuyEveryDayGift = true;
            }
            else
            {
                // On the same day the saved count is kept, clamped so it never goes below 0.
                TPCommonManager.s_bossStyleCount = PlayerPrefs.GetInt("BossCount");
                if (TPCommonManager.s_bossStyleCount <= 0)
                {
                    TPCommonManager.s_bossStyleCount = 0;
                    PlayerPrefs.SetInt("BossCount", 0);
                }
            }
            
        }
        else
        {
            TPCommonManager.s_bossStyleCount = 5;
            PlayerPrefs.SetInt("BossCount", 5);
            PlayerPrefs.SetString("LastTimeLogin", System.DateTime.Now.ToString("yyyyMMdd"));
        }

        // The daily gift flag is set when IsBuyGiftBag is missing or nonzero. A stored 0 leaves
        // the flag as it was, and it can still be true from the day change above.
        if (PlayerPrefs.HasKey("IsBuyGiftBag"))
        {
            if (PlayerPrefs.GetInt("IsBuyGiftBag") != 0)
            {
                TPCommonManager.s_isCanBuyEveryDayGift = true;
            }
        }
        else
        {
            TPCommonManager.s_isCanBuyEveryDayGift = true;
        }

        if (PlayerPrefs.HasKey("PlayerBoom"))
        {
            TPCommonManager.s_itemBomb.itemNumber = PlayerPrefs.GetInt("PlayerBoom");
        }
    }
    
}
