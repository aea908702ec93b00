/*
 * Declares a single asynchronous call that returns the applicable emergency info entries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IEmergencyInfoManager
    {
        Task<IEnumerable<EmergencyInfoModel>> GetApplicableEmergencyInfoAsync();
    }
}
