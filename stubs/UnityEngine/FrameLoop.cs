// Stands in for Unity's player loop, which the host and tests call: one frame sets Time.deltaTime and the mouse button, then calls Start on new
// behaviours, Update and OnGUI on the behaviours of active GameObjects.
namespace UnityEngine
{
    public static class FrameLoop
    {
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Input.beginFrame();
            MonoBehaviour[] behaviours;
            lock (MonoBehaviour.live)
            {
                behaviours = MonoBehaviour.live.ToArray();
            }
            foreach (var behaviour in behaviours)
            {
                if (!behaviour.started && !behaviour.destroyed && behaviour.gameObject.activeSelf)
                {
                    behaviour.started = true;
                    behaviour.send("Start");
                }
            }
            send(behaviours, "Update");
            GUILayout.beginFrame();
            GUI.beginFrame();
            send(behaviours, "OnGUI");
        }

        private static void send(MonoBehaviour[] behaviours, string message)
        {
            foreach (var behaviour in behaviours)
            {
                if (behaviour.started && !behaviour.destroyed && behaviour.gameObject.activeSelf)
                {
                    behaviour.send(message);
                }
            }
        }
    }
}
