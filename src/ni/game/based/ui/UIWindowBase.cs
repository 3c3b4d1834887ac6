using ni.controllers;
using ni.ui;

namespace ni.game.based.ui
{
    // a window of a layout; its logo is placed when it is created and when the screen changes size
    public class UIWindowBase : UIWindowBaseObject
    {
        protected override void onCreated()
        {
            base.onCreated();
            setLogoPosition();
            listenEvents<ScreenSizeChangedEvent>(onChangeScreenSize);
        }

        protected virtual void onChangeScreenSize(ScreenSizeChangedEvent evt)
        {
            setLogoPosition();
        }

        protected virtual void setLogoPosition()
        {
        }

        protected BaseObject getLogo() => getChildByName<BaseObject>("Logo");
    }
}
