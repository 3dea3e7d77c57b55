/*
 * 选择节点按孩子们的次序来执行孩子，(从孩子数组的开始到结尾），
 * 直到有一个孩子返回运行状态或者成功状态。如果是这
 * 样，那么选择节点就会立即返回一个相似的状态。
 * 如果所有的孩子们都返回失败，那么选择节点讲返回失败。
 * */

public class TPSelectorNode : TPBehaviourTreeInternalNode
{
    public TPSelectorNode()
    {
    }

    public override void Init()
    {
        base.Init();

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
    /// Children run left to right until one does not fail. The first call, at position -1, re-inits
    /// the children and starts at child 0; later calls resume at the child that last returned
    /// RUNNING.
    /// </summary>
    public override E_BEHAVIOUR_STATUS Execute()
    {
        //initialized
        if (m_currentPosition != -1)
        {
            // When resuming, the paused child runs first; if it now fails, the position moves on
            // and control falls through to the loop below, which tries the next child in the same
            // call.
            m_status_temp = m_childrenlist[m_currentPosition].Execute();

            if (m_status_temp == E_BEHAVIOUR_STATUS.RUNNING)
            {
                return E_BEHAVIOUR_STATUS.RUNNING;
            }
            else if (m_status_temp == E_BEHAVIOUR_STATUS.SUCCESS)
            {
                m_currentPosition = -1;
                return E_BEHAVIOUR_STATUS.SUCCESS;
            }
            else if (m_status_temp == E_BEHAVIOUR_STATUS.FAILURE)
            {
                m_currentPosition += 1;
                if (m_currentPosition == m_childrenlist.Length)
                {
                    m_currentPosition = -1;
                    return E_BEHAVIOUR_STATUS.FAILURE;
                }
            }
        }
        else
        {
            this.Init();
            m_currentPosition = 0;
        }

        // Checked after the rearm so an empty selector returns SUCCESS instead of indexing an
        // empty array; it stays unstarted, so the next call does the same.
        if (m_childrenlist.Length == 0)
        {
            m_currentPosition = -1;
            return E_BEHAVIOUR_STATUS.SUCCESS;
        }

        TPBehaviourTreeNode m_Node = m_childrenlist[m_currentPosition];
        m_status_temp = m_Node.Execute();

        // With children A, B and C, if A fails and B returns RUNNING, the call returns RUNNING
        // with position 1, and the next call resumes at B without re-running A.
        while (m_status_temp == E_BEHAVIOUR_STATUS.FAILURE)
        {
            m_currentPosition += 1;
            if (m_currentPosition == m_childrenlist.Length)
            {
                m_currentPosition = -1;
                return E_BEHAVIOUR_STATUS.FAILURE;
            }
            m_Node = m_childrenlist[m_currentPosition];
            m_status_temp = m_Node.Execute();
        }

        // Only SUCCESS rearms the node; RUNNING keeps the position for the next call.
        if (m_status_temp == E_BEHAVIOUR_STATUS.SUCCESS)
        {
            m_currentPosition = -1;
        }
        return m_status_temp;
    }

}
