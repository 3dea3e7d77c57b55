/// <summary>
/// Behaviour-tree node that executes every child on each call, with no early exit or saved
/// position, and returns FAILURE if any child gave anything other than SUCCESS (RUNNING included);
/// otherwise it returns SUCCESS, including when it has no children.
/// </summary>
public class TPSequenceForAllNode : TPBehaviourTreeInternalNode
{
    public TPSequenceForAllNode()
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
        this.Init();
        return base.Reset();
    }

    public override E_BEHAVIOUR_STATUS Execute()
    {
        m_status_temp = E_BEHAVIOUR_STATUS.SUCCESS;

        foreach (var Node in m_childrenlist)
        {
            if (Node.Execute() != E_BEHAVIOUR_STATUS.SUCCESS)
            {
                m_status_temp = E_BEHAVIOUR_STATUS.FAILURE;
            }
        }

        return m_status_temp;
    }

}
