/*
 * Empty result type used as the response type for push definition deletes.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odin.Models
{
    public class PushDeleteResponse
    {
        // No parameters, yet
    }
}
