/*
 * Tween setter that writes a tweened float onto a Transform's Y position by passing it to
 * TweenValueHelpers.SetPositionY.
 */
using System;
using UnityEngine;
using Hashing;
using TweenEditor;

namespace Game.Units
{
	public class PositionYSetter : TweenSetter
	{
		public PositionYSetter()
		{
			this.target = null;
		}

		public PositionYSetter(UnityEngine.Transform target)
		{
			this.target = target;
		}

		/// <summary>
		/// t must box exactly a float, so a boxed double or int throws on unboxing.
		/// </summary>
		public override void ApplyValue(System.Object t)
		{
			TweenValueHelpers.SetPositionY((UnityEngine.Transform)this.target, (float)t);
		}
	}
}
