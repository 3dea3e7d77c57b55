/*
 * Behaviour-tree node that executes every child on each call, records each status in m_colsOfType
 * and folds them into one result chosen by m_statusOfNode. Init sizes m_colsOfType to the child
 * count, so it must run before Execute; Reset drops the array and re-inits, so a changed child
 * count gets a fresh array.
 */
using UnityEngine;
/*
 * 
 * 它几乎和序列节点一样，但是，和序列节点不同的是，并行的子节点是不固定的。它在每一次都将在
 * 孩子节点的集合里同时执行所有的孩子节点。
 * */

public class TPParallelNode : TPBehaviourTreeInternalNode
{
    public enum E_NODETYPE
    {
        SUCCESS_ON_ALL,
        FAILURE_ON_ALL,
        SUCCESS_ON_ONE,
        FAILURE_ON_ONE
    }
    public E_NODETYPE m_statusOfNode;

    /// <summary>
    /// Holds one slot per child, index-aligned with m_childrenlist; it is created only when null,
    /// so later Init calls reuse it.
    /// </summary>
    private TPBehaviourTreeNode.E_BEHAVIOUR_STATUS[] m_colsOfType;
    /// <summary>
    /// Set when any child returned RUNNING on the current call; cleared at the start of each
    /// Execute.
    /// </summary>
    private bool m_isRuning = false;

    public TPParallelNode()
    {
    }

    public override void Init()
    {
        base.Init();

        foreach (var Node in m_childrenlist)
        {
            Node.Init();
        }

        if (m_colsOfType == null)
        {
            m_colsOfType = new E_BEHAVIOUR_STATUS[m_childrenlist.Length];
        }

    }

    public override bool Reset()
    {
        m_colsOfType = null;
        Init();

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

        m_isRuning = false;

        TPBehaviourTreeNode node;
        // No child is skipped: children that already finished are executed again on every call.
        for (int i = 0; i < m_childrenlist.Length; i++)
        {
            node = m_childrenlist[i];
            m_status_temp = node.Execute();
            m_colsOfType[i] = m_status_temp;

            if (E_BEHAVIOUR_STATUS.RUNNING == m_status_temp)
            {
                m_isRuning = true;
            }
        }

        //统计col中各种类型总的结果 
        //确定属于哪种 类型 
        //根据其中类型返回相应的值   
        for (int i = 0; i < m_colsOfType.Length; i++)
        {
            switch (m_statusOfNode)
            {
                // SUCCESS_ON_ALL waits while any child runs, then fails if any child failed:
                // statuses SUCCESS, FAILURE give FAILURE, and SUCCESS, RUNNING give RUNNING.
                case E_NODETYPE.SUCCESS_ON_ALL:
                    if (m_isRuning)
                    {
                        return E_BEHAVIOUR_STATUS.RUNNING;
                    }
                    else if (System.Array.IndexOf(m_colsOfType, E_BEHAVIOUR_STATUS.FAILURE) >= 0)
                    {
                        return E_BEHAVIOUR_STATUS.FAILURE;
                    }
                    else
                    {
                        return E_BEHAVIOUR_STATUS.SUCCESS;
                    }

                // SUCCESS_ON_ONE succeeds as soon as one child succeeded, even if others still
                // run; otherwise it returns RUNNING while any child runs and FAILURE after that.
                case E_NODETYPE.SUCCESS_ON_ONE:
                    if (System.Array.IndexOf(m_colsOfType, E_BEHAVIOUR_STATUS.SUCCESS) >= 0)
                    {
                        return E_BEHAVIOUR_STATUS.SUCCESS;
                    }
                    else if (m_isRuning)
                    {
                        return E_BEHAVIOUR_STATUS.RUNNING;
                    }
                    else
                    {
                        return E_BEHAVIOUR_STATUS.FAILURE;
                    }

                // FAILURE_ON_ALL waits while any child runs, then returns FAILURE if any child
                // succeeded and SUCCESS when none did.
                case E_NODETYPE.FAILURE_ON_ALL:
                    if (m_isRuning)
                    {
                        return E_BEHAVIOUR_STATUS.RUNNING;
                    }
                    else if (System.Array.IndexOf(m_colsOfType, E_BEHAVIOUR_STATUS.SUCCESS) >= 0)
                    {
                        return E_BEHAVIOUR_STATUS.FAILURE;
                    }
                    else
                    {
                        return E_BEHAVIOUR_STATUS.SUCCESS;
                    }

                case E_NODETYPE.FAILURE_ON_ONE:
                    if (System.Array.IndexOf(m_colsOfType, E_BEHAVIOUR_STATUS.FAILURE) >= 0)
                    {
                        return E_BEHAVIOUR_STATUS.SUCCESS;
                    }
                    else if (m_isRuning)
                    {
                        return E_BEHAVIOUR_STATUS.RUNNING;
                    }
                    else
                    {
                        return E_BEHAVIOUR_STATUS.FAILURE;
                    }

                default:
                    break;
            }
        }

        // Reached only when m_statusOfNode matches no case.
        return E_BEHAVIOUR_STATUS.RUNNING;
    }

}
