using System;

namespace Behaviors
{
    /// <summary>
    /// This exception is thrown by the Behaviors classes
    /// </summary>
    class BehaviorsException : Exception
    {
        /// <summary>
        /// Chains to the two-argument constructor with no inner exception.
        /// </summary>
        public BehaviorsException(string message) : this(message, null)
        {
        }

        public BehaviorsException(string message, Exception innerException) :    base(message, innerException)
        {
        }
    }
}
