/*
 * A MonoBehaviour base that gives game objects a creation step, opt-in per-frame updates, child
 * lookups and cleanup on destruction. createObject either runs onCreated at once or leaves it to
 * Unity's Start, and the myCreated flag makes Start skip it when it already ran. Update calls
 * onUpdate only after registerForUpdates. In OnDestroy, the listeners registered through
 * listenEvents are unlistened, then the destroy handlers run, then onDestroyEvent.
 */
using System.Collections.Generic;
using Game.Work;
using ni.events;
using TweenEditor;
using UnityEngine;

namespace ni.game.based
{
    public class BaseObject : MonoBehaviour
    {
        private readonly List<IListenerHolder> myListeners = new List<IListenerHolder>();
        private HookHandler myDestroyHandlers;
        private Entity myEntity;
        private bool myCreated;
        private bool myUpdatable;

        public GameObject _sys_gameObject => gameObject;

        public Transform _sys_transform => transform;

        public static T createObject<T>(string name) where T : BaseObject, new()
        {
            // onCreated is not called here, so Start calls it before the object's first frame.
            return new GameObject(name).AddComponent<T>();
        }

        // a new object under the parent; onCreated runs now when asked, else at its first frame
        public static T createObject<T>(BaseObject parent = null, bool callOnCreate = true) where T : BaseObject, new()
        {
            // The GameObject is named after the type, for example MeshAnimator.
            var obj = createObject<T>(typeof(T).Name);
            if (parent != null)
            {
                obj.transform.SetParent(parent.transform);
            }
            if (callOnCreate)
            {
                obj.create();
            }
            return obj;
        }

        public static void destroy(Object obj, float delay)
        {
            // Unity destroys the object after delay seconds. A delay of 0 destroys it at the end
            // of the current frame.
            Object.Destroy(obj, delay);
        }

        public void destroy()
        {
            Object.Destroy(gameObject);
        }

        public void setActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public void addChild(BaseObject child, Vector3 localPos = default, bool worldPositionStays = false)
        {
            child.transform.SetParent(transform);
            // With worldPositionStays the child keeps its world position. Otherwise localPos is a
            // world-space offset: a parent at (5,0,0) with localPos (1,2,0) puts the child at
            // (6,2,0).
            child.transform.position = worldPositionStays ? child.transform.position : transform.position + localPos;
        }

        // the first object of that name among the children, at any depth
        public T getChildByName<T>(string name) where T : BaseObject
        {
            return find(transform);

            T find(Transform parent)
            {
                for (var i = 0; i < parent.childCount; i++)
                {
                    var child = parent.GetChild(i);
                    // The search is depth-first. A child whose name matches but has no T does not
                    // stop it, and the search goes on into that child's own children.
                    var found = child.name == name ? child.GetComponent<T>() : null;
                    if ((found ??= find(child)) != null)
                    {
                        return found;
                    }
                }
                return null;
            }
        }

        // the children of that type, at any depth when recursive, until the callback returns false
        public bool forEachChildren<T>(System.Func<BaseObject, bool> callback, bool recursive) where T : BaseObject
        {
            return visit(transform);

            bool visit(Transform parent)
            {
                for (var i = 0; i < parent.childCount; i++)
                {
                    var child = parent.GetChild(i);
                    var obj = child.GetComponent<T>();
                    // A false from the callback stops the whole walk, and false is passed out
                    // through every level of recursion.
                    if (obj != null && !callback(obj))
                    {
                        return false;
                    }
                    if (recursive && !visit(child))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public Entity getEntity() => myEntity;

        public void setEntity(Entity entity)
        {
            myEntity = entity;
        }

        public void addDestroyHandler(HookHandler handler)
        {
            myDestroyHandlers += handler;
        }

        // listens on the game's dispatcher while this object lives
        public IListenerHolder listenEvents<T>(EventCallback<T> callback)
        {
            // Each holder is kept so that OnDestroy can unlisten it.
            var holder = ErrorLog.Events.registerListener(callback);
            myListeners.Add(holder);
            return holder;
        }

        public void registerForUpdates()
        {
            // Nothing here clears the flag, so from then on onUpdate runs on each Update until
            // destruction.
            myUpdatable = true;
        }

        protected virtual void onCreated()
        {
        }

        protected virtual void onUpdate()
        {
        }

        protected virtual void onDestroyEvent()
        {
        }

        protected internal void create()
        {
            // The flag is set before onCreated, so Start does not run it again even if onCreated
            // throws.
            myCreated = true;
            onCreated();
        }

        private void Start()
        {
            if (!myCreated)
            {
                create();
            }
        }

        private void Update()
        {
            if (myUpdatable)
            {
                onUpdate();
            }
        }

        private void OnDestroy()
        {
            // Listeners are unlistened first, then destroy handlers run, and onDestroyEvent comes
            // last.
            foreach (var holder in myListeners)
            {
                holder.unlisten();
            }
            myDestroyHandlers?.Invoke();
            onDestroyEvent();
        }
    }
}
