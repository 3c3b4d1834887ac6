using ni.game.based;

namespace ni.ui
{
    // a part of a window; the window is the nearest UIWindowBaseObject among its parents
    public class UIWindowBaseObject : BaseObject
    {
        public UIWindowBaseObject getParentWindow()
        {
            for (var parent = transform.parent; parent != null; parent = parent.parent)
            {
                var window = parent.GetComponent<UIWindowBaseObject>();
                if (window != null)
                {
                    return window;
                }
            }
            return null;
        }
    }
}
