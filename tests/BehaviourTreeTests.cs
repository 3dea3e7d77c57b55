/*
 * Drives the behaviour-tree composites, and the panel that runs a tree, with ScriptedLeaf children
 * that replay fixed statuses. Each test resets the world and builds nodes as components on new
 * GameObjects through Leaf and Node. It then calls Execute repeatedly and checks the returned
 * status together with each leaf's run and init counts. Those counts show whether a composite
 * resumed a running child, started over or skipped one.
 */
using System;
using UnityEngine;
using Xunit;
using S = TPBehaviourTreeNode.E_BEHAVIOUR_STATUS;

public class ScriptedLeaf : TPBehaviourTreeNode
{
    /// <summary>
    /// Statuses are returned in order, and the last one repeats once the array is used up. The
    /// array must not be empty, or the index computed in Execute becomes -1.
    /// </summary>
    public S[] m_script;
    public int m_runs;
    public int m_inits;

    public override void Init()
    {
        m_inits++;
    }

    public override S Execute()
    {
        // The post-increment indexes with the count from before this call, clamped to the last
        // entry. With {RUNNING, SUCCESS}, three calls give RUNNING, SUCCESS, SUCCESS and leave
        // m_runs at 3.
        return m_script[Math.Min(m_runs++, m_script.Length - 1)];
    }
}

public class BehaviourTreeTests
{
    static ScriptedLeaf Leaf(params S[] script)
    {
        ScriptedLeaf leaf = new GameObject("Leaf").AddComponent<ScriptedLeaf>();
        leaf.m_script = script;
        return leaf;
    }

    static T Node<T>(params TPBehaviourTreeNode[] children) where T : TPBehaviourTreeInternalNode
    {
        T node = new GameObject(typeof(T).Name).AddComponent<T>();
        node.m_childrenlist = children;
        return node;
    }

    // The sequence resumes a running child and starts over after failure or success.
    [Fact]
    public void SequenceResumesAndRearms()
    {
        World.Reset();
        // Pass one: a succeeds and b runs. Pass two resumes at b without rerunning a; b succeeds
        // and c fails. Pass three restarts at a and every child succeeds, so a runs and inits
        // twice.
        ScriptedLeaf a = Leaf(S.SUCCESS), b = Leaf(S.RUNNING, S.SUCCESS), c = Leaf(S.FAILURE, S.SUCCESS);
        TPSequenceNode seq = Node<TPSequenceNode>(a, b, c);
        Assert.Equal(S.RUNNING, seq.Execute());
        Assert.Equal(S.FAILURE, seq.Execute());
        Assert.Equal(1, a.m_runs);
        Assert.Equal(S.SUCCESS, seq.Execute());
        Assert.Equal(2, a.m_runs);
        Assert.Equal(2, a.m_inits);
        Assert.Equal(S.SUCCESS, Node<TPSequenceNode>().Execute());
    }

    // The selector resumes a running child, moves on after failure, starts over after success.
    [Fact]
    public void SelectorResumesAndRearms()
    {
        World.Reset();
        // Pass one: a fails and b runs. Pass two resumes b. Pass three: b fails and c succeeds,
        // with a still at one run. Pass four restarts at a, which now succeeds, so c is not run
        // again.
        ScriptedLeaf a = Leaf(S.FAILURE, S.SUCCESS), b = Leaf(S.RUNNING, S.RUNNING, S.FAILURE), c = Leaf(S.SUCCESS);
        TPSelectorNode sel = Node<TPSelectorNode>(a, b, c);
        Assert.Equal(S.RUNNING, sel.Execute());
        Assert.Equal(S.RUNNING, sel.Execute());
        Assert.Equal(S.SUCCESS, sel.Execute());
        Assert.Equal(1, a.m_runs);
        Assert.Equal(S.SUCCESS, sel.Execute());
        Assert.Equal(2, a.m_runs);
        Assert.Equal(1, c.m_runs);
        TPSelectorNode last = Node<TPSelectorNode>(Leaf(S.FAILURE), Leaf(S.RUNNING, S.FAILURE));
        Assert.Equal(S.RUNNING, last.Execute());
        Assert.Equal(S.FAILURE, last.Execute());
        TPSelectorNode empty = Node<TPSelectorNode>();
        Assert.Equal(S.SUCCESS, empty.Execute());
        Assert.Equal(S.SUCCESS, empty.Execute());
    }

    // The parallel node's four modes weigh every child.
    [Fact]
    public void ParallelModesWeighEveryChild()
    {
        World.Reset();
        string[] kids = { "SF", "FS", "SS", "FF", "SR", "FR" };
        // The two letters in each kids entry are the first and second child's statuses, and
        // expected[mode][k] is the result for kids[k]. So mode 0 gives F for "SF", S for "SS" and
        // R for "FR".
        string[] expected = { "FFSFRR", "FFFSRR", "SSSFSR", "SSFSRS" };
        Func<char, S> status = ch => ch == 'S' ? S.SUCCESS : ch == 'F' ? S.FAILURE : S.RUNNING;
        for (int mode = 0; mode < 4; mode++)
        {
            for (int k = 0; k < kids.Length; k++)
            {
                ScriptedLeaf x = Leaf(status(kids[k][0])), y = Leaf(status(kids[k][1]));
                TPParallelNode par = Node<TPParallelNode>(x, y);
                par.m_statusOfNode = (TPParallelNode.E_NODETYPE)mode;
                par.Init();
                Assert.True(status(expected[mode][k]) == par.Execute(), par.m_statusOfNode + " " + kids[k]);
                par.Execute();
                Assert.Equal(2, y.m_runs);
            }
        }
    }

    // Circulation repeats its passes, condition follows its first child, sequence-for-all runs all.
    [Fact]
    public void CirculationConditionAndSequenceForAll()
    {
        World.Reset();
        ScriptedLeaf a = Leaf(S.SUCCESS), b = Leaf(S.RUNNING, S.SUCCESS);
        TPCirculationNode loop = Node<TPCirculationNode>(a, b);
        loop.m_times = 2;
        // Two passes take four calls because b's opening RUNNING costs the first pass an extra
        // call; a ends with two runs and b with three.
        Assert.Equal(S.RUNNING, loop.Execute());
        Assert.Equal(S.RUNNING, loop.Execute());
        Assert.Equal(S.RUNNING, loop.Execute());
        Assert.Equal(S.SUCCESS, loop.Execute());
        Assert.Equal(2, a.m_runs);
        Assert.Equal(3, b.m_runs);
        loop.Reset();
        Assert.Equal(S.RUNNING, loop.Execute());
        Assert.Equal(3, a.m_runs);

        ScriptedLeaf first = Leaf(S.FAILURE, S.RUNNING), second = Leaf(S.SUCCESS);
        TPConditionNode cond = Node<TPConditionNode>(first, second);
        Assert.Equal(S.FAILURE, cond.Execute());
        Assert.Equal(S.RUNNING, cond.Execute());
        Assert.Equal(0, second.m_runs);
        Node<TPConditionNode>(second).Reset();
        Assert.Equal(1, second.m_inits);
        Assert.Equal(S.SUCCESS, Node<TPConditionNode>().Execute());

        ScriptedLeaf x = Leaf(S.SUCCESS), y = Leaf(S.RUNNING, S.SUCCESS), z = Leaf(S.SUCCESS);
        TPSequenceForAllNode all = Node<TPSequenceForAllNode>(x, y, z);
        Assert.Equal(S.FAILURE, all.Execute());
        Assert.Equal(1, z.m_runs);
        Assert.Equal(S.SUCCESS, all.Execute());
    }

    // TPShowEffectUI inits its tree on Awake and runs it each frame.
    [Fact]
    public void ShowEffectUIRunsTreeEachFrame()
    {
        World.Reset();
        ScriptedLeaf leaf = Leaf(S.RUNNING);
        GameObject panel = new GameObject("EffectUI");
        // The tree is assigned while the panel is inactive, so Awake, run on SetActive(true),
        // finds it and inits the leaf once. Half a second at the 30 frames per second these tests
        // step through gives 15 runs.
        panel.SetActive(false);
        panel.AddComponent<TPShowEffectUI>().m_behaviour_temp = Node<TPParallelNode>(leaf);
        panel.SetActive(true);
        Assert.Equal(1, leaf.m_inits);
        Engine.Run(0.5f);
        Assert.Equal(15, leaf.m_runs);
    }
}
