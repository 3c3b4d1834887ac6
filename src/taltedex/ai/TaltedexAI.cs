/*
 * Builds the unit behaviour trees out of selector and sequence nodes and registers them under
 * SystemStrings keys. A tree moves a unit to another tree through a SetSubtreeNode given
 * Registry.Store and a key, not by holding that tree. The keys form a cycle: idle refers to
 * runToWork, runToWork refers to returnToBaseSwitch, that refers to runToBase, and runToBase
 * refers back to idle. Path following is separate and ends in the empty brain. Some node
 * instances, such as lookForWork, sit in several trees at once.
 */
using ni.game.logic;
using ni.game.logic.features;
using ni.utils.str;
using UnityEngine;
using Affect;
using BehaviorTree.Nodes;
using BehaviorTree.Composites;
using Game.Work;

namespace taltedex.ai
{
    /// <summary>
    /// class TaltedexAI builds the behaviour trees of the units and registers them in the registry
    /// </summary>
    public static class TaltedexAI
    {
        /// <summary>
        /// Static array passed to the one SetRandomAnimationNode below; it holds a single
        /// animation.
        /// </summary>
        private static readonly IdleAnimationFeature.Animation[] idleAnimations = new IdleAnimationFeature.Animation[]{
            new IdleAnimationFeature.Animation(Str.create("work6"), 3),
        };

        /// <summary>
        /// creates the behaviour trees and registers each of them by name
        /// </summary>
        public static void initAI()
        {
            // Child order is the test order: the running flag, then arrival, then clearing the
            // flag.
            Node2 runToWork = new SelectorNode("runToWork", new Node2[] {
                                                                        new IfBoolVarNode(
                                                                            SystemStrings.str_IsRunningToWork),
                                                                        new IfAtPlaceNode(),
                                                                        new SetBoolVarNode(
                                                                            SystemStrings.str_IsRunningToWork, false)
                                                                    });

            Node2 returnToBase = new SelectorNode("returnToBase", new Node2[] {
                                                    new IfWorkCancelledNode(),
                                                    new SetSubtreeNode(Registry.Store,
                                                            SystemStrings.str_returnToBaseSwitch)});
            // This one instance is registered as the idle tree, is the first child of
            // runToBaseTree and is wrapped by afterWork, so changing it changes all three.
            Node2 lookForWork = new SelectorNode("lookForWork", new Node2[] {
                                                                        new IfThereIsWorkNode(),
                                                                        new GetWorkNode(),
                                                                        new SetSubtreeNode(Registry.Store,
                                                                                    SystemStrings.str_runToWork)});
            Node2 afterWork = new SelectorNode("afterWork", new Node2[] {
                                                                      new AlwaysSucceedNode(lookForWork)
                                                                    });

            // Combines three checks: the bag-on-finish flag, a role check for "worker" inverted by
            // NegationDecorator, and whether work exists.
            Node2 ifMustGo = new SequenceNode("ifMustGo", new Node2[] {
                new IfBoolVarNode(SystemStrings.str_actorBagOnFinish),
                new NegationDecorator(new CheckRoleNode(Str.create("worker"))),
                new IfThereIsWorkNode()
            });

            Node2 playIdleAnimation = new SequenceNode("playIdleAnimation", new Node2[] {
                ifMustGo,
                new SetRandomAnimationNode(idleAnimations)
            });

            // The label passed is "rotateBandit"; child order puts unit work first and the
            // AlwaysSucceed-wrapped search for new work last.
            Node2 doWork = new SelectorNode("rotateBandit", new Node2[] {
                 new UnitWorkNode(),
                 new AfterWorkNode(),
                 playIdleAnimation,
                 new PlayAnimationNode(SystemStrings.str_actorSequenceOnFinish, true),
                 afterWork
            });

            Node2 workingNow = new SelectorNode("workingNow", new Node2[] {
                                                                        runToWork,
                                                                        doWork,
                                                                        new SetSubtreeNode(Registry.Store,
                                                                                                 SystemStrings.str_returnToBaseSwitch)
                                                                        });

            // Registered as runToWork; the cancellation check comes before any work step.
            Node2 runToWorkTree = new SequenceNode("selector", new Node2[] { returnToBase, workingNow });



            Node2 returnToBaseSwitch = new SelectorNode("returnToBaseSwitch", new Node2[] {
                                                                            new ReturnToBaseNode(),
                                                                            new SetSubtreeNode(Registry.Store,
                                                                                                    SystemStrings.str_runToBase)});
            Node2 runToBase = new SelectorNode("runToBase", new Node2[] {
                                                                    new IfAtPlaceNode(),
                                                                    new PlayAnimationNode(null, false),
                                                                    new ParkAtBaseNode(),
                                                                    new SetSubtreeNode(Registry.Store,
                                                                                            SystemStrings.str_idle)});
            // Registered as runToBase; lookForWork comes before the walk home.
            Node2 runToBaseTree = new SequenceNode("sel", new Node2[] { lookForWork, runToBase });


            // Keys registered here must match the ones passed to SetSubtreeNode above.
            Registry.Register(SystemStrings.str_returnToBaseSwitch, returnToBaseSwitch);
            Registry.Register(SystemStrings.str_runToWork, runToWorkTree);
            Registry.Register(SystemStrings.str_runToBase, runToBaseTree);
            Registry.Register(SystemStrings.str_idle, lookForWork);
            // EmptyNode is the tree that path following switches to when it ends.
            Registry.Register(SystemStrings.str_emptyBrain, new EmptyNode());
            // Path following: arrival check, then the actions stored on the blackboard under
            // str_actionsAtPlace, then the switch to the empty brain.
            Node2 goFollowing = new SelectorNode("pathFollowing", new Node2[] {
                                            new IfAtPlaceNode(),
                                            new DoActionsFromBlackboardNode(SystemStrings.str_actionsAtPlace),
                                            new SetSubtreeNode(Registry.Store,
                                                            SystemStrings.str_emptyBrain)
            });


            Registry.Register(SystemStrings.str_pathFollowing, goFollowing);
        }
    }
}
