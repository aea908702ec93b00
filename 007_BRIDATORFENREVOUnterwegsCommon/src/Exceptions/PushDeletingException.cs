using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Exceptions
{
    /// <summary>
    /// A push definition could not be deleted.
    /// </summary>
    public class PushDeletingException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PushDeletingException"/> class.
        /// </summary>
        public PushDeletingException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PushDeletingException"/> class with a message.
        /// </summary>
        public PushDeletingException(string message) : base(message)
        {
        }
    }
}
