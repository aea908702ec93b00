// Stands in for Xamarin.Essentials MainThread: hands work to the main-thread queue that the head installs in Xamarin.Forms.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Runs code on the app's main thread.
    /// </summary>
    public static class MainThread
    {
        /// <summary>Whether the caller is on the main thread, as the Forms platform tells; true when no platform is set.</summary>
        public static bool IsMainThread
        {
            get
            {
                try
                {
                    return !Device.IsInvokeRequired;
                }
                catch (InvalidOperationException)
                {
                    return true;
                }
            }
        }

        /// <summary>Queues the action on the main thread.</summary>
        public static void BeginInvokeOnMainThread(Action action) => Device.BeginInvokeOnMainThread(action);

        /// <summary>Runs the action on the main thread and completes when it has run.</summary>
        public static Task InvokeOnMainThreadAsync(Action action) => Device.InvokeOnMainThreadAsync(action);

        /// <summary>Runs the function on the main thread and completes with the task it starts.</summary>
        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => Device.InvokeOnMainThreadAsync(funcTask);
    }
}
