/*
 * A named float that tells its CalcVarBase listeners when setValue changes it.
 */
using ni.utils.str;

namespace ni.utils.calc
{
    public class Variable : CalcVarBase
    {
        private readonly Str myName;

        private float myValue;

        public Variable(Str name, float value)
        {
            myName = name;
            myValue = value;
        }

        public Str getName() => myName;

        public float getValue() => myValue;

        public void setValue(float value)
        {
            var oldValue = myValue;
            myValue = value;
            // This is an exact float compare: setting the same value notifies no one. Listeners
            // run with the new value already stored.
            if (oldValue != value)
            {
                valueChanged(oldValue, value);
            }
        }
    }
}
