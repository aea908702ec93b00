namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models.Enums
{
    /// <summary>
    /// Plate kinds; Standard is value 0 and thus the default.
    /// </summary>
    public enum LicensePlateType
    {
        Standard,
        Special
    }
}
