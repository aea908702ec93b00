using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices
{
    /// <summary>
    /// Groups the backend service clients so they can be injected as one dependency.
    /// </summary>
    public class BackendServices
    {
        /// <summary>
        /// Constructor parameter order differs from the property order, so keep the names matched
        /// when adding a service.
        /// </summary>
        public BackendServices(
            IRodisService rodisService,
            IOdoService odoService,
            ICiviService civiService,
            IDiviService diviService,
            IEmergencyInfoService emergencyInfo,
            IOdinService odinService)
        {
            Rodis = rodisService;
            Odo = odoService;
            Divi = diviService;
            Civi = civiService;
            EmergencyInfo = emergencyInfo;
            Odin = odinService;
        }

        public ICiviService Civi { get; }
        public IDiviService Divi { get; }
        public IEmergencyInfoService EmergencyInfo { get; }
        public IOdinService Odin { get; }
        public IOdoService Odo { get; }
        public IRodisService Rodis { get; }
    }
}
