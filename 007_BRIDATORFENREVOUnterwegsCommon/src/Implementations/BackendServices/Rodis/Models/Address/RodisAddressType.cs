namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Address
{
    /// <summary>
    /// Address kinds; Unknown is 0, the default for an unset value.
    /// </summary>
    public enum RodisAddressType
    {
        Unknown,
        Address,
        Highway
    }
}
