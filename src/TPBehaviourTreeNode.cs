using UnityEngine;

/// <summary>
/// Base of every behaviour-tree node; a leaf overrides Execute.
/// </summary>
public class TPBehaviourTreeNode : MonoBehaviour
{
    public enum E_BEHAVIOUR_STATUS
    {
        SUCCESS,
        FAILURE,
        RUNNING
    }

    public virtual void Init()
    {
    }

    public virtual bool Reset()
    {
        return true;
    }

    public virtual E_BEHAVIOUR_STATUS Execute()
    {
        return E_BEHAVIOUR_STATUS.SUCCESS;
    }
}
