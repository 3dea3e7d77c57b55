/*
 * Collects a player name, rejects empty or too-long input with a message that hides after one
 * second, and reports 1 to the fight UI once a name is stored or 2 when the player backs out.
 */
using UnityEngine;
using System.Text;

public class TPInputName : MonoBehaviour {

    public UILabel m_name;                          //输入姓名

    public GameObject m_btnOK;                      //确认按钮

    public GameObject m_rsg;                        //提示语句

    public GameObject m_btnRet;                     //返回

    private string m_txtname;                       //截取的字符串


    private bool m_isRet;                           //返回主界面

	void Start () 
	{
        UIEventListener.Get(m_btnOK).onClick += OnClick;
        UIEventListener.Get(m_btnRet).onClick += Ret;
        HideMsg();
	}

    private void Ret(GameObject go)
    {
        // Must be set before the destroy call, because OnDestroy reads it to send 2; the OK path
        // leaves it false, so only 1 is sent.
        m_isRet = true;
        TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.INPUTNAME);
    }

    private void OnDestroy()
    {
        if (m_isRet ==true)
        {
            TPFightingUI.fightUI.InputName(2);
        }
    }

    private void OnClick(GameObject go)
    {
        m_txtname = m_name.text.Trim();
        // Length is weighed by GetBytesOfString, so the cap of 6 allows six ASCII characters or
        // three characters above U+00FF.
        if (string.IsNullOrEmpty(m_txtname) || GetBytesOfString(m_txtname) >6)    //长度过长
        {
            OnShowMsg(true);

            // Invoke finds HideMsg by name, so renaming the method breaks the auto-hide.
            Invoke("HideMsg", 1);
            return;
        }
        TPCommonManager.s_playerName = m_txtname;
        TPFightingUI.fightUI.InputName(1);
        TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.INPUTNAME);
    }


    /// <summary>
    /// 错误提示
    /// </summary>
    /// <param name="flag"></param>
    private void OnShowMsg(bool flag)
    {
        m_rsg.SetActive(flag);
    }

    /// <summary>
    /// 隐藏错误提示
    /// </summary>
    private void HideMsg()
    {
        OnShowMsg(false);
    }

    /// <summary>
    /// 得到字符串长度
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private int GetBytesOfString(string str)
    {
        // UTF-16 little-endian gives two bytes per code unit; every low byte counts 1 and a
        // nonzero high byte adds 1. Example: "ab" gives 61 00 62 00, so its length is 2.
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(str);
        int length = 0;
        for (int i = 0; i < bytes.GetLength(0); i++)
        {
            if (i % 2 == 0)
            {
                length++;
            }
            else if (bytes[i] > 0)
            {
                length++;
            }
        }
        return length;
    }
}
