using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// Lets a traffic message pass when it exists and carries its id.
    /// </summary>
    public class TrafficValidator : IValidator<Traffic>
    {
        /// <inheritdoc />
        public bool Validate(Traffic obj)
        {
            return obj != null && !string.IsNullOrWhiteSpace(obj.Id);
        }
    }
}
