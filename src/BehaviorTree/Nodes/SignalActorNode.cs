/*
 * Passes its signal string to the runner's handler and succeeds at once; with no handler set, the
 * signal is dropped and the node still succeeds.
 */
using Affect;
using Game.Work;
using Hashing;

namespace BehaviorTree.Nodes
{
    public class SignalActorNode : Node2
    {
        private string signalName;

        public SignalActorNode(string signalName) : base("SignalActor")
        {
            this.signalName = signalName;
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            context.SendSignal(signalName);
            return NodeStatus.Success;
        }
    }
}
