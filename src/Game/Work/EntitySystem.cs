/*
 * Base for systems that, on each update, hand every live entity matching the setup filter to
 * ProcessEntity. SetActive switches the whole pass off.
 */
using Game.Systems;

namespace Game.Work
{
    public abstract class EntitySystem
    {
        private readonly SystemSetup meta;
        private readonly int repeatTickTimes;
        private bool active = true;

        protected EntitySystem(SystemSetup meta, int repeatTickTimes)
        {
            this.meta = meta;
            this.repeatTickTimes = repeatTickTimes;
        }

        public virtual void update(float deltaTime)
        {
            if (!active)
            {
                return;
            }
            // The bound is inclusive, so a repeatTickTimes of 0 gives one pass and 2 gives three.
            for (var tick = 0; tick <= repeatTickTimes; tick++)
            {
                // ToArray takes a snapshot, so ProcessEntity can add or kill entities without
                // breaking the loop. isAlive rechecks each entity.
                foreach (var entity in Entity.live.ToArray())
                {
                    if (entity.isAlive() && meta.matches(entity))
                    {
                        ProcessEntity(entity, deltaTime);
                    }
                }
            }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        protected abstract void ProcessEntity(SystemContext entity, float deltaTime);
    }
}
