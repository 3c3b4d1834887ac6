using ni.camera.effects;
using UnityEngine;

namespace ni.camera
{
    // shifts the hue, saturation and value of what the camera shows
    public class ColorGrading : BaseCameraEffect
    {
        public Vector4 hsvShift = new Vector4(0, 1, 0, 1);

        public override void updateOnAwake()
        {
            shader = Shader.Find("Hidden/ColorGrading");
        }

        public override void updateShader()
        {
            material.SetVector("_HSVShift", hsvShift);
        }
    }
}
