using UnityEngine;

namespace ni.utils.draw
{
    public static class DrawUtils
    {
        // a line from one point to another, as thick as the widths at its ends
        public static GameObject createLine(Vector3 from, Vector3 to, float startWidth, float endWidth)
        {
            var line = new GameObject("Line");
            var direction = to - from;
            line.transform.position = from + direction * 0.5f;
            line.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
            line.transform.localScale = new Vector3(direction.magnitude, Mathf.Max(startWidth, endWidth), 1f);
            return line;
        }
    }
}
