// Stand-in for NGUI: the widgets, tweens and panels the game's scripts bind.
using UnityEngine;

/// <summary>
/// Receives the OnClick message that a tap sends and hands it to onClick.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
}

/// <summary>
/// Moves its panel by an offset, keeping the clip window over the same content.
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector4 cr = panel.clipRange;
            panel.clipRange = new Vector4(cr.x - relative.x, cr.y - relative.y, cr.z, cr.w);
        }
    }
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

/// <summary>
/// Runs from 0 to 1 over duration in real time, then sends callWhenFinished to eventReceiver
/// (or its own object) and disables itself, unless that call reset it to play again.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished = string.Empty;

    float m_factor = 0f;

    public void Reset()
    {
        m_factor = 0f;
    }

    void Update()
    {
        m_factor += duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
        if (m_factor >= 1f)
        {
            m_factor = 1f;
            Sample(1f);
            if (!string.IsNullOrEmpty(callWhenFinished))
            {
                (eventReceiver != null ? eventReceiver : gameObject).SendMessage(callWhenFinished);
            }
            enabled = m_factor < 1f;
            return;
        }
        Sample(m_factor);
    }

    protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}

/// <summary>
/// Springs a panel to a target position; on arrival MyPanelReturnEvent reports where it stopped.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void PanelReturnHandle(Vector3 position);
    public static event PanelReturnHandle MyPanelReturnEvent;

    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = before + (target - before) * Mathf.Min(1f, strength * Time.unscaledDeltaTime);
        if ((target - after).magnitude < 0.5f)
        {
            after = target;
        }
        transform.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 moved = after - before;
            Vector4 cr = panel.clipRange;
            panel.clipRange = new Vector4(cr.x - moved.x, cr.y - moved.y, cr.z, cr.w);
        }
        if (after == target)
        {
            enabled = false;
            if (MyPanelReturnEvent != null)
            {
                MyPanelReturnEvent(after);
            }
        }
    }
}
