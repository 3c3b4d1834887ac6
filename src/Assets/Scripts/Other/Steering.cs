/*
 * Stateless steering helpers for the XY plane. They turn a transform about z toward a direction
 * and step a speed toward a target by a bounded amount. They also seek or arrive at a point and
 * push away from nearby spheres. The raycast helpers probe along rays and pick a point offset from
 * a hit surface. Except for RotateTowards, which sets the rotation, each method returns a value
 * for the caller to apply.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Affect
{
    public static class SteeringMath
    {
        public static void RotateTowards(Vector2 direction, Transform transform, float angleInfluence)
        {
            // The parameter is a copy, so normalizing it leaves the caller's vector unchanged; a
            // near-zero vector becomes zero and fails the check below.
            direction.Normalize();

            if (direction.sqrMagnitude > 0.001f)
            {
                float angleTo = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                // LerpAngle blends by the fraction angleInfluence along the shorter way around the
                // circle.
                float newAngle = Mathf.LerpAngle(transform.rotation.eulerAngles.z, angleTo, angleInfluence);

                transform.rotation = Quaternion.Euler(0.0f, 0.0f, newAngle);
            }
        }

        /// <summary>
        /// Caps the target only from above and moves by at most ChangeRate per call. Example:
        /// velocity 2, target 10, max 5 and rate 1 give target 5 and return 3; a target within the
        /// rate is reached at once.
        /// </summary>
        public static float ClampedApproach(float thisVelocity, float targetSpeed, float MaxSpeed, float ChangeRate)
        {
            if (targetSpeed > MaxSpeed)
            {
                targetSpeed = MaxSpeed;
            }

            float diff = targetSpeed - thisVelocity;

            if (System.Math.Abs(diff) <= ChangeRate)
            {
                thisVelocity = targetSpeed;
            }
            else
            {
                diff = System.Math.Sign(diff) * ChangeRate;
                thisVelocity += diff;
            }

            return thisVelocity;
        }

        public static Vector3 Seek(Vector3 from, Vector3 target, float maxAcceleration)
        {
            // With both distances at -1, no length is below minDistance and every length exceeds
            // slowDownDistance, so the full maxAcceleration always applies.
            return SteerTowards(from, target, -1f, -1f, maxAcceleration);
        }

        public static Vector3 SteerTowards(Vector3 from, Vector3 target, float minDistance, float slowDownDistance, float maxAcceleration)
        {
            Vector3 velocity = target - from;
            velocity.z = 0.0f;

            var magnitude = velocity.magnitude;
            if (magnitude < minDistance)
            {
                return Vector3.zero;
            }

            float speed;

            // Inside slowDownDistance the speed falls linearly. Example: slowDownDistance 4,
            // distance 2 and maxAcceleration 10 give 5.
            if (magnitude > slowDownDistance)
            {
                speed = maxAcceleration;
            }
            else
            {
                speed = maxAcceleration * (magnitude / slowDownDistance);
            }

            velocity.Normalize();
            velocity *= speed;

            return velocity;
        }

        public static Vector3 RepelFromPoint(Vector3 from, float length, Vector3 target, float targetRadius, float minDistance, float maxAcceleration)
        {
            Vector3 diff = from - target;
            var magnitude = diff.magnitude;

            if (magnitude < minDistance)
            {
                // Speed grows linearly from 0 at minDistance to maxAcceleration when the distance
                // equals length plus targetRadius. Example: minDistance 5, length 1, radius 1,
                // distance 3 and maxAcceleration 6 give 6·2/3 = 4.
                float speed = (maxAcceleration * (minDistance - magnitude)) / (minDistance - length - targetRadius);
                diff.Normalize();

                return diff * speed;
            }

            return Vector3.zero;
        }

        public static Vector3 RepelFromBodies(Vector3 from, float length, ICollection<Rigidbody> targets, float minDistance, float maxAcceleration)
        {
            Vector3 vector = Vector3.zero;

            foreach (var target in targets)
            {
                // The same distance test as in RepelFromPoint, done first so that GetWorldRadius
                // runs only for bodies in range.
                if ((from - target.position).magnitude < minDistance)
                {
                    vector += SteeringMath.RepelFromPoint(from, length, target.position, SteeringMath.GetWorldRadius(target.transform), minDistance, maxAcceleration);
                }
            }

            return vector;
        }

        public static Vector3 OffsetFromHit(Vector3 from, RaycastHit hit, float step)
        {
            return OffsetFromSurface(from, hit.point, hit.normal, step);
        }

        public static Vector3 OffsetFromSurface(Vector3 origin, Vector3 hit, Vector3 normal, float step)
        {
            Vector3 target = hit + normal * step;

            // When origin is nearly parallel to the normal, the target is also shifted by the
            // normal turned a quarter in the XY plane, keeping its z.
            if (Vector3.Cross(origin, normal).magnitude < 0.005f)
            {
                target += new Vector3(-normal.y, normal.x, normal.z);
            }

            return target;
        }

        public static float GetWorldRadius(Transform transform)
        {
            // The transform must carry a SphereCollider; the radius is scaled by the largest local
            // scale axis.
            SphereCollider coll = transform.GetComponent<SphereCollider>();

            return Mathf.Max(transform.localScale.x, transform.localScale.y, transform.localScale.z) * coll.radius;
        }

        public static bool RaycastAlongRays(Vector3 origin, Vector3[] directionArray, float collisionLength, float safetyLength, out RaycastHit hit)
        {
            hit = new RaycastHit();
            bool didHit = false;

            for (int i = 0; i < directionArray.Length; i++)
            {
                // The first direction is probed with collisionLength and the rest with
                // safetyLength; the search stops at the first hit, which is returned in hit.
                float length = i == 0 ? collisionLength : safetyLength;

                Debug.DrawLine(origin, origin + directionArray[i] * length);

                RaycastHit tHit;
                if (Physics.Raycast(origin, directionArray[i], out tHit, length))
                {
                    didHit = true;
                    hit = tHit;

                    break;
                }
            }

            return didHit;
        }

        /// <summary>
        /// The angle in radians of the XY projection; AngleToDirection maps an angle back to a unit
        /// vector with z 0.
        /// </summary>
        public static float GetAngle(Vector3 vector)
        {
            return Mathf.Atan2(vector.y, vector.x);
        }

        public static Vector3 AngleToDirection(float angle)
        {
            return new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0.0f);
        }

    }
}
