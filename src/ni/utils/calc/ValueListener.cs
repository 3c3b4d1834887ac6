/*
 * The callback shape for CalcVarBase changes: the variable first, then its old and new values.
 */
namespace ni.utils.calc
{
    public delegate void ValueListener(CalcVarBase variable, object oldValue, object newValue);
}
