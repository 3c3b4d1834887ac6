/*
 * Tween setter that writes a tweened float onto a Transform's Z position by passing it to
 * TweenValueHelpers.SetPositionZ.
 */
using System;
using Hashing;
using TweenEditor;
using UnityEngine;

namespace Game.Units
{
	public class PositionZSetter : TweenSetter
	{
		/// <summary>
		/// Leaves target null, so it must be assigned before ApplyValue runs.
		/// </summary>
		public PositionZSetter()
		{
			this.target = null;
		}

		public PositionZSetter(UnityEngine.Transform target)
		{
			this.target = target;
		}

		public override void ApplyValue(System.Object t)
		{
			TweenValueHelpers.SetPositionZ((UnityEngine.Transform)this.target, (float)t);
		}
	}
}
