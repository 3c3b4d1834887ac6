using ni.game.based.ui;

namespace ni.ui
{
    // the fog behind a window: its collider takes the clicks meant for what stands behind
    public class FogScreen : UIWindowBase
    {
    }
}
