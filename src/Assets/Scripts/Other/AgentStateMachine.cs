/*
 * Keeps a stack of parameterless actions, and only the top action runs on each update. Pushing the
 * delegate that is already on top is ignored, so repeated pushes don't stack duplicates.
 */
using System.Collections.Generic;

namespace Affect
{
    public class ActionHistory
    {

        private Stack<ActionDelegate> actionStack;

        public ActionHistory()
        {
            actionStack = new Stack<ActionDelegate>();
        }

        public void update()
        {

            // The top action is run but not popped, so it repeats on every call until it is popped
            // or replaced.
            ActionDelegate action = this.PeekAction();

            if (action != null)
            {
                action();
            }

        }

        public ActionDelegate PopAction()
        {
            return actionStack.Count > 0 ? actionStack.Pop() : null;
        }

        public void PushAction(ActionDelegate action)
        {
            if (this.PeekAction() != action)
            {
                actionStack.Push(action);
            }
        }

        public ActionDelegate PeekAction()
        {
            if (actionStack.Count > 0)
            {
                return actionStack.Peek();
            }

            return null;
        }

        /// <summary>
        /// If the new action equals the one the pop exposes, it is not pushed. Example: with B on
        /// top of A, ReplaceAction(A) leaves only A.
        /// </summary>
        public void ReplaceAction(ActionDelegate action)
        {
            this.PopAction();
            this.PushAction(action);
        }

        public delegate void ActionDelegate();
    }
}
