using UnityEngine;

namespace ni.game.based
{
    public class BaseObject : MonoBehaviour
    {
        public static T createObject<T>(string name) where T : BaseObject, new()
        {
            return new GameObject(name).AddComponent<T>();
        }

        public static void destroy(Object obj, float delay)
        {
            Object.Destroy(obj, delay);
        }

        public void setActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public void addChild(BaseObject child, Vector3 localPos, bool worldPositionStays)
        {
            child.transform.position = worldPositionStays ? child.transform.position : transform.position + localPos;
        }

        protected virtual void onCreated()
        {
        }

        protected virtual void onDestroyEvent()
        {
        }

        private void Start() => onCreated();

        private void OnDestroy() => onDestroyEvent();
    }
}
