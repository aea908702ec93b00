using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Exceptions
{
    /// <summary>
    /// A push definition could not be written.
    /// </summary>
    public class PushWritingException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PushWritingException"/> class.
        /// </summary>
        public PushWritingException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PushWritingException"/> class with a message.
        /// </summary>
        public PushWritingException(string message) : base(message)
        {
        }
    }
}
