using System;
using UnityEngine;
using Hashing;

namespace Game.Units
{
	/// <summary>
	/// Sets only X of the local rotation and keeps the current Y and Z.
	/// </summary>
	public class RotationXSetter : TweenSetter
	{
		private Vector3 applied;

		public RotationXSetter()
		{
			this.target = null;
		}

		public RotationXSetter(UnityEngine.Transform target)
		{
			this.target = target;
		}

		public override void ApplyValue(System.Object t)
		{
			Vector3 vector = ((UnityEngine.Transform)this.target).localRotation.eulerAngles;
			// past 90 degrees of X the decomposition turns Y and Z by 180: keep those set here while the rotation is still this setter's
			if (((UnityEngine.Transform)this.target).localRotation.Equals(UnityEngine.Quaternion.Euler(this.applied.x, this.applied.y, this.applied.z)))
			{
				vector = this.applied;
			}
			// Keeps the exact angles it set, so the next call can tell whether something else has
			// rotated the transform.
			this.applied = new Vector3((float)t, vector.y, vector.z);
			((UnityEngine.Transform)this.target).localRotation = UnityEngine.Quaternion.Euler((float)t, vector.y, vector.z);
		}
	}
}
