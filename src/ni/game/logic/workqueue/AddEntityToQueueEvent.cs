/*
 * Tracks, per role, which workers have taken the queued work. It compares those counts with the
 * actor counts of its ActorWorkFeature to tell whether a role still needs workers.
 */
using System.Collections.Generic;
using Game.Work;
using ni.events;
using ni.game.logic.features;
using ni.utils.str;

namespace ni.game.logic.workqueue
{
    // fired to queue work on an entity; the queued work itself, with the workers that took it
    public class AddEntityToQueueEvent : AbstractEvent
    {
        public readonly Entity myEntity;
        public readonly ActorWorkFeature myActorWorkFeature;
        public readonly bool myIsActorWorkFeature;
        public int myWorkersAtWorkPlace;
        private readonly Affect.ValueMap<Str, List<Entity>> workers = new Affect.ValueMap<Str, List<Entity>>();

        public AddEntityToQueueEvent(Entity entity, ActorWorkFeature feature, bool isActorWorkFeature = true)
        {
            myEntity = entity;
            myActorWorkFeature = feature;
            myIsActorWorkFeature = isActorWorkFeature;
        }

        public ActorData getActorData(Str role, int index)
        {
            return myActorWorkFeature.getActorData(role, index);
        }

        public int getTotalActorsAmount()
        {
            return myActorWorkFeature.getTotalActorsCount();
        }

        public List<Entity> getWorkers(Str role)
        {
            return workers.Get(role);
        }

        public bool needsWorker(Str role)
        {
            var list = getWorkers(role);
            // With two actors of a role and one worker listed this is true; with two workers
            // listed it is false.
            return myActorWorkFeature.getActorsCount(role) > (list == null ? 0 : list.Count);
        }

        public void addWorker(Str role, Entity worker)
        {
            // A role's list is made when its first worker is added.
            if (getWorkers(role) == null)
            {
                workers.Set(role, new List<Entity>());
            }
            getWorkers(role).Add(worker);
        }

        public void removeWorker(Str role, Entity worker)
        {
            // A role with no list, or a worker not listed, leaves everything as it is.
            getWorkers(role)?.Remove(worker);
        }
    }
}
