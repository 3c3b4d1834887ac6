/*
 * Runs one behavior tree for one owner. It keeps an explicit stack of per-node NodeState records,
 * so a node that returns Running is resumed on the next Tick. Composites push a state for each
 * child before evaluating it and pop it when the child finishes. When a resumed node finishes,
 * Execute pops it and re-evaluates its parent with the finished status, which is how parents learn
 * child results across ticks. The runner also holds bool, float and string variables and forwards
 * signals to a single handler.
 */
using System.Collections.Generic;
using ni.utils.debug;
using ni.utils.str;
using Game.Systems;
using Game.Work;
using Hashing;

namespace Affect
{
    public class TreeRunner
    {
        /// <summary>
        /// Static, so every TreeRunner draws NodeState objects from this one pool and returns them
        /// to it; only PopTask puts states back.
        /// </summary>
        private static readonly Stack<NodeState> s_statePool = new Stack<NodeState>();

        private readonly GameContext m_context;
        private readonly TreeOwner m_owner;
        private Node2 m_rootTask;
        private SignalHandler m_signalHandler;
        private NodeState m_currentState;
        /// <summary>
        /// m_restart makes the next Execute discard the stack. m_running false stops Execute from
        /// resuming parents or popping the root; SetRootTask clears it and Tick sets it back to
        /// true, but a direct Execute call does not.
        /// </summary>
        private bool m_restart;
        private bool m_running = true;
        private readonly HashSet<Str> m_boolVariables = new HashSet<Str>();
        private readonly Dictionary<Str, float> m_floatVariables = new Dictionary<Str, float>();
        private readonly Dictionary<Str, string> m_stringVariables = new Dictionary<Str, string>();
        private readonly Stack<NodeState> m_stack = new Stack<NodeState>();

        public TreeRunner(GameContext context, TreeOwner owner)
        {
            m_context = context;
            m_owner = owner;
        }

        public void SetSignalHandler(SignalHandler handler)
        {
            m_signalHandler = handler;
        }

        public void SendSignal(string signal)
        {
            if (m_signalHandler != null)
            {
                m_signalHandler(signal);
            }
        }

        public Node2 GetRootTask()
        {
            return m_rootTask;
        }

        /// <summary>
        /// Can be called while the tree is being evaluated, as SetSubtreeNode does. Clearing
        /// m_running stops the current Execute from resuming further parents or popping the root,
        /// and m_restart makes the next Execute start from an empty stack with the new root.
        /// </summary>
        public void SetRootTask(Node2 rootTask)
        {
            Guard.NullArgument(rootTask, "rootTask");
            m_restart = true;
            m_rootTask = rootTask;
            m_running = false;
        }

        /// <summary>
        /// Any Evaluate that reads GetCurrentState expects its caller to have pushed a state for it
        /// first. Reused states are Reset, so no timer, index or condition carries over from an
        /// earlier node.
        /// </summary>
        public void PushTask(Node2 task)
        {
            NodeState state;
            if (s_statePool.Count == 0)
            {
                state = new NodeState();
            }
            else
            {
                state = s_statePool.Pop();
                state.Reset();
            }

            state.task = task;
            m_stack.Push(state);
            m_currentState = state;
        }

        /// <summary>
        /// Pops the top state whatever task is passed and returns it to the shared pool at once, so
        /// the returned object may be reset and reused by the next PushTask.
        /// </summary>
        public NodeState PopTask(Node2 task)
        {
            var state = m_stack.Pop();
            s_statePool.Push(state);
            m_currentState = m_stack.Count > 0 ? m_stack.Peek() : null;
            return state;
        }

        public NodeState GetCurrentState()
        {
            return m_currentState;
        }

        public NodeStatus Tick()
        {
            m_running = true;
            // The root is snapshotted so that a root swap made during Execute can be detected
            // afterwards.
            var rootTask = m_rootTask;
            var status = Execute();

            // the tree switched its root while running, drop the old stack
            if (rootTask != m_rootTask)
            {
                m_stack.Clear();
            }

            return status;
        }

        public NodeStatus Execute()
        {
            if (m_restart)
            {
                m_stack.Clear();
                m_restart = false;
            }

            var status = NodeStatus.Running;
            // On a resumed call the root is never restarted, and the call ends with Running even
            // if the whole stack finished. The root's final result is therefore not reported, and
            // the next Tick starts the root afresh.
            var resumed = m_stack.Count > 0;

            while (m_stack.Count > 0 && m_running)
            {
                m_currentState = m_stack.Peek();
                // The top node receives Running; each parent after it receives the status its
                // child just finished with. Example: with stack [root, A], A returns Success, A is
                // popped, and root is called with Success.
                status = m_currentState.task.Evaluate(m_context, this, status);
                if (status == NodeStatus.Running)
                {
                    return NodeStatus.Running;
                }

                m_stack.Pop();
                m_currentState = m_stack.Count > 0 ? m_stack.Peek() : null;
            }

            if (resumed)
            {
                return NodeStatus.Running;
            }

            // On a fresh run the root gets its own state, which stays on the stack when the root
            // returns Running so that the next Tick resumes it.
            PushTask(m_rootTask);
            var result = m_rootTask.Evaluate(m_context, this, NodeStatus.Running);
            if (result != NodeStatus.Running && m_running)
            {
                PopTask(m_rootTask);
            }

            return result;
        }

        public SystemContext GetContext()
        {
            return m_context;
        }

        public TreeOwner GetOwner()
        {
            return m_owner;
        }

        /// <summary>
        /// Clears the variables and defers the stack clear to the next Execute; the root task and
        /// signal handler are kept.
        /// </summary>
        public virtual void Reset()
        {
            m_restart = true;
            m_boolVariables.Clear();
            m_floatVariables.Clear();
            m_stringVariables.Clear();
        }

        public void SetBoolVariable(Str name, bool value)
        {
            if (value)
            {
                m_boolVariables.Add(name);
                return;
            }

            m_boolVariables.Remove(name);
        }

        public bool GetBoolVariable(Str name)
        {
            return m_boolVariables.Contains(name);
        }

        public void SetFloatVariable(Str name, float value)
        {
            m_floatVariables[name] = value;
        }

        /// <summary>
        /// An unknown name reads as 0, because TryGetValue leaves the out value at its default; an
        /// unknown string variable likewise reads as null.
        /// </summary>
        public float GetFloatVariable(Str name)
        {
            float value;
            m_floatVariables.TryGetValue(name, out value);
            return value;
        }

        public void SetStringVariable(Str name, string value)
        {
            m_stringVariables[name] = value;
        }

        public string GetStringVariable(Str name)
        {
            string value;
            m_stringVariables.TryGetValue(name, out value);
            return value;
        }

        /// <summary>
        /// Per-push scratch record whose fields are shared between node types. childIndex is a
        /// position for composites and a counter for CounterNode and RepeaterNode; timer 0 means
        /// the timed nodes have not yet set a deadline.
        /// </summary>
        public class NodeState
        {
            public List<Node2> childTasks;
            public int childIndex;
            public float timer;
            public Node2 activeCondition;
            public Node2 task;

            public void Reset()
            {
                childTasks = null;
                childIndex = 0;
                timer = 0f;
                activeCondition = null;
                task = null;
            }
        }

        public delegate void SignalHandler(string signal);
    }
}
