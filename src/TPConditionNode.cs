/*
 * Behaviour-tree node that passes its first child's status straight through and returns SUCCESS
 * when it has no children; Init prepares that child only when there is exactly one, and Reset
 * re-runs Init.
 */
using UnityEngine;

public class TPConditionNode : TPBehaviourTreeInternalNode
{
    public TPConditionNode()
    {
    }

    public override void Init()
    {
        base.Init();

        if (m_childrenlist.Length == 1)
        {
            m_childrenlist[0].Init();
        }
    }

    public override bool Reset()
    {
        Init();
        return base.Reset();
    }

    public override TPBehaviourTreeNode.E_BEHAVIOUR_STATUS Execute()
    {
        if (m_childrenlist.Length == 0)
        {
            return E_BEHAVIOUR_STATUS.SUCCESS;
        }

        return m_childrenlist[0].Execute();
    }

}
