/*
 * Settings panel that slides its parts in on open and out on close, and handles buttons by object
 * name. Start seeds the musicCotrol and voiceCotrol prefs and slides in with ShowSetInfo(0). It
 * then sets each toggle's Background child to match its pref and subscribes BtnClick to every
 * m_btnArr entry. Back and logout slide the panel out with ShowSetInfo(1), and after half a second
 * a coroutine replaces this UI with the main UI. The about button slides a draggable panel
 * sideways and back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TPSetUI : MonoBehaviour {

    public GameObject[] m_btnArr;
    public GameObject[] m_tweenObjs;
    public UIDraggablePanel m_panel;
    private bool m_flag;
    void Start()
    {
        //判断声音是否开启
        if(!PlayerPrefs.HasKey("musicCotrol"))
        {
            // On first run both toggles start at -1, and this code only ever writes -1 or 1.
            PlayerPrefs.SetInt("musicCotrol", -1);
        }
        if (!PlayerPrefs.HasKey("voiceCotrol"))
        {
            PlayerPrefs.SetInt("voiceCotrol", -1);
        }
        ShowSetInfo(0);
        //动态摆放呢
        if (m_btnArr.Length > 0)
        {
            for (int i = 0; i < m_btnArr.Length; i++)
            {
                GameObject m_obj = m_btnArr[i];
                // A pref of -1 shows the Background child and 1 hides it; any other value leaves
                // the child as it is in the scene.
                if ((m_obj.name.Equals("voiceCotrol") && PlayerPrefs.GetInt("voiceCotrol") == -1) || (m_obj.name.Equals("musicCotrol") && PlayerPrefs.GetInt("musicCotrol") == -1))
                {
                    m_obj.transform.FindChild("Background").gameObject.SetActive(true);
                }
                else if ((m_obj.name.Equals("voiceCotrol") && PlayerPrefs.GetInt("voiceCotrol") == 1) || (m_obj.name.Equals("musicCotrol") && PlayerPrefs.GetInt("musicCotrol") == 1))
                {
                    m_obj.transform.FindChild("Background").gameObject.SetActive(false);
                }
                UIEventListener.Get(m_obj).onClick += BtnClick;
            }
        }
    }

    //按钮单击事件
    private void BtnClick(GameObject m_obj)
    {
        switch (m_obj.name)
        {
            case "backBtn":
                // Removing the collider blocks further clicks on this button while the 0.5 second
                // exit runs.
                Destroy(m_obj.GetComponent<BoxCollider>());
                ShowSetInfo(1);
                StartCoroutine(showPlane(.5f));
                break;
            // Each click flips the pref between 1 and -1, and the Background child with it.
            // PlayBackgroudMusic is called whichever way the toggle went.
            case "musicCotrol":
                //开关音乐
                if (PlayerPrefs.GetInt("musicCotrol") == 1)
                {
                    m_obj.transform.FindChild("Background").gameObject.SetActive(true);
                    PlayerPrefs.SetInt("musicCotrol", -1);
                }
                else if (PlayerPrefs.GetInt("musicCotrol") == -1)
                {
                    m_obj.transform.FindChild("Background").gameObject.SetActive(false);
                    PlayerPrefs.SetInt("musicCotrol", 1);
                }
                TPCommonManager.s_audioManager.PlayBackgroudMusic();
                break;
            // Same flip as music, but no sound call follows.
            case "voiceCotrol":
                //开关声音
                if (PlayerPrefs.GetInt("voiceCotrol") == 1)
                {
                    m_obj.transform.FindChild("Background").gameObject.SetActive(true);
                    PlayerPrefs.SetInt("voiceCotrol", -1);
                }
                else if (PlayerPrefs.GetInt("voiceCotrol") == -1)
                {
                    m_obj.transform.FindChild("Background").gameObject.SetActive(false);
                    PlayerPrefs.SetInt("voiceCotrol", 1);
                }
                break;
            case "aboutBtn":
                if (m_panel != null)
                {
                    // m_flag records which side the panel is on. The first click moves it 560
                    // units left and swaps the sprite, and the next click moves it back.
                    if (!m_flag)
                    {
                        m_flag = true;
                        m_panel.MoveRelative(new Vector3(-560, 0, 0));
                        m_obj.GetComponentInChildren<UISprite>().spriteName = "btn038";
                    }
                    else
                    {
                        m_flag = false;
                        m_panel.MoveRelative(new Vector3(560, 0, 0));
                        m_obj.GetComponentInChildren<UISprite>().spriteName = "btn027";
                    }
                }
                TPCommonManager.s_audioManager.PlayingInputBtnAudio();
                break;
            case "logoutBtn":
                //退出游戏时删除缓存 
                Destroy(m_obj.GetComponent<BoxCollider>());
                // The logout flag is set both in memory and in the LoginOut pref. The item table
                // is emptied right away, while the screen change waits 0.5 seconds.
                TPCommonManager.s_isLoginOut = true;
                PlayerPrefs.SetInt("LoginOut", 1);
                ShowSetInfo(1);
                StartCoroutine(GoToLoginScene(.5f));
                //清空TABLEITEM
                TPDataManager.Instance().m_itemDefine = new Dictionary<int, TPPlaneItem>();
                TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.PLAYER);
                TPCommonManager.s_isShowPlayer = false;
                break;
        }
    }
    //动画1，显示右边-往左
    private void ShowSetInfo(int type)
    {
        // Each object's existing TweenPosition is destroyed before a new one is added, so only the
        // new tween remains after this frame.
        if (m_tweenObjs.Length <= 0) return;
        for (int i = 0; i < m_tweenObjs.Length; i++)
        {
            if (null != m_tweenObjs[i].GetComponent<TweenPosition>())
            {
                Destroy(m_tweenObjs[i].GetComponent<TweenPosition>());
            }
            DoPosition(m_tweenObjs[i], type);
        }
    }
    //动画参数
    private void DoPosition(GameObject tpObj,int type)
    {
        TweenPosition tt = tpObj.AddComponent<TweenPosition>();
        // Settings are picked by the object's name plus the type digit. BackBtn with type 1 gives
        // BackBtn1, which slides x from -277 back to -360. A name not listed gets a TweenPosition
        // with default values.
        switch (tpObj.name + type)
        {
            case "BackBtn0":
                tt.from = new Vector3(-360, -446, 0);
                tt.to = new Vector3(-277, -446, 0);
                tt.duration = 0.5f;
                tt.eventReceiver = tpObj;
                break;
            case "BackBtn1":
                tt.from = new Vector3(-277, -446, 0);
                tt.to = new Vector3(-360, -446, 0);
                tt.duration = 0.5f;
                tt.eventReceiver = tpObj;
                break;
            // main slides down from y 760 to 0 on open and back up on close.
            case "main0":
                tt.from = new Vector3(0, 760, 0);
                tt.to = Vector3.zero;
                tt.duration = 0.5f;
                break;
            case "main1":
                tt.from = Vector3.zero;
                tt.to = new Vector3(0, 760, 0);
                tt.duration = 0.5f;
                break;
        }
    }

    IEnumerator showPlane(float time)
    {
        // Waits out the 0.5 second slide before swapping the settings UI for the main UI.
        yield return new WaitForSeconds(time);
        TPCommonManager.s_audioManager.PlayingPageAudio();
        TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.SETUI);
        TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.MAINUI);

    }
    
    //播出声音
    private void ChangeSprite(GameObject obj)
    {
        // Plays the input button sound for help, about and logout only.
        switch (obj.name)
        {
            case "helpBtn":
                TPCommonManager.s_audioManager.PlayingInputBtnAudio();
                break;
            case "aboutBtn":
                TPCommonManager.s_audioManager.PlayingInputBtnAudio();
                break;
            case "logoutBtn":
                TPCommonManager.s_audioManager.PlayingInputBtnAudio();
                break;
        }
    }

    IEnumerator GoToLoginScene(float time)
    {
        // Same swap as showPlane, but without the page sound.
        yield return new WaitForSeconds(time);
        TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.SETUI);
        TPCommonManager.s_TPGameManager.OnCreateUI(E_UIType.MAINUI);
    }

    void OnDestory()
    {
        StopCoroutine("GoToLoginScene");
    }
}
