/*
 * Holds Variables keyed by their own names, for lookup with getVariable.
 */
using Affect;
using ni.utils.str;

namespace ni.utils.calc
{
    public class VariablesList
    {
        private readonly ValueMap<Str, Variable> myVariables = new ValueMap<Str, Variable>();

        public void addVariable(Variable variable)
        {
            myVariables.put(variable.getName(), variable);
        }

        public Variable getVariable(Str name) => myVariables.getValue(name);
    }
}
