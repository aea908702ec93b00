using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Exceptions
{
    /// <summary>
    /// The DiVi service refused the session (HTTP 401).
    /// </summary>
    public class DiViUnavailableException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiViUnavailableException"/> class.
        /// </summary>
        public DiViUnavailableException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiViUnavailableException"/> class with a message.
        /// </summary>
        public DiViUnavailableException(string message) : base(message)
        {
        }
    }
}
