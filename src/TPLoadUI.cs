/*
 * Loading screen that starts an asynchronous level load and animates a progress bar and a row of
 * dots while the load runs. Start uses TPCommonManager flags to decide whether to launch
 * loadScene, then starts two InvokeRepeating timers. loadScene stores the AsyncOperation that
 * Update polls. Once the load is done, Update hides this screen, destroys the current UI and
 * creates the fight UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TPLoadUI : MonoBehaviour {

    private UISprite[] m_scrolls;
    private GameObject[] m_catpads;
    public Transform m_center;
    public Transform m_catpad;
    public float m_speedForScoll = 0.1f;
    public float m_speedForCat = 0.2f;
    private int m_countForScroll = 0;
    private int m_countForCat = 0;
    private Color m_basecolor;
    private AsyncOperation asyncOperation;
    // Use this for initialization
    void Start () {
        //加载windows.unity 判断是否为新手
        if (TPCommonManager.s_isNewPlayer)
        {
            //加载首关
            TPCommonManager.s_level = 13;
            // A new player is sent straight to level 13, whatever the other flags say.
            StartCoroutine(loadScene());
        }
        else
        { 
            if (TPCommonManager.s_isBossStyle == 0)
            {
                StartCoroutine(loadScene());
            }
            // Boss style 0 loads in every case, while style 1 loads only when s_playType is not 1.
            // Any other style starts no load, so Update never switches the UI.
            if (TPCommonManager.s_playType != 1)
            {
                //登录记录步骤
                TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.TOPUI);
                if (TPCommonManager.s_isBossStyle == 1)
                {
                    StartCoroutine(loadScene());
                }
            }
        }
       
        //进度条动画
        m_scrolls = m_center.GetComponentsInChildren<UISprite>();
        //红点
        m_catpads = new GameObject[m_catpad.childCount];
        for (int i = 0; i < m_catpad.childCount; i++)
        {
            // Dot children must be named 1, 2, 3 and so on up to the child count.
            m_catpads[i] = m_catpad.FindChild((i + 1).ToString()).gameObject;
        }
        // At least one UISprite must sit under m_center, because the first sprite's colour is the
        // base that every step scales.
        m_basecolor = m_scrolls[0].color;
        InvokeRepeating("OnScroll", 0.1f, m_speedForScoll);
        InvokeRepeating("OnCatPadMove", 0.1f, m_speedForCat);
    }

    //进度动画
    void OnScroll()
    {
        // The bar cycles through 8 steps. At step c, sprite i is scaled by 1 + (i - c) / 10 when i
        // <= c, and by 1 + (i - c - 8) / 10 otherwise. At c = 2, sprite 2 gets 1.0, sprite 0 gets
        // 0.8 and sprite 3 gets 0.3, so the brightest sprite moves along the bar.
        m_countForScroll = m_countForScroll % 8;
        UISprite temp;
        float m_num = 0f;
        for (int i = 0; i < m_scrolls.Length; i++)
        {
            temp = m_scrolls[i];
            if (i <= m_countForScroll)
            {
                m_num = (float)(i - m_countForScroll) / 10;
            }
            else
            {
                m_num = (float)(i - m_countForScroll - 8) / 10;
            }
            temp.color = m_basecolor * (1f + m_num);
        }
        m_countForScroll++;
    }
    //小球运动动画
    void OnCatPadMove()
    {
        // The count runs from 0 to 7. At 0 all dots hide, and at k the first k dots show. At 7 the
        // count resets to 0 without touching the dots, so six dots stay lit for one extra tick.
        if (m_countForCat > 0 && m_countForCat % 7 == 0)
        {
            m_countForCat = 0;
            return;
        }
        GameObject temp;
        for (int i = 0; i < m_catpads.Length; i++)
        {
            temp = m_catpads[i];
            if (m_countForCat > 0 && m_countForCat % 7 == 0)
                temp.SetActive(false);
            else if (i >= m_countForCat)
                temp.SetActive(false);
            else
                temp.SetActive(true);
        }
        m_countForCat = m_countForCat % 7;
        m_countForCat++;
    }
    // Update is called once per frame
    void Update () {
        // Nothing happens while the load runs. Once it is done this object is deactivated, which
        // also stops further Update calls.
        if (asyncOperation != null && !asyncOperation.isDone)
        {

        }
        else if (asyncOperation != null && asyncOperation.isDone)
        {
            gameObject.SetActive(false);
            TPCommonManager.s_TPGameManager.OnDestroyUI();
            TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.FIGHTUI);
        }
    }
    //加载场景
    IEnumerator loadScene()
    {
        if (TPCommonManager.s_level != 0)
        {
            //当前游玩的关卡
            
            //可以用来打点用的
            DCLevels.begin(TPCommonManager.s_level, "关卡" + TPCommonManager.s_level); 
        }
        print("第" + TPCommonManager.s_level);
        yield return new WaitForSeconds(0.5f);
        // The operation is stored before it is yielded on, so Update can poll isDone while the
        // level loads.
        yield return  asyncOperation = Application.LoadLevelAsync(TPCommonManager.s_level);
        print("load Complete!");
    }
}
