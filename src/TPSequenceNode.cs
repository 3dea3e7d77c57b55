/*
 * 序列节点按孩子们的次序执行子节点，(按子节点数组的开始到结尾），
 * 直到一个孩子节点返回失败或着运行。如果是这样，序列节点将返回
 * 相同的值。如果所有的子节点都返回成功，序列节点就返回成功。
 * */
public class TPSequenceNode : TPBehaviourTreeInternalNode
{
    public TPSequenceNode()
    {
    }

    public override void Init()
    {
        foreach (var Node in m_childrenlist)
        {
            Node.Init();
        }
    }

    public override bool Reset()
    {
        m_currentPosition = -1;

        foreach (var Node in m_childrenlist)
        {
            Node.Reset();
        }

        return base.Reset();
    }

    /// <summary>
    /// Position -1 means the node has not started, so it re-inits its children and begins at child
    /// 0; any other value resumes at the child that returned RUNNING on the last call.
    /// </summary>
    public override E_BEHAVIOUR_STATUS Execute()
    {
        //初始化 
        if (m_currentPosition == -1)
        {
            this.Init();
            m_currentPosition = 0;
        }

        if (m_childrenlist.Length == 0)
        {
            return E_BEHAVIOUR_STATUS.SUCCESS;
        }

        // With three children where the second returns RUNNING, the call returns RUNNING with
        // position 1, and the next call resumes at the second child without re-running the first.
        TPBehaviourTreeNode m_Node = m_childrenlist[m_currentPosition];
        m_status_temp = m_Node.Execute();

        while (m_status_temp == E_BEHAVIOUR_STATUS.SUCCESS)//至少有1个结点才能执行到这，
        {            //如果最后一个结点运行结束依然返回成功，则立即返回成功
            if (m_currentPosition == (m_childrenlist.Length - 1))
            {
                m_currentPosition = -1;
                return E_BEHAVIOUR_STATUS.SUCCESS;
            }
            m_currentPosition += 1;
            m_Node = m_childrenlist[m_currentPosition];
            m_status_temp = m_Node.Execute();
        }

        // FAILURE rearms the node at -1; RUNNING keeps the position.
        if (m_status_temp == E_BEHAVIOUR_STATUS.FAILURE)
        {
            m_currentPosition = -1;
        }
        return m_status_temp;
    }
}
