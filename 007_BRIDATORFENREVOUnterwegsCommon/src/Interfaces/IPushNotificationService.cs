/*
 * Declares the push notification service together with its event delegates and error kinds.
 * Callers subscribe to events for received, opened and deleted notifications, errors and token
 * refreshes, and call the register and unregister methods.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public delegate void PushNotificationDataEventHandler(PushNotificationDataEventArgs e);

    public delegate void PushNotificationErrorEventHandler(PushNotificationErrorEventArgs e);

    /// <summary>
    /// Unknown is value 0 and therefore the default of this enum.
    /// </summary>
    public enum PushNotificationErrorType
    {
        Unknown,
        PermissionDenied,
        RegistrationFailed,
        UnregistrationFailed,
        NotificationHubRegistrationFailed,
        NotificationHubUnregistrationFailed
    }

    public delegate void PushNotificationResponseEventHandler(PushNotificationResponseEventArgs e);

    public delegate void PushNotificationTokenEventHandler(PushNotificationTokenEventArgs e);

    public interface IPushNotificationService
    {
        bool IsEnabled { get; }

        //
        // Summary:
        //     notification token (fcmtoken, apnsdevicetoken, etc)
        string Token { get; }

        /// <summary>
        /// Deleted and received notifications share one delegate, so both hand their handlers the
        /// same PushNotificationDataEventArgs type.
        /// </summary>
        event PushNotificationDataEventHandler OnNotificationDeleted;

        event PushNotificationErrorEventHandler OnNotificationError;

        event PushNotificationResponseEventHandler OnNotificationOpened;

        event PushNotificationDataEventHandler OnNotificationReceived;

        event PushNotificationTokenEventHandler OnTokenRefresh;

        void ClearAllNotifications();

        void RegisterForPushNotifications();

        /// <summary>
        /// A notification is removed either by id alone or by tag and id together.
        /// </summary>
        void RemoveNotification(int id);

        void RemoveNotification(string tag, int id);

        void UnregisterForPushNotifications();
    }
}
