/*
 * Throws on null: ArgumentNullException naming the parameter for arguments, and
 * InvalidOperationException with the given message for locals. Values that are not null pass
 * silently.
 */
using System;

namespace ni.utils.debug
{
    public static class Guard
    {
        public static void NullArgument(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public static void NullLocalVariable(object value, string message)
        {
            if (value == null)
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}
