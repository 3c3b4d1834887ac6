using ni.serialization;
using ni.utils.str;
using SortedSets.Calc;

namespace ni.game.logic
{
    // an action of a level, taken when its variable's condition holds
    public class Trigger
    {
        private readonly LogicManager myLogicManager;

        private string myAction;

        public Trigger(LogicManager logicManager, bool isGlobal)
        {
            myLogicManager = logicManager;
        }

        public void unSerialize(JsonSerializer serializer)
        {
            myAction = serializer.getString("action", string.Empty);
            Str variable = serializer.getStr("variable");
            if (!Str.isNullOrEmpty(variable))
            {
                CalcVar.getVar(myLogicManager, variable);
            }
        }

        public string getAction() => myAction;
    }
}
