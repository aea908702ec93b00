/*
 * Carries a push notification's key/value payload to event handlers; the dictionary reference is
 * stored as given, not copied.
 */
using System;
using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public class PushNotificationDataEventArgs : EventArgs
    {
        public PushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            this.Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }
}
