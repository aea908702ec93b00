using System.Collections.Generic;

namespace BRIDATOR.FENREVO.CommonLibraries.Matomo
{
    /// <summary>
    /// Keeps the queued tracking requests in memory.
    /// </summary>
    public class MatomoMemoryStorage : IMatomoStorage
    {
        private readonly List<string> _requests = new List<string>();

        /// <inheritdoc />
        public void Add(string request)
        {
            lock (_requests)
            {
                _requests.Add(request);
            }
        }

        /// <inheritdoc />
        public IList<string> TakeAll()
        {
            lock (_requests)
            {
                var requests = _requests.ToArray();
                _requests.Clear();
                return requests;
            }
        }
    }
}
