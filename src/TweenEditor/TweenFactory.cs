/*
 * Builds ready-made tweens for scale, alpha and animator playback. Each tween is a FloatTween
 * whose setter writes the eased value to its target. Only getMeshAnimatorTween starts its tween;
 * the others are returned unplayed.
 */
using Game.Units;
using Game.Work;
using ni.animation.mesh;
using ni.game.based;
using ni.tween.ease;
using UnityEngine;

namespace TweenEditor
{
    public static class TweenFactory
    {
        // the entity's graphic swells by a fifth and springs back
        public static ITween makeTweenGroupScaleWithElasticity(Entity entity, bool fromCurrentScale)
        {
            var transform = entity.get<GraphicComponent>(GraphicComponent.type).getGameObject().transform;
            // The base scale is captured now, so later changes to the transform's scale do not
            // change what the tween multiplies.
            var scale = fromCurrentScale ? transform.localScale : new Vector3(1f, 1f, 1f);
            TweenCallback setScale = value => transform.localScale = scale * (float)value;
            // Two stages: 0.1 s rising to 1.2 times the base scale, then 0.5 s easing back to 1
            // with the elastic curve.
            return new SequentialTween(new ITween[]
            {
                new FloatTween(0.1f, 1f, 1.2f, PribeRex.easeOutQuadratic, setScale, false),
                new FloatTween(0.5f, 1.2f, 1f, easeOutElastic, setScale, false)
            }, false);
        }

        public static ITween makeEntityTweenGroupScaleWithElasticity(Entity entity, bool fromCurrentScale) =>
            makeTweenGroupScaleWithElasticity(entity, fromCurrentScale);

        // the renderer's alpha from one value to another
        public static ITween makePlayLoopTweenFromTo(RendererHolder holder, bool updateShader, float from, float to, float duration, EaseFunction ease)
        {
            return new FloatTween(duration, from, to, ease, value =>
            {
                holder.setAlpha((float)value);
                if (updateShader)
                {
                    holder.updateShader();
                }
            }, false);
        }

        // a window grows into place
        public static ITween createSimpleWindowTween(BaseObject window) => getScaleTweenUICamera(window.transform, 0.8f, 1f, false, 0.25f);

        public static ITween getUIAlphaTween(MeshAnimatorObject target, bool loop, float from, float to, float duration)
        {
            return new FloatTween(duration, from, to, LinearEase.EaseNone, value => target.setAlpha((float)value), loop);
        }

        public static ITween getScaleTweenUICamera(Transform transform, float from, float to, bool loop, float duration)
        {
            // Scales uniformly from unit scale, so it replaces any earlier non-uniform scale on
            // the transform.
            return new FloatTween(duration, from, to, EaseFunctions.easeOut, value => transform.localScale = new Vector3(1f, 1f, 1f) * (float)value, loop);
        }

        // the animator plays its sequence once, or over and over, from now
        public static ITween getMeshAnimatorTween(MeshAnimator animator, bool loop)
        {
            // Runs from 0 to 1 over the current sequence's duration; the value is ignored, and
            // each advance only calls the animator's _update.
            var tween = new FloatTween(animator.getSequenceDuration(animator.getCurrentSequenceName(false)), 0f, 1f, LinearEase.EaseNone, value => animator._update(), loop);
            tween.Play();
            return tween;
        }

        private static float easeOutElastic(float time, float start, float change, float duration)
        {
            // Time becomes 0 to 1. At time 0 the factor is 0, and at full duration it is 1 −
            // exp(−6)·cos(3π) ≈ 1.0025, so going from 1.2 to 1 ends near 0.9995 before finish sets
            // exactly 1.
            time /= duration;
            return start + change * (1f - Mathf.Exp(-6f * time) * Mathf.Cos(3f * Mathf.PI * time));
        }
    }
}
