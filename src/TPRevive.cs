/*
 * Builds the revive dialog: on Awake it pauses the game, computes the boosted final score and
 * tells the player how it compares with the stored best. Paying with pay code "0006" revives
 * through eventRivive(1). The Ret button instead closes the dialog and ends the run, either with
 * the boss end screen or with the fighting UI's game-over message.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TPRevive : MonoBehaviour
{
    public UILabel m_info;
    public GameObject m_btnPay;
    public GameObject m_btnRet;

    public static event DelegateRevive eventRivive;
    public delegate void DelegateRevive(int result);

    private void Awake()
    {
        int maxScore = PlayerPrefs.GetInt("UserMaxScore", 0);
        TPCommonManager.s_scoresBase = TPCommonManager.s_scores;
        TPCommonManager.s_nowgold = 0;
        // The addition is in thousandths: s_scoresBonus_a1 49.6 rounds to 50, a pet bonus of 20
        // adds 20, and a multiplier of 1.05 gives 50, for a total of 120, so a score of 1000
        // becomes 1120.
        TPCommonManager.s_scoresAddition = (int)(TPCommonManager.s_scoresBonus_a1 + 0.5f)
            + TPCommonManager.s_scoreAddOfPet + (int)((TPCommonManager.s_scoreAddition - 1f) * 1000 + 0.5f);
        //加分后的分数
        float newScores = TPCommonManager.s_scores * (1 + (float)TPCommonManager.s_scoresAddition / 1000);

        if (newScores >= maxScore)
        {
            m_info.text = "你已经超过了你的最佳纪录";
        }
        else
        {
            // The gap shown uses the unboosted score.
            m_info.text = "还有" + (maxScore - TPCommonManager.s_scores) + "分你就可以超越你的最佳分数";
        }

        TPUIManager.PayReturnEvent += TPUIManager_PayReturnEvent;
        UIEventListener.Get(m_btnRet).onClick += OnClick;
        UIEventListener.Get(m_btnPay).onClick += OnPayClick;
        Time.timeScale = 0f;
    }

    private void OnClick(GameObject go)
    {
        if (TPCommonManager.s_isPayObject)
        {
            return;
        }
        HideMenu();
    }

    void TPUIManager_PayReturnEvent(int result, string payCode)
    {
        if (payCode == "0006" && result == 1)
        {
            //复活付费成功
            Destroy(gameObject.GetComponent<BoxCollider>());
            // This runs before the dialog is destroyed and before listeners hear of the revive.
            TPCommonManager.s_TPGameManager.SetIntPlayerPrefs(1, 3);
            TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.REVIVEUI);

            if (eventRivive != null)
            {
                eventRivive(1);
            }
        }
        // The time scale and the pending flag are restored for every pay return, including other
        // codes and failures.
        Time.timeScale = TPCommonManager.s_timeScale;
        TPCommonManager.s_isPayObject = false;
    }

    private void OnDestroy()
    {
        TPUIManager.PayReturnEvent -= TPUIManager_PayReturnEvent;
        UIEventListener.Get(m_btnRet).onClick -= OnClick;
        Time.timeScale = TPCommonManager.s_timeScale;
    }

    private void OnPayClick(GameObject go)
    {
        if (TPCommonManager.s_isPayObject)
        {
            return;
        }
        // A new player is not asked to pay, and the lock is set only for a payment request.
        if (TPCommonManager.s_isNewPlayer) return;
        TPCommonManager.s_isPayObject = true;
        TPCommonManager.s_TPGameManager.MyPayExpend("0006");
    }

    //隐藏菜单
    private void HideMenu()
    {
        TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.REVIVEUI);
        //游戏结束，显示游戏结束菜单
        if (TPCommonManager.s_isBossStyle == 1)
        {
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.BOSSENDUI);
        }
        else {
            // Reached for any s_isBossStyle value other than 1.
            TPCommonManager.s_TPFightingUI.OnSendMsgOfGameOver();
        }
    }
}
