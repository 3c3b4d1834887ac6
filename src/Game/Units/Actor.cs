/*
 * Holds an actor's fixed role, a map of named features, the set of entities bound to it and a link
 * to its work feature.
 */
using System.Collections.Generic;
using Game.Work;
using ni.game.logic.features;
using ni.utils.str;

namespace Game.Units
{
    public class Actor
    {
        private readonly Str role;
        public readonly Affect.ValueMap<Str, FeatureBase> features = new Affect.ValueMap<Str, FeatureBase>();
        /// <summary>
        /// A HashSet, so binding an entity twice keeps one entry and a single unbind removes it;
        /// unbinding an entity that is absent does nothing.
        /// </summary>
        public readonly HashSet<Entity> boundEntities = new HashSet<Entity>();
        public ActorWorkFeature myActorWorkFeature;
        public bool spotBlocker;

        public Actor(Str role)
        {
            this.role = role;
        }

        public Str getRole()
        {
            return role;
        }

        public FeatureBase getFeature(Str name)
        {
            return features.Get(name);
        }

        public bool isSpotBlocker() => spotBlocker;

        public void unbind(Entity target)
        {
            boundEntities.Remove(target);
        }
    }
}
