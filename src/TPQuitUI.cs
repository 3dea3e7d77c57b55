/*
 * Quit dialog. The child named ok ends the application, and the child named cancel closes the
 * dialog through the game manager.
 */
using UnityEngine;

public class TPQuitUI : MonoBehaviour {
    GameObject m_ok;
    GameObject m_cancel;
    // Use this for initialization
    void Start () {
        m_ok = transform.Find("ok").gameObject;
        m_cancel = transform.Find("cancel").gameObject;
        UIEventListener.Get(m_ok).onClick += OnClick;
        UIEventListener.Get(m_cancel).onClick += OnClick;
    }

    void OnClick(GameObject go)
    {
        if (go.name == "ok")
        {
            Application.Quit();
        }
        else
        {  
            TPCommonManager.s_TPGameManager.OnDestroyUI(E_UIType.QUITUI);
        }
    }

    /// <summary>
    /// Removes the handlers that Start added to the same two listeners.
    /// </summary>
    void OnDestroy()
    {
        UIEventListener.Get(m_ok).onClick -= OnClick;
        UIEventListener.Get(m_cancel).onClick -= OnClick;
    }
}
