/*
 * Sets up a two-button confirmation dialog from children found by name: FirstText, ActionButton,
 * CancelButton and their two button texts. Both delegates are read only when a button is clicked,
 * so they may be set before or after creation.
 */
using ni.game.based.text;
using ni.game.based.ui;
using SortedSets;

namespace ni.ui
{
    // a question with an action button and a cancel button; cancel closes it and calls the closed delegate, which a
    // destroy by its owner does not
    public class ConfirmationWindowMesh : UIWindowBase
    {
        private ActionCallback myActionDelegate;
        /// <summary>
        /// While null, cancel only closes the window.
        /// </summary>
        private ActionCallback myClosedDelegate;

        protected override void onCreated()
        {
            base.onCreated();
            // The action button leaves the window open; closing it after the action is left to the
            // delegate or the owner.
            getChildByName<NIButtonMesh>("ActionButton").addListener(button => myActionDelegate?.Invoke());
            getChildByName<NIButtonMesh>("CancelButton").addListener(button =>
            {
                destroy();
                myClosedDelegate?.Invoke();
            });
        }

        public void setFirstText(string text)
        {
            getChildByName<TextObjectTMP>("FirstText").setText(text);
        }

        public void setActionButtonText(string text)
        {
            getChildByName<TextObjectTMP>("ActionButtonText").setText(text);
        }

        public void setCancelButtonText(string text)
        {
            getChildByName<TextObjectTMP>("CancelButtonText").setText(text);
        }

        public void setActionDelegate(ActionCallback action)
        {
            myActionDelegate = action;
        }

        public void setClosedDelegate(ActionCallback closed)
        {
            myClosedDelegate = closed;
        }
    }
}
