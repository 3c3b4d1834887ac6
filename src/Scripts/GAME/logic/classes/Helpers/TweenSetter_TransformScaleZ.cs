/*
 * Tween setter that sets a Transform's local Z scale to the tweened float and keeps X and Y, with
 * a factory that wraps a new setter's ApplyValue as a TweenCallback.
 */
using System;
using UnityEngine;
using Hashing;
using TweenEditor;

namespace Game.Units
{
	public class ScaleZSetter : TweenSetter
	{
		public ScaleZSetter() { }

		public ScaleZSetter(UnityEngine.Transform target)
		{
			this.target = target;
		}

		/// <summary>
		/// X and Y are read again on each call, so changes made to those axes between frames are
		/// preserved.
		/// </summary>
		public override void ApplyValue(System.Object t)
		{
			((UnityEngine.Transform)this.target).localScale = new Vector3(((UnityEngine.Transform)this.target).localScale.x, ((UnityEngine.Transform)this.target).localScale.y, (float)t);
		}

		/// <summary>
		/// The cast happens here, so a target that is not a Transform throws at creation, not when
		/// the tween runs.
		/// </summary>
		public static TweenCallback CreateScaleZSetter(System.Object target)
		{
			return new TweenCallback(new ScaleZSetter((UnityEngine.Transform)target).ApplyValue);
		}
	}
}
