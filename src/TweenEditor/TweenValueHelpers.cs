/*
 * Converts colours to and from packed 32-bit values, and sets one axis of a transform's world
 * position while keeping the other two.
 */
using UnityEngine;

namespace TweenEditor
{
    public static class TweenValueHelpers
    {
        // 0xRRGGBBAA
        public static uint ColorToUInt(Color color)
        {
            // Each channel is clamped to 0..1, scaled by 255 and rounded; for example r = 1 gives
            // 0xFF, and g = 0.5 gives 127.5, which rounds to 0x80.
            return (toByte(color.r) << 24) | (toByte(color.g) << 16) | (toByte(color.b) << 8) | toByte(color.a);
        }

        public static Color UIntToColor(uint value)
        {
            // Reverses ColorToUInt up to rounding by dividing each byte by 255, so 0x80 comes back
            // as about 0.502 rather than 0.5.
            return new Color((value >> 24) / 255f, (value >> 16 & 0xFF) / 255f, (value >> 8 & 0xFF) / 255f, (value & 0xFF) / 255f);
        }

        public static T getComponent<T>(GameObject gameObject) where T : class => gameObject.GetComponent<T>();

        private static uint toByte(float channel) => (uint)System.Math.Round(Mathf.Clamp01(channel) * 255f);

        public static void SetPositionX(Transform transform, float value)
        {
            var position = transform.position;
            transform.position = new Vector3(value, position.y, position.z);
        }

        public static void SetPositionY(Transform transform, float value)
        {
            var position = transform.position;
            transform.position = new Vector3(position.x, value, position.z);
        }

        public static void SetPositionZ(Transform transform, float value)
        {
            var position = transform.position;
            transform.position = new Vector3(position.x, position.y, value);
        }
    }
}
