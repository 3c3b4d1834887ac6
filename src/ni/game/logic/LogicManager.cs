/*
 * Stores the game's logic variables in one VariablesList, adding float variables by name and value
 * and finding them again by name.
 */
using System;
using ni.utils.calc;
using ni.utils.str;

namespace ni.game.logic
{
    // the game's logic variables
    public class LogicManager
    {
        private readonly VariablesList myVariables = new VariablesList();

        public Variable addVariableFloat(Str name, Str tag, float value, string description)
        {
            var variable = new Variable(name, value);
            myVariables.addVariable(variable);
            return variable;
        }

        /// <summary>
        /// Turns a null lookup into a VariableNotFoundException carrying the name, so callers never
        /// receive null from here.
        /// </summary>
        public Variable getVariable(Str name) => myVariables.getVariable(name) ?? throw new VariableNotFoundException(name.String);

        public class VariableNotFoundException : Exception
        {
            public readonly string myVarName;

            public VariableNotFoundException(string varName)
                : base("Variable not found: " + varName)
            {
                myVarName = varName;
            }
        }
    }
}
