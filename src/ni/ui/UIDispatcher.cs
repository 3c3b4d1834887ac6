using ni.events;
using ni.game.based;
using TweenEditor;
using UnityEngine;

namespace ni.ui
{
    // the route a click takes: a ray from the main camera finds the top collider; MouseClickEvent goes to all, and
    // EntityClickEvent when the collider is an entity's rather than a window's
    public class UIDispatcher
    {
        private RaycastHit myTopCollision;

        public bool isWindowAccessibleForEvents(BaseObject window) => window._sys_gameObject.activeSelf;

        public RaycastHit getTopCollision() => myTopCollision;

        public UIWindowBaseObject getRegisteredCollider(SphereCollider collider) => collider.GetComponent<UIWindowBaseObject>();

        public void update()
        {
            if (Input.GetMouseButtonDown(0) && ErrorLog.hasMainCamera())
            {
                var camera = ErrorLog.getMainCamera();
                Physics.Raycast(camera.ScreenToWorldPoint(Input.mousePosition), Vector3.forward, out myTopCollision, camera.farClipPlane);
                ErrorLog.Events.fireEvent(new MouseClickEvent());
                var owner = myTopCollision.collider == null ? null : myTopCollision.collider.GetComponent<BaseObject>();
                if (owner != null && owner.getEntity() != null && getRegisteredCollider(myTopCollision.collider) == null)
                {
                    ErrorLog.Events.fireEvent(new EntityClickEvent(owner.getEntity()));
                }
            }
        }
    }
}
