/*
 * Keeps every constructed Entity in the shared static live list until destroy takes it out, flags
 * it dead and reports it through entityRemoved. ToString returns the name.
 */
using System.Collections.Generic;

namespace Game.Work
{
    public class Entity : GameContext, Affect.TreeOwner
    {
        internal static readonly List<Entity> live = new List<Entity>();

        private readonly string name;
        private bool alive = true;

        public Entity(string name)
        {
            this.name = name;
            live.Add(this);
        }

        public bool isAlive()
        {
            return alive;
        }

        public void destroy()
        {
            // The flag is cleared before the removal and the notification, so any code reacting to
            // them already sees isAlive return false.
            alive = false;
            live.Remove(this);
            TweenEditor.ErrorLog.myEntityControl.entityRemoved(this);
        }

        public override string ToString()
        {
            return name;
        }
    }
}
