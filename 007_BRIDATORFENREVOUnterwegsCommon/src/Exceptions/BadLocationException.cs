using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Exceptions
{
    /// <summary>
    /// A location that cannot be used, e.g. for navigation.
    /// </summary>
    public class BadLocationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BadLocationException"/> class.
        /// </summary>
        public BadLocationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BadLocationException"/> class with a message.
        /// </summary>
        public BadLocationException(string message) : base(message)
        {
        }
    }
}
