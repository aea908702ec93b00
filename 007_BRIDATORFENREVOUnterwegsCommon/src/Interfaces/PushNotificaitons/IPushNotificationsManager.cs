/*
 * Declares asynchronous operations on push notification definitions tied to a RouteModel: reading,
 * saving and deleting them, plus initialization and synchronization against a set of route
 * identifiers.
 */
#nullable enable

using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.PushNotificaitons
{
    public interface IPushNotificationsManager
    {
        public Task DeletePushDefinitionsAsync(RouteModel routeModel);

        public Task<IEnumerable<RouteNotificationModel>> GetPushDefinitionsAsync(RouteModel routeModel);

        public Task InitPushNotificationsAsync();

        /// <summary>
        /// insertUpdated is optional and defaults to false.
        /// </summary>
        public Task SavePushDefinitionsAsync(RouteModel routeModel, bool insertUpdated = false);

        public Task SynchronizePushNotificationsWithRoutesAsync(IEnumerable<string> routeIds);
    }
}
