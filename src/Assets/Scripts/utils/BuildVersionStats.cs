/*
 * Draws the build version from ErrorLog.buildVersion as a white 12-point label in the screen's
 * top-left corner on every OnGUI pass.
 */
using UnityEngine;
using TweenEditor;

namespace ni.core
{
    public class BuildVersionStats : MonoBehaviour
    {
        private static readonly Rect myBuildVersionRect = new Rect(0.0f, 0.0f, 200f, 20f);

        /// <summary>
        /// Static, so all instances share one style object.
        /// </summary>
        private static readonly GUIStyle myStyle = new GUIStyle()
        {
            fontSize = 12, 
            normal = new GUIStyleState() { textColor = Color.white }
        };

        private void OnGUI() =>
            GUI.Label(myBuildVersionRect, "Build: " + ErrorLog.buildVersion, BuildVersionStats.myStyle);
    }
}
