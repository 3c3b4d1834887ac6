/*
 * An exception type that only passes its message to System.Exception.
 */
namespace Game.Systems
{
    public class InvalidParameterException : System.Exception
    {
        public InvalidParameterException(string message)
            : base(message)
        {
        }
    }
}
