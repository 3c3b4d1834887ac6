using ni.events;
using ni.game.based.text;
using ni.game.based.ui;
using SortedSets;

namespace ni.game.tutorial
{
    // a box with a text, like a tutorial's, that the next click anywhere closes
    public class AnyClickWindow : UIWindowBase
    {
        public ActionCallback myClosedDelegate;

        protected override void onCreated()
        {
            base.onCreated();
            listenEvents<MouseClickEvent>(evt =>
            {
                destroy();
                myClosedDelegate?.Invoke();
            });
        }

        public void setText(string text)
        {
            getChildByName<TextObjectTMP>("Text").setText(text);
        }
    }
}
