using ni.utils.str;

namespace ni.utils.calc
{
    public class Variable
    {
        private readonly Str myName;

        private readonly float myValue;

        public Variable(Str name, float value)
        {
            myName = name;
            myValue = value;
        }

        public Str getName() => myName;

        public float getValue() => myValue;
    }
}
