/*
 * Reads a LastModifiedTokensEntity by function name and adds or updates a token string under that
 * same name.
 */
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database
{
    public interface IBackendDbService
    {
        Task<LastModifiedTokensEntity> GetLastModificationTokenAsync(string functionName);

        Task AddOrUpdateLastModificationTokenAsync(string functionName, string token);
    }
}
