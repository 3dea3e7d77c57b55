/*
 * Shows the end-of-game results, pausing the game while they are up, and sends each button to the
 * next screen after restoring time and resetting player data. Start marks the game as ended, fills
 * in the score and gold digits, wires the buttons and then sets Time.timeScale to 0, so every exit
 * must call OnParse(false) first. Returning from a boss run loads scene 0 asynchronously, and
 * Update waits for that load to finish before building the boss UI.
 */
using UnityEngine;
using System.Collections;

public class TPGameEndUI : MonoBehaviour {

    public GameObject m_btnAgain;               //再来一次

    public GameObject m_btnReturn;              //返回主界面

    public GameObject m_highScore;              //高分

    public GameObject m_num1;                   //分数-累积

    public GameObject m_num2;                   //分数-标准

    public GameObject m_num3;                   //分数-血量加成

    public GameObject m_num4;                   //金币



    public GameObject m_btnGet;             //领取帮助

    public GameObject m_btnUp;              //升级

    private GameObject m_de1;               //表情1

    private GameObject m_bg1;
    void Start()
    {
        // The energy count is cleared as soon as the results screen appears.
        TPCommonManager.s_curEnergyCount = 0;
        OnInit();
        OnGetListener();
        OnParse(true);
    }

    /// <summary>
    /// 停止游戏
    /// </summary>
    /// <param name="flag"></param>
    private void OnParse(bool flag)
    {
        // true freezes the game with timeScale 0; false restores the value saved in s_timeScale
        // rather than 1.
        if (flag)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = TPCommonManager.s_timeScale;
        }
    }




    /// <summary>
    /// 初始化
    /// </summary>
    private void OnInit()
    {
        TPCommonManager.s_isGameEnd = true;
        // For play type 1 the high-score badge is left in whatever state the prefab has.
        if (TPCommonManager.s_playType!=1)
        {
            int maxScore = 0;
            // Without a saved maximum the best is taken as 0, so any score counts as a high score.
            if (PlayerPrefs.HasKey("UserMaxScore"))
            {
                maxScore = PlayerPrefs.GetInt("UserMaxScore");
            }
            // Equal scores also show the badge: a score of 1200 against a stored 1200 shows it.
            if (TPCommonManager.s_scores>=maxScore)
            {
                m_highScore.SetActive(true);
            }
            else
            {
                m_highScore.SetActive(false);
            }
        }
    

        TPImageReplaceWord.ShowScore(TPCommonManager.s_scores.ToString(),m_num1,11,2,1,false);
        TPImageReplaceWord.ShowScore(TPCommonManager.s_scoresBase.ToString(), m_num2, 8, 2, 1, false);
        TPImageReplaceWord.ShowScore(TPCommonManager.s_scoresAddition.ToString(), m_num3, 8, 2, 1, false);
        TPImageReplaceWord.ShowScore(TPCommonManager.s_nowgold.ToString(), m_num4, 8, 2, 1, false);
       
    }

    /// <summary>
    /// 监听事件
    /// </summary>
    private void OnGetListener()
    {
        UIEventListener.Get(m_btnAgain).onClick += OnPlayAgain ;
        UIEventListener.Get(m_btnReturn).onClick += OnReturn;     
        UIEventListener.Get(m_btnGet).onClick += OnGet;
        UIEventListener.Get(m_btnUp).onClick += OnUp;
    }

    private void OnUp(GameObject go)
    {
        // Upgrade, help, retry and return all restore time, switch the music back to UIBg and
        // reset player data before leaving.
        OnParse(false);
        TPCommonManager.s_bgMusicPath = "UIBg";
        TPCommonManager.OnResetOfPlayerData();
        TPBulletManager.Instance.MyUnLoad();
        TPCommonManager.s_TPGameManager.OnDestroyUI();  
        TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.UPMENU);
    }

    private void OnGet(GameObject go)
    {

        OnParse(false);
        TPCommonManager.s_bgMusicPath = "UIBg";
        TPCommonManager.OnResetOfPlayerData();
        TPBulletManager.Instance.MyUnLoad();
        // Help opens a separate menu without destroying the current UI.
        TPCommonManager.s_TPGameManager.CreateNoGoldMenu("EveryDayUI");

    }

    /// <summary>
    /// 再玩一局
    /// </summary>
    /// <param name="go"></param>
    private void OnPlayAgain(GameObject go)
    {
        OnParse(false);
        TPCommonManager.s_bgMusicPath = "UIBg";
        TPCommonManager.OnResetOfPlayerData();
        TPBulletManager.Instance.MyUnLoad();
        TPCommonManager.s_TPGameManager.OnDestroyUI();  
        TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.LOADUI);
       
    }



    /// <summary>
    /// 返回
    /// </summary>
    /// <param name="go"></param>
    private void OnReturn(GameObject go)
    {
        OnParse(false);
        TPCommonManager.OnResetOfPlayerData();
        TPCommonManager.s_bgMusicPath = "UIBg";
        // Play type 1 and non-boss runs rebuild the main and player UIs at once; boss style 1 goes
        // through the scene reload instead.
        if (TPCommonManager.s_playType ==1)
        {
            TPCommonManager.s_TPGameManager.OnDestroyUI();
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.MAINUI);
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.PLAYER);
        }
        else
        {
            if (TPCommonManager.s_isBossStyle ==1)
            {
                StartCoroutine(ChangeScene());
            }
            else
            {
                TPCommonManager.s_TPGameManager.OnDestroyUI();
                TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.MAINUI);
                TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.PLAYER);
            }
        }      
    }

    /// <summary>
    /// Set by ChangeScene; it stays null until a boss return starts, which keeps Update idle.
    /// </summary>
    AsyncOperation asyncOperation;
   
    void Update()
    {
        // Polls each frame until the scene load is done, then clears the end and fight UIs and
        // opens the boss UI.
        if (asyncOperation != null && asyncOperation.isDone)
        {
            TPCommonManager.s_TPGameManager.OnDestroyUI();
            if (TPCommonManager.s_MainBg)  
            {
                TPCommonManager.s_MainBg.SetActive(true);
            }
            TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.GAMEENDUI);
            TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.FIGHTUI);
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.BOSSUI);
        }
    }


    private IEnumerator ChangeScene()
    {
        // The assignment happens before the yield, so Update can see the operation from its first
        // frame.
        yield  return asyncOperation = Application.LoadLevelAsync(0);
    }

    void OnDestroy()
    {
        // Clears the game-end flag that OnInit set, so other menus no longer see a finished game.
        TPCommonManager.s_isGameEnd = false;
        UIEventListener.Get(m_btnAgain).onClick -= OnPlayAgain;
        UIEventListener.Get(m_btnReturn).onClick -= OnReturn;

        CancelInvoke();
    }

}
