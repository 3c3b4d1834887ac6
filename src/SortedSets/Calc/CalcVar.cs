/*
 * Caches Variable lookups by name in one static map shared by every caller, and asks the manager
 * only on a miss.
 */
using Affect;
using ni.game.logic;
using ni.utils.calc;
using ni.utils.str;

namespace SortedSets.Calc
{
    // the variables that calculations name, looked up once while the data is read
    public static class CalcVar
    {
        private static readonly ValueMap<Str, Variable> myVars = new ValueMap<Str, Variable>();

        public static Variable getVar(LogicManager manager, Str name)
        {
            var variable = myVars.getValue(name);
            // The first manager's answer is kept for a name until clearVars runs. A null answer is
            // stored but still counts as a miss, so that name is looked up again on every call.
            if (variable == null)
            {
                variable = manager.getVariable(name);
                myVars.put(name, variable);
            }
            return variable;
        }

        public static void clearVars()
        {
            myVars.clear();
        }
    }
}
