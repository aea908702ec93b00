namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis
{
    /// <summary>
    /// Method names sent in the request body's api field.
    /// </summary>
    public class RodisRequestMethods
    {
        public const string Address = "App/Address";
        public const string Location = "location";
        public const string Trip = "App/Trip";
    }
}
