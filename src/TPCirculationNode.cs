/*
 * Behaviour-tree node that runs its children in order like a sequence and repeats the whole pass
 * m_times times, counting completed passes in m_count until Reset clears it.
 */
using UnityEngine;

public class TPCirculationNode : TPBehaviourTreeInternalNode
{
    public int m_times;
    private int m_count = 0;

    public TPCirculationNode()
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
        m_count = 0;

        foreach (var Node in m_childrenlist)
        {
            Node.Reset();
        }

        return base.Reset();
    }

    public override E_BEHAVIOUR_STATUS Execute()
    {       
        if (m_childrenlist.Length == 0)
        {
            return E_BEHAVIOUR_STATUS.SUCCESS;
        }

        if (m_count >= m_times)
        {
            return E_BEHAVIOUR_STATUS.SUCCESS;
        }

        if (m_currentPosition == -1)
        {
            m_currentPosition = 0;
            this.Init();
        }

        TPBehaviourTreeNode node = m_childrenlist[m_currentPosition];
        m_status_temp = node.Execute();

        // A pass that succeeds on the last child returns RUNNING: with m_times 2 and three
        // succeeding children, calls one and two each run all three children and return RUNNING,
        // and the third call returns SUCCESS. A RUNNING or FAILURE child returns that status and
        // keeps the position, so the next call restarts at that child.
        while (m_status_temp == E_BEHAVIOUR_STATUS.SUCCESS)
        {
            if (m_currentPosition == (m_childrenlist.Length - 1))
            {
                m_count++;
                m_currentPosition = -1;
                return E_BEHAVIOUR_STATUS.RUNNING;
            }

            m_currentPosition += 1;
            node = m_childrenlist[m_currentPosition];
            m_status_temp = node.Execute();
        }

        return m_status_temp;
    }
}
