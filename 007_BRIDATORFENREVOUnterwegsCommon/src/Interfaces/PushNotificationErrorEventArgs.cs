/*
 * Event data for a push notification failure: an error type and a message. Type is a public field,
 * while Message is read-only.
 */
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public class PushNotificationErrorEventArgs : EventArgs
    {
        public PushNotificationErrorType Type;

        public PushNotificationErrorEventArgs(PushNotificationErrorType type, string message)
        {
            Type = type;
            Message = message;
        }

        public string Message { get; }
    }
}
