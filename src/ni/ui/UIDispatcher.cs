using ni.animation.mesh;
using ni.events;
using ni.game.based;
using TweenEditor;
using UnityEngine;

namespace ni.ui
{
    // the route a click takes: a ray from the main camera finds the top collider under the mouse, whose mesh is told
    // when the mouse comes and goes; MouseClickEvent goes to all, and EntityClickEvent when the collider is an entity's
    // rather than a window's
    public class UIDispatcher
    {
        private RaycastHit myTopCollision;
        private MeshAnimatorObject myHovered;

        public bool isWindowAccessibleForEvents(BaseObject window) => window._sys_gameObject.activeSelf;

        public RaycastHit getTopCollision() => myTopCollision;

        public UIWindowBaseObject getRegisteredCollider(SphereCollider collider) => collider.GetComponent<UIWindowBaseObject>();

        public void update()
        {
            if (!ErrorLog.hasMainCamera())
            {
                return;
            }
            var camera = ErrorLog.getMainCamera();
            Physics.Raycast(camera.ScreenToWorldPoint(Input.mousePosition), Vector3.forward, out myTopCollision, camera.farClipPlane);
            var hovered = myTopCollision.collider == null ? null : myTopCollision.collider.GetComponent<MeshAnimatorObject>();
            if (hovered != myHovered)
            {
                var left = myHovered;
                myHovered = hovered;
                if (left != null)
                {
                    left.hover(false);
                }
                if (hovered != null)
                {
                    hovered.hover(true);
                }
            }
            if (Input.GetMouseButtonDown(0))
            {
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
