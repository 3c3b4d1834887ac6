using UnityEngine;

namespace ni.game.based
{
    public class BaseObject : Component
    {
        public static T createObject<T>(string name) where T : BaseObject, new()
        {
            return new GameObject(name).AddComponent<T>();
        }

        public void setActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public void addChild(BaseObject child, Vector3 localPos, bool worldPositionStays)
        {
            child.transform.position = worldPositionStays ? child.transform.position : transform.position + localPos;
        }
    }
}
