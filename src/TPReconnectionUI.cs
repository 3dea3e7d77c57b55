/*
 * Handles the reconnection prompt: every button switches the background music back to UIBg. The
 * ret button then calls InputName(2) on the fight UI, while the other buttons close this prompt
 * and call InputName(0).
 */
using UnityEngine;

public class TPReconnectionUI : MonoBehaviour {

    public GameObject[] m_btnevent;                               //再次开启/继续游戏

	void Start () 
	{
        OnInit();
	}
    /// <summary>
    /// 按钮点击事件
    /// </summary>
    private void OnInit()
    {
        for (int index = 0; index < m_btnevent.Length; index++)
        {
            UIEventListener.Get(m_btnevent[index]).onClick += OnClickEvent;
        }
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    /// <param name="go"></param>
    private void OnClickEvent(GameObject go)
    {
        TPCommonManager.s_bgMusicPath = "UIBg";
        if (TPCommonManager.s_audioManager != null)
        {
            TPCommonManager.s_audioManager.PlayBackgroudMusic();         
        }
        if (go.name == "ret")
        {
            TPFightingUI.fightUI.InputName(2);
        }
        else
        {
            // Only this branch destroys the prompt; the ret branch leaves it open.
            TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.RECONNECTION);
            TPCommonManager.s_TPFightingUI.InputName(0);
        }
    }
}
