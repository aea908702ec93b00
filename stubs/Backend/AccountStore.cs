// Stands in for the app's servers: the signed-in user's saved destinations, routes and favourite webcams on the account server.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Backend
{
    /// <summary>
    /// The account's lists (<c>destinations</c>, <c>routes</c>, <c>favorites</c>), first read from
    /// data/account.json, then replaced in memory by every write of the app.
    /// </summary>
    public class AccountStore
    {
        private readonly DataStore _data;
        private Dictionary<string, JsonArray> _lists;

        /// <summary>Creates the store over the data files.</summary>
        public AccountStore(DataStore data)
        {
            _data = data;
        }

        /// <summary>A copy of the list <paramref name="kind"/>.</summary>
        public JsonArray Get(string kind)
        {
            lock (this)
            {
                Load();
                return (JsonArray)_lists[kind].DeepClone();
            }
        }

        /// <summary>Replaces the list <paramref name="kind"/> with <paramref name="items"/>.</summary>
        public void Set(string kind, JsonArray items)
        {
            lock (this)
            {
                Load();
                _lists[kind] = (JsonArray)items.DeepClone();
            }
        }

        private void Load()
        {
            if (_lists != null)
            {
                return;
            }

            var account = _data.Document("account");
            _lists = new Dictionary<string, JsonArray>();
            foreach (var kind in new[] { "destinations", "routes", "favorites" })
            {
                _lists[kind] = account[kind] as JsonArray ?? new JsonArray();
            }
        }
    }
}
