/*
 * Names the two kinds a window can be: popup or system.
 */
namespace ni.ui
{
    public enum WindowType
    {
        Popup,
        System
    }
}
