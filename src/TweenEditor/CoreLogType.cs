/*
 * Names the CORE log category, which is passed to ErrorLog.getLog to fetch the core log.
 */
namespace TweenEditor
{
    public enum CoreLogType
    {
        CORE
    }
}
