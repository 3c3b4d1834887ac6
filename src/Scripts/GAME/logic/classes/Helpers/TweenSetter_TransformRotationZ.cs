/*
 * Tween setter that sets a Transform's local Z angle in degrees to the tweened float and keeps its
 * current X and Z Euler angles.
 */
using System;
using UnityEngine;
using Hashing;

namespace Game.Units
{
	public class RotationZSetter : TweenSetter
	{
		public RotationZSetter()
		{
			this.target = null;
		}

		public RotationZSetter(UnityEngine.Transform target)
		{
			this.target = target;
		}

		public override void ApplyValue(System.Object t)
		{
			// X and Y are read back from the current rotation on every call, so values written to
			// those axes in the meantime are kept.
			Vector3 vector = ((UnityEngine.Transform)this.target).localRotation.eulerAngles;
			((UnityEngine.Transform)this.target).localRotation = UnityEngine.Quaternion.Euler(vector.x, vector.y, (float)t);
		}
	}
}
