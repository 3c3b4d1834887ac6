/*
 * Component for following a list of points: the path, the index of the current point, a following
 * flag, an optional stop test and a finish callback. Reset empties the path in place and clears
 * the rest.
 */
namespace Game.Units
{
    public class PathFollowComponent : D.ComponentBase
    {
        public System.Collections.Generic.List<UnityEngine.Vector3> Path = new System.Collections.Generic.List<UnityEngine.Vector3>();
        public int CurrentNode;
        public bool IsFollowing;
        public System.Func<bool> StopCondition;
        public System.Action OnFinished;

        public override void Reset()
        {
            Path.Clear();
            CurrentNode = 0;
            IsFollowing = false;
            StopCondition = null;
            OnFinished = null;
        }

        public static readonly int PathFollowComponentTypeId = Game.Systems.TypeRegistry.Register(typeof(PathFollowComponent)).GetId();
    }
}
