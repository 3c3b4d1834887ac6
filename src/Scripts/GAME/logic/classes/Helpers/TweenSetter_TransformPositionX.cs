/*
 * Tween setter that writes a tweened float onto a Transform's X position by passing it to
 * TweenValueHelpers.SetPositionX.
 */
using System;
using UnityEngine;
using Hashing;
using TweenEditor;

namespace Game.Units
{
	public class PositionXSetter : TweenSetter
	{
		public PositionXSetter()
		{
			this.target = null;
		}

		/// <summary>
		/// Accepts any object, and the Transform cast is deferred to ApplyValue.
		/// </summary>
		public PositionXSetter(System.Object target)
		{
			this.target = target;
		}

		public override void ApplyValue(System.Object t)
		{
			TweenValueHelpers.SetPositionX((UnityEngine.Transform)this.target, (float)t);
		}
	}
}
