/*
 * Event data for a user's response to a push notification. It holds the payload dictionary, an
 * identifier that defaults to empty, and a category type that defaults to Default. All three are
 * fixed when the object is constructed.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using System;
using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public class PushNotificationResponseEventArgs : EventArgs
    {
        public PushNotificationResponseEventArgs(
            IDictionary<string, object> data,
            string identifier = "",
            NotificationCategoryType type = NotificationCategoryType.Default)
        {
            this.Identifier = identifier;
            this.Data = data;
            this.Type = type;
        }

        public IDictionary<string, object> Data { get; }

        public string Identifier { get; }

        public NotificationCategoryType Type { get; }
    }
}
