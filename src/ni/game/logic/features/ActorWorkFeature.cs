/*
 * Keeps, per role, the ActorData of the actors a piece of work needs, along with the features and
 * display settings around that work. Roles enter only through addActor. roles keeps them in
 * first-added order, while actors maps each role to its list. AddEntityToQueueEvent and
 * UnitWorkQueue read the per-role counts from here. From them they decide how many workers a role
 * still needs and which ActorData a newly accepted worker gets.
 */
using System.Collections.Generic;
using Game.Work;
using ni.utils.str;
using SortedSets;

namespace ni.game.logic.features
{
    // work on an entity by actors of given roles, with the features run before and after it
    public class ActorWorkFeature : FeatureBase
    {
        private readonly List<Str> roles = new List<Str>();
        private readonly Dictionary<Str, List<ActorData>> actors = new Dictionary<Str, List<ActorData>>();
        public readonly Affect.ValueMap<Str, FeatureBase> beforeWorkWorkerFeatures = new Affect.ValueMap<Str, FeatureBase>();
        public readonly Affect.ValueMap<Str, FeatureBase> workCompletedWorkerFeatures = new Affect.ValueMap<Str, FeatureBase>();
        public FeatureBase beforeWorkTargetFeature;
        public FeatureBase workCompletedFeature;
        public FeatureBase returnedToBaseFeature;
        public int workTime;
        public bool unbindBlocked;
        public bool progressBarVisible = true;
        public bool progressBarOverTarget;
        public Str progressBarResourceName = Str.create("progressBar");
        public string soundPath;
        public bool mySoundDuringAction;
        public float mySoundDelayBetweenSounds;
        public Str mySoundLabel;
        public int mySoundCount;

        /// <summary>
        /// A new role goes into roles and actors together, keeping the two in step; adding a, b, a
        /// gives roles [a, b] and two entries for a.
        /// </summary>
        public void addActor(Str role, ActorData data)
        {
            if (!actors.ContainsKey(role))
            {
                roles.Add(role);
                actors.Add(role, new List<ActorData>());
            }
            actors[role].Add(data);
        }

        /// <summary>
        /// Hands out the live list in first-added order, so a caller that changes it changes the
        /// feature.
        /// </summary>
        public List<Str> getActorRoles()
        {
            return roles;
        }

        public ActorData getActorData(Str role, int index)
        {
            List<ActorData> list;
            // Null for an unknown role or for an index at or past the count; for example, index 2
            // of a role with two actors.
            return actors.TryGetValue(role, out list) && index < list.Count ? list[index] : null;
        }

        public int getActorsCount(Str role)
        {
            List<ActorData> list;
            // An unknown role counts as 0, so needsWorker reports no need for it.
            return actors.TryGetValue(role, out list) ? list.Count : 0;
        }

        public int getTotalActorsCount()
        {
            var count = 0;
            foreach (var list in actors.Values)
            {
                count += list.Count;
            }
            return count;
        }

        public int getWorkTime()
        {
            return workTime;
        }

        /// <summary>
        /// Runs the role's before-work feature with no completion callback; a role without one does
        /// nothing.
        /// </summary>
        public void doActionsBeforeWorkWorker(Entity worker, Str role)
        {
            beforeWorkWorkerFeatures.Get(role)?.doActions(worker, null);
        }

        public void doActionsBeforeWorkTarget(Entity target, ActionCallback onComplete)
        {
            // When no target feature is set, onComplete is not called at all, so callers cannot
            // wait on it.
            beforeWorkTargetFeature?.doActions(target, onComplete);
        }

        public bool isUnbindBlocked()
        {
            return unbindBlocked;
        }

        public bool isProgressBarVisible()
        {
            return progressBarVisible;
        }

        public bool isProgressBarOverTarget()
        {
            return progressBarOverTarget;
        }

        public Str getProgressBarResourceName()
        {
            return progressBarResourceName;
        }

        public FeatureBase getWorkCompletedFeature()
        {
            return workCompletedFeature;
        }

        public FeatureBase getReturnedToBaseFeature()
        {
            return returnedToBaseFeature;
        }

        public FeatureBase getWorkCompletedWorkerFeature(Str role)
        {
            return workCompletedWorkerFeatures.Get(role);
        }
    }
}
