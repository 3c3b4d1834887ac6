// Stands in for Unity's UnityEngine.Object: the base of everything in a scene, with a name. As in Unity, a destroyed
// object compares equal to null; here Destroy takes effect at once.
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj != null)
            {
                obj.destroy();
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new System.Collections.Generic.List<T>();
            lock (GameObject.scene)
            {
                foreach (var gameObject in GameObject.scene)
                {
                    var component = gameObject.activeInHierarchy ? gameObject.GetComponent<T>() : null;
                    if (component != null)
                    {
                        found.Add(component);
                    }
                }
            }
            return found.ToArray();
        }

        // no scene is ever unloaded here, so every object already outlives its scene
        public static void DontDestroyOnLoad(Object target)
        {
        }

        internal virtual void destroy()
        {
            destroyed = true;
        }

        public static bool operator ==(Object x, Object y) => ReferenceEquals(alive(x), alive(y));

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => exists != null;

        public override bool Equals(object other) => other is Object obj ? this == obj : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        private static Object alive(Object obj) => obj is null || obj.destroyed ? null : obj;
    }
}
