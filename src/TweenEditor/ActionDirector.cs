using System.Collections.Generic;

namespace TweenEditor
{
    // actions run once their delay (in milliseconds of the time it is updated with) has passed, in the order added
    public class ActionDirector
    {
        private readonly List<KeyValuePair<float, Runnable>> myActions = new List<KeyValuePair<float, Runnable>>();
        private float myTime;

        public void addAction(int delay, Runnable action, string name)
        {
            myActions.Add(new KeyValuePair<float, Runnable>(myTime + delay / 1000f, action));
        }

        public void update(float deltaTime)
        {
            myTime += deltaTime;
            foreach (var action in myActions.ToArray())
            {
                if (action.Key <= myTime)
                {
                    myActions.Remove(action);
                    action.Value();
                }
            }
        }
    }
}
