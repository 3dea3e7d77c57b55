/*
 * Plays named tk2d sprite animations, legacy Animation clips, spawned effect prefabs and a red
 * hurt tint for one object, each chosen by E_AnimationType. PlayAnimation, PlayEffect and
 * PlayAnimationClip map the type to a configured name, prefab-and-anchor pair or clip, run it
 * here, then repeat the same call on child TPAnimation components, so one call reaches a whole
 * hierarchy. PlayAnimationClip finds or adds the Animation component that StopAnimation and the
 * clip queue rely on, so a clip must be played before StopAnimation is used. Hurt tints are timed
 * with Invoke calls on RecoverColor, ChangeColor and InvokeFlash.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Drives sprite and legacy Animation playback plus effects, and forwards its calls to TPAnimation
/// components on m_childObj; a legacy clip call is forwarded only when this object has that clip.
/// </summary>
public class TPAnimation : MonoBehaviour
{
    #region Animation Property Defines 

    public tk2dSprite m_tkSprite;

    /// <summary>
    /// Must be assigned before PlayAnimation is asked for a type whose name string is not empty.
    /// </summary>
    public tk2dSpriteAnimator m_tkSpriteAnimator;

    /// <summary>
    /// Legacy clips read by PlayAnimationClip, HasFile and StopAnimation; leaving one null disables
    /// that type for legacy playback.
    /// </summary>
    public AnimationClip m_IdleClip;

    public AnimationClip m_AttackClip;

    public AnimationClip m_AttackClip1;

    public AnimationClip m_AttackClip2;

    public AnimationClip m_BornClip;

    public AnimationClip m_DeathClip;

    #endregion

    #region Effect Property Defines

    /// <summary>
    /// Effect prefabs are paired with anchor objects: each spawned effect is placed at its anchor
    /// and parented under it, so an anchor must be set whenever its effect is.
    /// </summary>
    public GameObject m_IdleEffect;

    public GameObject m_IdlePos;

    public GameObject m_DeathEffect;

    public GameObject m_DeathPos;

    public GameObject m_AttackEffect;

    public GameObject m_AttackPos;

    public GameObject m_BornEffect;

    public GameObject m_BornPos;

    public E_HurtFlashType e_flashType;

    /// <summary>
    /// Seconds before a tint is cleared; in Itween mode it is also half the period of one flash
    /// cycle.
    /// </summary>
    public float m_colorIntervalTime;

    /// <summary>
    /// Total Itween flashing time, divided into cycles that each last twice m_colorIntervalTime.
    /// </summary>
    public float m_flashTime;

    /// <summary>
    /// Cycles left in the current Itween flash, counted down by InvokeFlash.
    /// </summary>
    int m_flashCount = 0;

    /// <summary>
    /// Tint strength: green and blue become 1 minus this value, so 0 leaves the sprite white and
    /// 0.4 gives (1, 0.6, 0.6).
    /// </summary>
    public float m_scaleOfBlood;

    #endregion

    #region Animation String Defines

    /// <summary>
    /// tk2d clip names per type; an empty string means no sprite animation plays for that type.
    /// </summary>
    public string m_Idle = string.Empty;

    public string m_Attack = string.Empty;

    public string m_Born = string.Empty;

    public string m_Death = string.Empty;
    #endregion

    #region Other Animation Property

    /// <summary>
    /// Holds clips requested while the Animation component was busy; StardardFrame plays them one
    /// per call, oldest first.
    /// </summary>
    public Queue<AnimationClip> m_animOrder = new Queue<AnimationClip>();

    /// <summary>
    /// Every Play and Stop call iterates this list, so it must not be null; entries without a
    /// TPAnimation are skipped.
    /// </summary>
    public List<GameObject> m_childObj;

    public GameObject[] m_objPoints;

    public GameObject[] m_objChilds;

    #endregion

    /// <summary>
    /// Found or added by PlayAnimationClip; StopAnimation also uses it, so it needs a prior
    /// PlayAnimationClip call on this object.
    /// </summary>
    Animation m_animationComponent;

    string m_clipName;

    /// <summary>
    /// Scratch result for HasFile, cleared at the start of every call.
    /// </summary>
    bool m_flag = false;

    #region General Methods

    /// <summary>
    /// Plays a named tk2d clip; an empty name skips playback.
    /// </summary>
    public void _PlayAnimation(string clipString, float waitTime = 0)
    {
        if (string.Empty != clipString)
        {
            m_tkSpriteAnimator.Play(clipString);
        }
    }

    /// <summary>
    /// Attack1 and Attack2 have no case here, so they play nothing on this object but are still
    /// passed on to the children.
    /// </summary>
    public void PlayAnimation(E_AnimationType m_animationType)
    {
        switch (m_animationType)
        {
            case E_AnimationType.Idle:
                _PlayAnimation(m_Idle, 0);
                break;
            case E_AnimationType.Attack:
                _PlayAnimation(m_Attack, 0);
                break;
            case E_AnimationType.Born:
                _PlayAnimation(m_Born, 0);
                break;
            case E_AnimationType.Death:
                _PlayAnimation(m_Death, 0);
                break;
        }

        foreach (GameObject obj in m_childObj)
        {
            TPAnimation animation = obj.GetComponent<TPAnimation>();

            if (null != animation)
            {
                animation.PlayAnimation(m_animationType);
            }
        }
    }

    /// <summary>
    /// Spawns a copy of the prefab at the anchor's world position with the prefab's own rotation; a
    /// null prefab does nothing.
    /// </summary>
    public void _PlayEffect(GameObject effect, GameObject effectPos, float waitTime = 0)
    {
        if (null != effect)
        {
            GameObject m_effect = Instantiate(effect, effectPos.transform.position, effect.transform.rotation) as GameObject;

            m_effect = (m_effect == null) ? null : m_effect;

            if (null == m_effect)
            {
                // 提示找不到动画文件
                Debug.LogError("Make sure the object exists!");
                return;
            }

            // Parenting after placement keeps the world position, and resetting local scale to one
            // makes the effect take on the anchor's scale.
            m_effect.transform.parent = effectPos.transform;
            m_effect.transform.localScale = Vector3.one;

            // Cuts the name at its first '(' so the clone suffix is dropped: "Spark(Clone)"
            // becomes "Spark".
            m_effect.name = m_effect.name.Split('(')[0];
        }
    }

    public void PlayEffect(E_AnimationType m_animationType)
    {
        switch (m_animationType)
        {
            case E_AnimationType.Idle:
                _PlayEffect(m_IdleEffect, m_IdlePos, 0);
                break;
            case E_AnimationType.Attack:
                _PlayEffect(m_AttackEffect, m_AttackPos, 0);
                break;
            case E_AnimationType.Born:
                _PlayEffect(m_BornEffect, m_BornPos, 0);
                break;
            case E_AnimationType.Death:
                _PlayEffect(m_DeathEffect, m_DeathPos, 0);
                break;
        }

        foreach (GameObject obj in m_childObj)
        {
            TPAnimation animation = obj.GetComponent<TPAnimation>();

            if (null != animation)
            {
                animation.PlayEffect(m_animationType);
            }
        }
    }

    /// <summary>
    /// Registers the clip under its name the first time it is seen and makes it the component's
    /// default clip; later requests with the same name reuse the registered clip.
    /// </summary>
    public void _PlayAnimationClip(AnimationClip m_clip, E_WrapMode m_wrapMode, float waitTime = 0.0f)
    {
        if (null == m_clip)
        {
            return;
        }
        // 读取动画资源
        m_clipName = m_clip.name;
        if (null == m_animationComponent.GetClip(m_clipName))
        {
            m_animationComponent.AddClip(m_clip, m_clip.name);
            m_animationComponent.clip = m_clip;
        }

        // A mode with no case here leaves the component's previous wrap mode in place.
        switch (m_wrapMode)
        {
            case E_WrapMode.Once:
                m_animationComponent.wrapMode = WrapMode.Once;
                break;
            case E_WrapMode.Loop:
                m_animationComponent.wrapMode = WrapMode.Loop;
                break;
            case E_WrapMode.PingPong:
                m_animationComponent.wrapMode = WrapMode.PingPong;
                break;
        }

        // While another clip is playing, the new one waits in m_animOrder instead of cutting the
        // current one off.
        if (m_animationComponent.isPlaying)
        {
            m_animOrder.Enqueue(m_clip);
        }
        else
        {
            m_animationComponent.Play(m_clip.name);
            m_clipName = m_clip.name;
        }
    }

    private void StardardFrame()
    {
        if (m_animOrder.Count == 0)
        {
            return;
        }

        AnimationClip clip = m_animOrder.Dequeue();

        m_animationComponent.Play(clip.name);
    }

    /// <summary>
    /// HasFile returns true when the clip for the type is missing, and that ends the call here.
    /// </summary>
    public void PlayAnimationClip(E_AnimationType m_type, E_WrapMode m_wrapMode)
    {
        // 如果不存在文件就返回
        if (HasFile(m_type))
        {
            return;
        }

        // Reuses the object's Animation component or adds one, so m_animationComponent is
        // refreshed on every call that gets past the check above.
        Animation animation = base.gameObject.GetComponent<Animation>();

        if (null == animation)
        {
            m_animationComponent = base.gameObject.AddComponent<Animation>();
        }
        else
        {
            m_animationComponent = animation;
        }

        switch (m_type)
        {
            case E_AnimationType.Idle:
                _PlayAnimationClip(m_IdleClip, m_wrapMode, 0);
                break;
            case E_AnimationType.Attack:
                _PlayAnimationClip(m_AttackClip, m_wrapMode, 0);
                break;
            case E_AnimationType.Attack1:
                _PlayAnimationClip(m_AttackClip1, m_wrapMode, 0);
                break;
            case E_AnimationType.Attack2:
                _PlayAnimationClip(m_AttackClip2, m_wrapMode, 0);
                break;
            case E_AnimationType.Born:
                _PlayAnimationClip(m_BornClip, m_wrapMode, 0);
                break;
            case E_AnimationType.Death:
                _PlayAnimationClip(m_DeathClip, m_wrapMode, 0);
                break;
        }

        foreach (GameObject obj in m_childObj)
        {
            TPAnimation animation1 = obj.GetComponent<TPAnimation>();

            if (null != animation1)
            {
                animation1.PlayAnimationClip(m_type, m_wrapMode);
            }
        }
    }

    /// <summary>
    /// Returns true when the clip field for the type is null, and false when it is set or when the
    /// type has no case.
    /// </summary>
    private bool HasFile(E_AnimationType m_type)
    {
        m_flag = false;
        switch (m_type)
        {
            case E_AnimationType.Idle:
                {
                    if (null == m_IdleClip)
                    {
                        m_flag = true;
                    }
                    break;
                }
            case E_AnimationType.Attack:
                {
                    if (null == m_AttackClip)
                    {
                        m_flag = true;
                    }
                    break;
                }
            case E_AnimationType.Attack1:
                {
                    if (null == m_AttackClip1)
                    {
                        m_flag = true;
                    }
                    break;
                }
            case E_AnimationType.Attack2:
                {
                    if (null == m_AttackClip2)
                    {
                        m_flag = true;
                    }
                    break;
                }
            case E_AnimationType.Born:
                {
                    if (null == m_BornClip)
                    {
                        m_flag = true;
                    }
                    break;
                }
            case E_AnimationType.Death:
                {
                    if (null == m_DeathClip)
                    {
                        m_flag = true;
                    }
                    break;
                }
        }
        return m_flag;
    }

    /// <summary>
    /// Looks the sprite up on every call; an object without one is left untouched.
    /// </summary>
    private void ChangeColor()
    {
        tk2dSprite m_sprite = transform.GetComponent<tk2dSprite>();
        if (null == m_sprite)
        {
            return;
        }
        m_sprite.color = new Color(1, 1 - m_scaleOfBlood, 1 - m_scaleOfBlood, 1);
    }

    private void RecoverColor()
    {
        tk2dSprite m_sprite = transform.GetComponent<tk2dSprite>();
        if (null == m_sprite)
        {
            return;
        }
        m_sprite.color = Color.white;
    }

    public void PlayFlash(E_HurtFlashType m_hurtFlashType)
    {
        switch (m_hurtFlashType)
        {
            // Count mode gives a single tint, cleared after m_colorIntervalTime.
            case E_HurtFlashType.Count:
                {
                    ChangeColor();
                    Invoke("RecoverColor", m_colorIntervalTime);
                }
                break;
            case E_HurtFlashType.Itween:
                {
                    // Number of cycles, with a minimum of one: m_flashTime 1.2 and an interval of
                    // 0.25 give (int)(1.2 / 0.5) = 2.
                    m_flashCount = (int)(m_flashTime / (m_colorIntervalTime * 2));
                    if (0 == m_flashCount)
                    {
                        m_flashCount = 1;
                    }
                    InvokeFlash();
                }
                break;
        }
    }

    private void InvokeFlash()
    {
        // Cancelling pending calls first keeps an earlier flash from overlapping a restarted one.
        CancelInvoke("ChangeColor");
        CancelInvoke("RecoverColor");
        CancelInvoke("InvokeFlash");

        // Each cycle tints at 0.1 s, clears at m_colorIntervalTime and schedules the next cycle at
        // twice that; with an interval of 0.25, a cycle starts every 0.5 s until the count reaches
        // zero.
        Invoke("ChangeColor", 0.1f);
        Invoke("RecoverColor", m_colorIntervalTime);
        m_flashCount -= 1;

        if (m_flashCount != 0)
        {
            Invoke("InvokeFlash", m_colorIntervalTime * 2);
        }
    }

    public void StopAnimation(E_AnimationType m_type)
    {
        AnimationClip clip = new AnimationClip();
        switch (m_type)
        {
            case E_AnimationType.Attack:
                clip = m_AttackClip;
                break;
            case E_AnimationType.Attack1:
                clip = m_AttackClip1;
                break;
            case E_AnimationType.Attack2:
                clip = m_AttackClip2;
                break;
            case E_AnimationType.Born:
                clip = m_BornClip;
                break;
            case E_AnimationType.Death:
                clip = m_DeathClip;
                break;
            case E_AnimationType.Idle:
                clip = m_IdleClip;
                break;
        }
        // Unity's bool test on the clip is false when the field for the type is null, so in that
        // case neither this object nor its children are stopped.
        if (clip)
        {
            m_animationComponent.Stop(clip.name);
            foreach (GameObject obj in m_childObj)
            {
                TPAnimation animation = obj.GetComponent<TPAnimation>();

                if (null != animation)
                {
                    animation.StopAnimation(m_type);
                }
            }
        }
    }

    private void StoptkSpriteAnimation(tk2dSpriteAnimator m_2dAnimator)
    {
        m_2dAnimator.Stop();
    }
    #endregion
}
