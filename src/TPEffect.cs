/*
 * Self-running tk2d sprite effect: on Start it plays the animator's default clip, sets that clip's
 * wrap mode from m_effectPlayType and listens for completion. With play type 0 the clip plays once
 * and the GameObject destroys itself when the clip finishes; other types leave it alive.
 */
using UnityEngine;

public class TPEffect : MonoBehaviour
{
    public int m_effectPlayType = 0;

    public tk2dSprite m_tk2dSprite;

    public tk2dSpriteAnimator m_tk2dSpriteAnimator;

    void Start()
    {
        m_tk2dSprite = base.gameObject.GetComponent<tk2dSprite>();
        m_tk2dSpriteAnimator = base.gameObject.GetComponent<tk2dSpriteAnimator>();

        m_tk2dSpriteAnimator.Play();

        SetWrapModeByPlayType(m_effectPlayType);

        m_tk2dSpriteAnimator.AnimationCompleted += AnimatorCompleted;
    }

    private void AnimatorCompleted(tk2dSpriteAnimator m_tkSpriteAnimator, tk2dSpriteAnimationClip m_tkSpriteAnimationClip)
    {
        if (0 == m_effectPlayType)
        {
            Destroy(base.gameObject);
        }
    }

    /// <summary>
    /// 0 sets Once, 1 PingPong and 2 Loop; any other value keeps the clip's own wrap mode.
    /// </summary>
    private void SetWrapModeByPlayType(int m_playType)
    {
        switch (m_playType)
        {
            case 0:
                m_tk2dSpriteAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
                break;
            case 1:
                m_tk2dSpriteAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.PingPong;
                break;
            case 2:
                m_tk2dSpriteAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
                break;
            default:
                break;
        }
    }
}
