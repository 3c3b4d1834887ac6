/*
 * Evaluates its children in order over a per-push copy of GetChildren. It stops with Failure at
 * the first child that fails and returns Success once every child has succeeded; an empty child
 * list gives Success.
 */
using System.Collections.Generic;
using UnityEngine;
using Affect;
using BehaviorTree.Nodes;
using Game.Work;
using Hashing;

namespace BehaviorTree.Composites
{
    public class SelectorNode : CompositeNode
    {
        public SelectorNode(string name) : base(name)
        {
        }

        public SelectorNode(string name, Node2[] children) : base(name, children)
        {
        }

        public SelectorNode(string name, List<Node2> children) : base(name, children)
        {
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            var ctx = context.GetCurrentState();
            if (ctx.childTasks == null)
            {
                ctx.childTasks = GetChildren();
                ctx.childIndex = 0;
            }

            // A resumed child that failed ends the node with Failure; one that succeeded moves the
            // index past it. Example: with children [A, B, C], A runs for several ticks and
            // succeeds, the index goes from 0 to 1, and B starts in the same call.
            if (state == NodeStatus.Failure)
            {
                return NodeStatus.Failure;
            }

            if (state == NodeStatus.Success)
            {
                ctx.childIndex++;
            }

            var children = ctx.childTasks;
            {
                for (var i = ctx.childIndex; i < children.Count; ++i)
                {
                    ctx.childIndex = i;
                    var child = children[i];

                    context.PushTask(child);

                    var result = child.Evaluate(entity, context, NodeStatus.Running);

                    // Returns with the child's state still pushed, so Execute resumes the child
                    // before calling this node again.
                    if (result == NodeStatus.Running)
                    {
                        return NodeStatus.Running;
                    }
                    if (result == NodeStatus.Failure)
                    {
                        context.PopTask(child);
                        return NodeStatus.Failure;
                    }

                    context.PopTask(child);
                }
            }

            return NodeStatus.Success;
        }
    }
}
