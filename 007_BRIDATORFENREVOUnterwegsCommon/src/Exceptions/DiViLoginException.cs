using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Exceptions
{
    /// <summary>
    /// The DiVi sign-in failed.
    /// </summary>
    public class DiViLoginException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiViLoginException"/> class.
        /// </summary>
        public DiViLoginException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiViLoginException"/> class with a message.
        /// </summary>
        public DiViLoginException(string message) : base(message)
        {
        }
    }
}
