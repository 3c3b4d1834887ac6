/*
 * Reads a trigger's action and, if one is named, its variable from serialized data. The variable
 * is looked up through CalcVar.getVar with the LogicManager. A value listener on it fires a
 * TriggerEvent through ErrorLog.Events whenever check passes after a change.
 */
using ni.serialization;
using ni.utils.calc;
using ni.utils.str;
using SortedSets.Calc;
using TweenEditor;

namespace ni.game.logic
{
    // an action of a level, taken when its variable's condition holds
    public class Trigger
    {
        private readonly LogicManager myLogicManager;

        private string myAction;

        private Variable myVariable;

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
                myVariable = CalcVar.getVar(myLogicManager, variable);
                myVariable.addValueListener((changed, oldValue, newValue) =>
                {
                    // Each call re-reads the current value, so a change from 1 to 2 fires again,
                    // while a change to 0 fires nothing.
                    if (check())
                    {
                        ErrorLog.Events.fireEvent(new TriggerEvent(this));
                    }
                });
            }
        }

        public string getAction() => myAction;

        // the condition: the trigger's variable is set, or it names none
        public bool check() => myVariable == null || myVariable.getValue() != 0f;
    }
}
