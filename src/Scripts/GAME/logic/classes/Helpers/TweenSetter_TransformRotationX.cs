using System;
using UnityEngine;
using Hashing;

namespace Game.Units
{
	public class RotationXSetter : TweenSetter
	{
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
			((UnityEngine.Transform)this.target).localRotation = UnityEngine.Quaternion.Euler((float)t, vector.y, vector.z);
		}
	}
}
