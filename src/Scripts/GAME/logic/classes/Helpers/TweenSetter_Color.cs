/*
 * Tweens a material's _Color linearly, from the colour it had when bound toward a target colour,
 * and treats each tween value as the fraction t. SetTarget resolves a Material, GameObject,
 * Transform or Renderer to the shared material and records its current colour as the start. The
 * constructors and unSerialize then derive the difference from that start.
 */
using System;
using UnityEngine;
using ni.serialization;
using Hashing;
using TweenEditor;

namespace Game.Units
{
    public class MaterialColorSetter : TweenSetter
    {
        private Color _startValue;

        private Color _difference;

        private Color _target;

        public override void serialize(JsonSerializer j)
        {
            base.serialize(j);
            // The packed colour is stored as a base-10 string and read back by Convert.ToUInt32
            // with base 10.
            j.@add("targetColor", TweenValueHelpers.ColorToUInt(this._target).ToString());
        }

        public override void unSerialize(JsonSerializer j)
        {
            base.unSerialize(j);
            this._target = TweenValueHelpers.UIntToColor(Convert.ToUInt32(j.getString("targetColor", ""), 10));
            this._difference = this._target - this._startValue;
        }

        public override TweenSetter SetTarget(System.Object target)
        {
            if (target is Material)
            {
                this.target = target;
            }
            else if (target is GameObject)
            {
                this.target = (target as GameObject).GetComponent<Renderer>().sharedMaterial;
            }
            else if (target is Transform)
            {
                this.target = (target as Transform).GetComponent<Renderer>().sharedMaterial;
            }
            else if (target is Renderer)
            {
                this.target = (target as Renderer).sharedMaterial;
            }
            this._startValue = (this.target as Material).GetColor("_Color");

            return this;
        }

        public MaterialColorSetter()
        {
        }

        public MaterialColorSetter(System.Object target)
        {
            this.SetTarget(target);
            // With no target colour the difference is zero, so applying any value keeps the start
            // colour.
            this._target = this._startValue;
            this._difference = this._target - this._startValue;
        }

        public MaterialColorSetter(System.Object target, Color targetColor)
        {
            this.SetTarget(target);
            this._target = targetColor;
            this._difference = this._target - this._startValue;
        }

        /// <summary>
        /// The value must be a boxed float, since unboxing to float fails for other numeric types;
        /// t 0 gives the start colour and t 1 the target.
        /// </summary>
        public override void ApplyValue(System.Object t)
        {
            (this.target as Material).SetColor("_Color", EaseRegistry.LerpColor(this._startValue, this._difference, (float)t));
        }
    }
}
