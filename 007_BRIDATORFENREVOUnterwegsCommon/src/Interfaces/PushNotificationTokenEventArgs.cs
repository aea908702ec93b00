/*
 * Carries a push notification token to event handlers; the token cannot change after construction.
 */
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public class PushNotificationTokenEventArgs : EventArgs
    {
        public PushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }
}
