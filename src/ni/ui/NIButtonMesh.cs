using System;
using ni.animation.mesh;
using ni.events;
using ni.serialization;
using TweenEditor;
using UnityEngine;

namespace ni.ui
{
    // a button: a click that the click route finds on its collider calls its listeners while it is enabled and its
    // window takes events
    public class NIButtonMesh : MeshAnimatorObject
    {
        private Action<NIButtonMesh> myListeners;
        private bool myEnabled = true;

        public MeshAnimator myMeshAnimator;

        public void addListener(Action<NIButtonMesh> listener)
        {
            myListeners += listener;
        }

        public void setEnabled(bool enabled)
        {
            myEnabled = enabled;
        }

        // "animator": the animator of Animators/<name> that the button plays
        public override void unSerialize(JsonSerializer data)
        {
            base.unSerialize(data);
            var animator = data.getString("animator", null);
            if (animator != null)
            {
                myMeshAnimator = createObject<MeshAnimator>(this, true);
                myMeshAnimator.load(animator);
            }
        }

        protected override void onCreated()
        {
            base.onCreated();
            listenEvents<MouseClickEvent>(evt =>
            {
                var window = getParentWindow();
                var collider = ErrorLog.myUIDispatcher.getTopCollision().collider;
                if (myEnabled && collider != null && collider == GetComponent<SphereCollider>() && (window == null || ErrorLog.myUIDispatcher.isWindowAccessibleForEvents(window)))
                {
                    myListeners?.Invoke(this);
                }
            });
        }
    }
}
