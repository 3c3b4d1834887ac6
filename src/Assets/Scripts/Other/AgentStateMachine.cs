using System.Collections.Generic;

namespace Affect
{
    public class ActionHistory
    {

        private Stack<ActionDelegate> tStack;

        public ActionHistory()
        {
            tStack = new Stack<ActionDelegate>();
        }

        public void update()
        {

            ActionDelegate t = this.PeekAction();

            if (t != null)
            {
                t();
            }

        }

        public ActionDelegate PopAction()
        {
            return tStack.Count > 0 ? tStack.Pop() : null;
        }

        public void PushAction(ActionDelegate s)
        {
            if (this.PeekAction() != s)
            {
                tStack.Push(s);
            }
        }

        public ActionDelegate PeekAction()
        {
            if (tStack.Count > 0)
            {
                return tStack.Peek();
            }

            return null;
        }

        public void ReplaceAction(ActionDelegate s)
        {
            this.PopAction();
            this.PushAction(s);
        }

        public delegate void ActionDelegate();
    }
}
