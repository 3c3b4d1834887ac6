/*
 * Component for a worker's current queued work, a cancel flag, a time scale and an optional base.
 * Reset restores null work, no cancel, a scale of 1 and no base.
 */
using Game.Work;
using ni.game.logic.workqueue;

namespace BehaviorTree.Composites
{
    public class WorkerComponent : D.ComponentBase
    {
        public AddEntityToQueueEvent CurrentWork;
        public bool IsCancelled;
        public float WorkTimeScale = 1f;
        public Base WorkerBase;

        public float GetWorkTimeScale()
        {
            return WorkTimeScale;
        }

        public override void Reset()
        {
            CurrentWork = null;
            IsCancelled = false;
            WorkTimeScale = 1f;
            WorkerBase = null;
        }

        public static readonly int WorkerComponentTypeId = Game.Systems.TypeRegistry.Register(typeof(WorkerComponent)).GetId();

        /// <summary>
        /// Groups an entity with a string, both null until assigned.
        /// </summary>
        public class Base
        {
            public Entity myWorkerBaseEntity;
            public string myDot;
        }
    }
}
