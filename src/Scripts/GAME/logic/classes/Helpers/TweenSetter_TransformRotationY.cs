/*
 * Tween setter that sets a Transform's local Y angle in degrees to the tweened float and keeps its
 * current X and Z Euler angles.
 */
using System;
using UnityEngine;
using Hashing;

namespace Game.Units
{
	public class RotationYSetter : TweenSetter
	{
		public RotationYSetter()
		{
			this.target = null;
		}

		public RotationYSetter(UnityEngine.Transform target)
		{
			this.target = target;
		}

		public override void ApplyValue(System.Object t)
		{
			// eulerAngles come back in the 0 to 360 range, so an X of -30 is read as 330, which is
			// the same rotation.
			Vector3 vector = ((UnityEngine.Transform)this.target).localRotation.eulerAngles;
			((UnityEngine.Transform)this.target).localRotation = UnityEngine.Quaternion.Euler(vector.x, (float)t, vector.z);
		}
	}
}
