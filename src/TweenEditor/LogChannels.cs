/*
 * Names the log channels; the ErrorLog logger getters ignore which one is passed.
 */
namespace TweenEditor
{
    public enum LogChannels
    {
        BUILD_VERSION
    }
}
