/*
 * Holds Str keys created once, when the class is first used. Callers share these fields as
 * blackboard variable names, execution flags and feature ids instead of calling Str.create each
 * time.
 */
using ni.utils.str;

namespace ni.game.logic
{
    public static class SystemStrings
    {
        public static readonly Str str_workingProcess = Str.create("workingProcess");
        public static readonly Str str_stopped = Str.create("stopped");
        public static readonly Str str_stopping = Str.create("stopping");
        public static readonly Str str_arrived = Str.create("arrived");
        public static readonly Str str_idleCount = Str.create("idleCount");
        /// <summary>
        /// UnitWorkQueue.acceptWork sets this execution bool to true as the worker sets off to its
        /// work.
        /// </summary>
        public static readonly Str str_IsRunningToWork = Str.create("IsRunningToWork");
        public static readonly Str str_actorBagOnFinish = Str.create("actorBagOnFinish");
        public static readonly Str str_actorSequenceOnFinish = Str.create("actorSequenceOnFinish");
        public static readonly Str str_actorSequenceOnWork = Str.create("actorSequenceOnWork");
        public static readonly Str str_bagResult = Str.create("bagResult");
        public static readonly Str str_workPercentage = Str.create("workPercentage");
        /// <summary>
        /// UnitWorkQueue.acceptWork sets this to true on the target's blackboard once a worker
        /// takes its work.
        /// </summary>
        public static readonly Str str_acceptedForWork = Str.create("acceptedForWork");
        public static readonly Str str_workCompleted = Str.create("workCompleted");
        /// <summary>
        /// Blackboard key under which a worker keeps the FeatureBase that parkWorkerAtBase takes
        /// off and runs.
        /// </summary>
        public static readonly Str str_returnedToBase = Str.create("returnedToBase");
        public static readonly Str str_returnToBaseSwitch = Str.create("returnToBaseSwitch");
        public static readonly Str str_runToWork = Str.create("runToWork");
        public static readonly Str str_runToBase = Str.create("runToBase");
        public static readonly Str str_idle = Str.create("idle");
        public static readonly Str str_emptyBrain = Str.create("emptyBrain");
        public static readonly Str str_pathFollowing = Str.create("pathFollowing");
        public static readonly Str str_actionsAtPlace = Str.create("actionsAtPlace");
        public static readonly Str str_click = Str.create("click");
        /// <summary>
        /// CustomFeaturesComponent builds its own "work" key with Str.create instead of using this
        /// field, so renaming one leaves the other as it is.
        /// </summary>
        public static readonly Str str_work = Str.create("work");
        public static readonly Str str_blocker = Str.create("blocker");
        public static readonly Str str_blockedSpot = Str.create("blockedSpot");
        public static readonly Str str_spot = Str.create("spot");
        public static readonly Str str_meshAnimator = Str.create("meshAnimator");
        public static readonly Str str_splineAnimator = Str.create("splineAnimator");
        public static readonly Str str_spineAnimator = Str.create("spineAnimator");
        /// <summary>
        /// Serves both as the json entry CustomFeaturesComponent looks for under "features" and as
        /// the id of the feature it then adds.
        /// </summary>
        public static readonly Str str_itemProduction = Str.create("itemProduction");
        /// <summary>
        /// Handled exactly like str_itemProduction in CustomFeaturesComponent.unSerialize.
        /// </summary>
        public static readonly Str str_autoproduction = Str.create("autoproduction");
        public static readonly Str str_effectsphere1rotate = Str.create("effectsphere1rotate");
        public static readonly Str str_idle0 = Str.create("idle0");
        public static readonly Str str_IsTutorialActive = Str.create("IsTutorialActive");
    }
}
