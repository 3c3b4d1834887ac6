using TweenEditor;

namespace ni.core
{
    // the player's commands go to the log; what the other arguments mark is not in the scripts
    public class CommandStack
    {
        public void addAction(string name, bool flag1, int kind, bool flag2)
        {
            ErrorLog.getLog(CoreLogType.CORE)?.log("Command: " + name);
        }
    }
}
