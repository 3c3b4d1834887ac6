/*
 * Tween setter that sets a Transform's local X scale to the tweened float and keeps Y and Z, with
 * a factory that wraps a new setter's ApplyValue as a TweenCallback.
 */
using System;
using UnityEngine;
using Hashing;
using TweenEditor;

namespace Game.Units
{
	public class ScaleXSetter : TweenSetter
	{
		public ScaleXSetter() { }

		public ScaleXSetter(UnityEngine.Transform target)
		{
			this.target = target;
		}

		/// <summary>
		/// Y and Z are read again on each call, so changes made to those axes between frames are
		/// preserved.
		/// </summary>
		public override void ApplyValue(System.Object t)
		{
			((UnityEngine.Transform)this.target).localScale = new Vector3((float)t, ((UnityEngine.Transform)this.target).localScale.y, ((UnityEngine.Transform)this.target).localScale.z);
		}

		/// <summary>
		/// The cast happens here, so a target that is not a Transform throws at creation, not when
		/// the tween runs.
		/// </summary>
		public static TweenCallback CreateScaleXSetter(System.Object target)
		{
			return new TweenCallback(new ScaleXSetter((UnityEngine.Transform)target).ApplyValue);
		}
	}
}
