using UnityEngine;

/// <summary>
/// A node with children; m_currentPosition -1 means not started.
/// </summary>
public class TPBehaviourTreeInternalNode : TPBehaviourTreeNode
{
    public TPBehaviourTreeNode[] m_childrenlist = new TPBehaviourTreeNode[0];

    protected int m_currentPosition = -1;

    protected E_BEHAVIOUR_STATUS m_status_temp;
}
