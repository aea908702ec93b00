using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Exceptions
{
    /// <summary>
    /// A token was received that is not valid, e.g. the same download token twice.
    /// </summary>
    public class InvalidTokenException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidTokenException"/> class.
        /// </summary>
        public InvalidTokenException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidTokenException"/> class with a message.
        /// </summary>
        public InvalidTokenException(string message) : base(message)
        {
        }
    }
}
