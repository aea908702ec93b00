using System.Collections.Generic;

namespace BRIDATOR.FENREVO.CommonLibraries.Matomo
{
    /// <summary>
    /// Keeps the tracking requests that are not sent yet.
    /// </summary>
    public interface IMatomoStorage
    {
        /// <summary>
        /// Adds a request (its query string) to the queue.
        /// </summary>
        void Add(string request);

        /// <summary>
        /// Removes and returns all queued requests, oldest first.
        /// </summary>
        IList<string> TakeAll();
    }
}
