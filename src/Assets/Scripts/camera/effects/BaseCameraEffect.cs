/*
 * Base for full-screen image effects. Each rendered frame is blitted from source to destination
 * through a material that is built lazily from the shader field, and subclasses set their
 * parameters through the updateShader and updateOnAwake hooks.
 */
using ni.game.based;
using UnityEngine;

namespace ni.camera.effects
{
    [ExecuteInEditMode]
    public class BaseCameraEffect : BaseObject
    {
        public Shader shader;
        protected Material _material;

        protected Material material
        {
            get
            {
                // Unity's implicit bool check also treats a destroyed material as missing, so a
                // new one is built from shader on the next access.
                if (!this._material)
                {
                    this._material = new Material(this.shader);
                }
                return this._material;
            }
        }

        protected override void onCreated()
        {
            base.onCreated();
            updateShader();
        }

        protected override void onDestroyEvent()
        {
            base.onDestroyEvent();
            BaseObject.destroy(_material, 0f);
        }

        public virtual void updateOnAwake()
        {
        }

        public virtual void updateShader()
        {
        }
      
        private void Awake()
        {
            updateOnAwake();
        }

        public virtual void OnRenderImage(RenderTexture src, RenderTexture dst)
        {
            Graphics.Blit(src, dst, material);
        }

    }
}
