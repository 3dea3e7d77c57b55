/*
 * Runs a tutorial that advances as the fight camera climbs, showing a hint and pausing the game at
 * each distance threshold. Update reads the camera's y position every frame and calls the StepN
 * handler for the current m_step. Each handler returns until its threshold, scaled by s_bgScale,
 * is passed, then advances m_step and shows the next hint from m_g. The first two hints resume
 * play at once and hide after a delay. The later ones stay paused until m_btnF1 is tapped, and the
 * tap's action depends on m_step. Parse switches Time.timeScale and the shared s_isParse flag
 * together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TPNewbieGuide : MonoBehaviour {
    public GameObject m_root;
    public GameObject m_f1;
    public List<GameObject> m_g; //每阶段不同的文字
    public GameObject m_screen;
    public GameObject m_camera;      
    public GameObject m_btnF1;
    public GameObject m_boomShow;

    private Transform m_targetCamera;
    private float m_distance;
    private int m_step = 0;
    public static TPNewbieGuide m_tpNewbie;

    void Start() {
        // Static reference so other objects can reach the running guide.
        m_tpNewbie = this;
        m_targetCamera = GameObject.FindGameObjectWithTag("FightCamera").transform;
        UIEventListener.Get(m_btnF1).onClick += OnClick;        
        UIEventListener.Get(m_boomShow).onClick += OnBoomShow;        
        ShowGameObj(m_camera, false);
        ShowGameObj(m_boomShow, false);

        // Captures the normal time scale only if none is stored yet, because Parse(false) restores
        // Time.timeScale from this value. A zero left there would keep the game frozen after every
        // resume.
        if (TPCommonManager.s_timeScale == 0f) {
            TPCommonManager.s_timeScale = Time.timeScale;
        }
        // Makes the player unhittable for the whole guide. OnDestroy turns this back off.
        TPCommonManager.s_isPlayerNoHit = true;
        TPCommonManager.s_TPGameManager.DeletePlayerPrefs();
    }


    /// <summary>
    /// 点击放大的炸弹，释放炸弹
    /// </summary>
    /// <param name="go"></param>
    private void OnBoomShow(GameObject go) {
        ShowGameObj(m_boomShow, false);
        ShowGameObj(m_root, true);
        ShowGameObj(m_camera, false);
        // Time is resumed before the bomb is released, so the bomb plays out at normal speed.
        Parse(false);
        TPCommonManager.s_TPFightingUI.OnClickForBoom(gameObject);
    }


    private void OnClick(GameObject go) {
        ShowGameObj(m_camera,false);        
        Parse(false);
        
        // m_step has already been advanced by the handler that showed the current hint. Case 3
        // answers the wingman hint from Step3, case 4 the bomb hint from Step4, and case 5 the
        // final hint. Steps 1 and 2 need no case, because the camera was hidden and time resumed
        // above.
        switch (m_step) {
            case 3:
                PlayerPrefs.SetInt("FightPet",1);
                TPPlayerPlane.playerPlane.OpenPet();
                break;
            case 4:
                TPCommonManager.s_TPFightingUI.AddBoom();
                // Swaps the hint root for the enlarged bomb and pauses again. Play stays frozen
                // until OnBoomShow releases the bomb.
                ShowBoom(true);       
                ShowGameObj(m_camera, true);
                Parse(true);
                break;
            case 5:
                TPCommonManager.s_TPGameManager.SetIntPlayerPrefs(2, 500);                
                TPCommonManager.s_TPGameManager.SetIntPlayerPrefs(1, 2);
                TPCommonManager.s_TPGameManager.SetIntPlayerPrefs(3, 2);
                TPCommonManager.s_bgMusicPath = "UIBg";
                if (TPCommonManager.s_audioManager != null) {
                    TPCommonManager.s_audioManager.PlayBackgroudMusic();
                }
                // The final tap ends the guide by replacing the whole UI with the main menu.
                TPCommonManager.s_TPGameManager.OnDestroyUI();
                TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.MAINUI);
                break;
        }
    }

    private void ShowBoom(bool flag) {
        ShowGameObj(m_root, !flag);
        ShowGameObj(m_boomShow, flag);
    }

    void Update() {
        // Update keeps running at time scale 0, but the camera does not move then, so no step can
        // advance while paused.
        m_distance = FightDestance();
        switch (m_step) {
            case 0: Step1();  break;
            case 1: Step2();  break;
            case 2: Step3();  break;
            case 3: Step4();  break;
            case 4: Step5();  break;
            default:
            break;
        }
    }
    /// <summary>
    /// 显示或关闭物体
    /// </summary>
    private void ShowGameObj(GameObject go,bool flag) {
        if (go != null) {
            go.SetActive(flag);
        }      
    }
    

    /// <summary>
    /// 战斗总距离
    /// </summary>
    private float FightDestance() {
        return m_targetCamera.position.y;
    }

    private void ShowALLObj() {
        ShowGameObj(m_camera, true);
        ShowGameObj(m_screen, true);
        Parse(true);
    }

    /// <summary>
    /// Activates only the entry of m_g at index i and hides the rest. From the third hint on, m_f1
    /// is switched on and never hidden here again.
    /// </summary>
    private void ShowGift(int i) {
        int num = 0;
        foreach (GameObject go in m_g) {
            if (num == i) {
                ShowGameObj(go, true);
            } else {
                ShowGameObj(go, false);
            }
            num++;
        }
        if (i > 1
            && !m_f1.activeSelf) {
            ShowGameObj(m_f1, true);
        }
    }
  
    //到达第二步，提示攻击
    private void Step1() {
        // With s_bgScale at 1, this fires once the camera's y exceeds 100. ShowALLObj pauses the
        // game, but the hint is then shown without m_screen and time resumes, and the camera
        // object is hidden 3 seconds later.
        if (m_distance <= 100f * TPCommonManager.s_bgScale) { return; } else { m_step = 1; }
        ShowALLObj();
        ShowGift(0);
        ShowGameObj(m_screen, false);
        Parse(false);
        StartCoroutine(Delay(3f));
    }
    //到达第三步，提示吸金币
    private void Step2() {
        if (m_distance <= 300f * TPCommonManager.s_bgScale) { return; } else { m_step = 2; };
        ShowALLObj();
        ShowGift(1);
        ShowGameObj(m_screen, false);
        Parse(false);
        StartCoroutine(Delay(3f));
    }
    //到达第四步，暂停，提示得僚机   
    private void Step3() {
        // Unlike the first two steps, Steps 3 to 5 leave the game paused. They wait for m_btnF1.
        if (m_distance <= 1000f * TPCommonManager.s_bgScale) { return; } else { m_step = 3; }
        ShowALLObj();
        ShowGift(2);        
    }
    //到达第五步，暂停，提示炸弹
    private void Step4() {
        if (m_distance <= 3000f * TPCommonManager.s_bgScale) { return; } else { m_step = 4; }        
        ShowALLObj();
        ShowGift(3);
    }
    //到达第六步，暂停，同时标记不再引导 
    private void Step5() {
        // The new-player flag is cleared as soon as the last hint appears, before the player taps
        // through it.
        if (m_distance <= 4500f * TPCommonManager.s_bgScale) { return; } else { m_step = 5;TPCommonManager.s_isNewPlayer = false; };    
        ShowALLObj();
        ShowGift(4);      
    }

    private void Parse(bool flag) {
        if (flag) {
            Time.timeScale = 0f;          
        } else {
            Time.timeScale = TPCommonManager.s_timeScale;
        }
        TPCommonManager.s_isParse = flag;       
    }

    IEnumerator Delay(float time) {
        // WaitForSeconds counts scaled time, so this delay only elapses while the game is
        // unpaused.
        yield return new WaitForSeconds(time);
        ShowGameObj(m_camera,false);         
    }

    private void OnDestroy() {
        UIEventListener.Get(m_btnF1).onClick -= OnClick;
        UIEventListener.Get(m_boomShow).onClick -= OnBoomShow;
        TPCommonManager.s_isPlayerNoHit = false;  //恢复碰撞     
        PlayerPrefs.SetInt("NewPlayer",1);  //不再是新手，赋值时不再引导
        TPCommonManager.s_level = 1;   //从第一关开始        
        TPCommonManager.s_isNewPlayer = false;
    }
}
