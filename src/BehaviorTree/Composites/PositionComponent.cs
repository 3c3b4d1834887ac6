/*
 * Stores a position with a dirty flag: the setters and SetOwner raise NeedsTransformUpdate, and
 * UpdateTransform copies the coordinates onto the owner's transform and lowers the flag. An owner
 * must be set before UpdateTransform, since that method writes through it.
 */
using ni.game.based;
using UnityEngine;

namespace BehaviorTree.Composites
{
    public class PositionComponent : D.ComponentBase
    {
        private float x;
        private float y;
        private float z;
        private BaseObject owner;
        public bool NeedsTransformUpdate;

        public void SetOwner(BaseObject value)
        {
            owner = value;
            NeedsTransformUpdate = true;
        }

        public BaseObject GetOwner()
        {
            return owner;
        }

        public Vector3 GetPosition()
        {
            return new Vector3(x, y, z);
        }

        public float X
        {
            get { return x; }
            // The flag rises on every assignment, even when the value is unchanged.
            set { x = value; NeedsTransformUpdate = true; }
        }

        public float Y
        {
            get { return y; }
            set { y = value; NeedsTransformUpdate = true; }
        }

        public float Z
        {
            get { return z; }
            set { z = value; NeedsTransformUpdate = true; }
        }

        public void UpdateTransform()
        {
            owner.transform.position = new Vector3(x, y, z);
            NeedsTransformUpdate = false;
        }

        public override void Reset()
        {
            // Reset drops the owner as well, so a reset component needs SetOwner again before
            // UpdateTransform.
            x = y = z = 0f;
            owner = null;
            NeedsTransformUpdate = false;
        }

        public static readonly int PositionComponentTypeId = Game.Systems.TypeRegistry.Register(typeof(PositionComponent)).GetId();
    }
}
