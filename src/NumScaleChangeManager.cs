/*
 * Replays the attached TweenScale from its originally configured start scale to its end scale on
 * each OnChangeScaleForNum call, caching both scales on first use.
 */
using UnityEngine;

public class NumScaleChangeManager : MonoBehaviour {

    TweenScale m_tw;
    Vector3 m_from;
    Vector3 m_to;

    public void OnChangeScaleForNum()
    {
        if (m_tw == null)
        {
            m_tw = transform.GetComponent<TweenScale>();
            m_from = m_tw.from;
            m_to = m_tw.to;
        }
        m_tw.Reset();
        m_tw.from = m_from;
        m_tw.to = m_to;
        // This name must match the finish handler below.
        m_tw.callWhenFinished = "OnCallWhenScaleFinished";
        m_tw.enabled = true;
    }

    void OnCallWhenScaleFinished()
    {
        m_tw.Reset();
        m_tw.from = m_to;
        m_tw.to = m_from;
        m_tw.callWhenFinished = string.Empty;
    }
}
