/*
 * Creates contexts of type T with a parameterless constructor and gives each one the shared
 * storage helper, so BaseDbContext can resolve its SQLite path when it configures itself.
 */
using BRIDATOR.FENREVO.CommonLibraries.Database.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;

namespace BRIDATOR.FENREVO.CommonLibraries.Database.Implementations
{
    public class SqliteDbContextFactory<T> : IDbContextFactory<T> where T : BaseDbContext, new()
    {
        private readonly IStorageHelper _storageHelper;

        public SqliteDbContextFactory(IStorageHelper storageHelper)
        {
            _storageHelper = storageHelper;
        }

        public T Create()
        {
            return new T
                   {
                       StorageHelper = _storageHelper
                   };
        }
    }
}
