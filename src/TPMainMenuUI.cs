/*
 * Plain class, not a MonoBehaviour, that holds references to gameplay UI objects and is shared
 * through one lazily created instance. Its fields start null.
 */
using UnityEngine;

public class TPMainMenuUI {
    //暂停按钮
    public GameObject m_pausedButton;
    //重新开始按钮
    public GameObject m_beginButton;
    //重新开始回到第一页
    public GameObject m_endButton;
    //结算开始按钮
    public GameObject m_tryAgainButton;
    //boss生命值
    public GameObject m_bossBlock;
    //smallbom和血条bg
    public GameObject m_skill;
    //实时分数
    public UILabel m_curLabelScore;
    //半透明层
    public GameObject m_coveObj;
    //剩余的屁屁数
    public static float s_surplusBlock;
    //过关动画
    public GameObject m_fadeOutObj;

    private static TPMainMenuUI instance = null;
    /// <summary>
    /// Creates the instance on the first call and returns that same instance afterwards.
    /// </summary>
    public static TPMainMenuUI getInstance()
    {
        if (instance == null)
            instance = new TPMainMenuUI();
        return instance;
    }
}
