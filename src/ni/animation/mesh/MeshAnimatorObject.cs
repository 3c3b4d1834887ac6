using ni.game.based;
using ni.ui;
using SortedSets;
using UnityEngine;

namespace ni.animation.mesh
{
    // a mesh of a window, with its alpha, told by the click route when the mouse comes over it and when it leaves
    public class MeshAnimatorObject : UIWindowBaseObject
    {
        private ActionCallback myHoverEnter;
        private HookHandler myHoverLeave;
        /// <summary>
        /// created on the first setAlpha, so a window that never sets alpha gets no renderer
        /// </summary>
        private RendererHolder myRenderer;

        public void addOnHoverEnterDelegate(ActionCallback handler)
        {
            myHoverEnter += handler;
        }

        public void removeOnHoverEnterDelegate(ActionCallback handler)
        {
            myHoverEnter -= handler;
        }

        public void addOnHoverLeaveDelegate(HookHandler handler)
        {
            myHoverLeave += handler;
        }

        public void setAlpha(float alpha)
        {
            myRenderer ??= new RendererHolder(gameObject.AddComponent<MeshRenderer>());
            // the shader update comes after the alpha, so the new alpha takes effect
            myRenderer.setAlpha(alpha);
            myRenderer.updateShader();
        }

        /// <summary>
        /// only enter handlers can be removed; leave handlers stay for the object's life
        /// </summary>
        internal void hover(bool entered)
        {
            if (entered)
            {
                myHoverEnter?.Invoke();
            }
            else
            {
                myHoverLeave?.Invoke();
            }
        }
    }
}
