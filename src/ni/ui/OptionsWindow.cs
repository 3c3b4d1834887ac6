using ni.game.based.ui;

namespace ni.ui
{
    // the options; its CloseButton closes it
    public class OptionsWindow : UIWindowBase
    {
        protected override void onCreated()
        {
            base.onCreated();
            getChildByName<NIButtonMesh>("CloseButton").addListener(button => destroy());
        }
    }
}
