namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis
{
    /// <summary>
    /// Single endpoint path that all routing methods are posted to.
    /// </summary>
    public class RodisServiceMethods
    {
        public const string Base = "v2/rodis";
    }
}
