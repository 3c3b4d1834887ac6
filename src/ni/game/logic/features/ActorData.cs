using ni.utils.str;

namespace ni.game.logic.features
{
    // what one actor of a role does at the work: its sequences, result and how it turns
    public class ActorData
    {
        public Str myActorSequence;
        public Str myActorSequenceOnFinish;
        public Str myResult;
        public int myOrientationCamera = -1;
        public bool myRotateTargetToActor;
        public bool myRotateActorToTargetDot;
        public bool myRotateTargetToActorDot;
        public Str myInteractionDot;
    }
}
