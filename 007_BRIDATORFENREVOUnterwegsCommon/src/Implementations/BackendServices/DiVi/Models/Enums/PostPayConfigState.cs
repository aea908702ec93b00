namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models.Enums
{
    /// <summary>
    /// Post-pay states with explicit values from 1 to 5; no member is 0, so
    /// default(PostPayConfigState) names no member.
    /// </summary>
    public enum PostPayConfigState
    {
        Active = 1,
        WaitingForPaymentConfirmation = 2,
        DisabledAndLockedWithOutstandingDebts = 3,
        Deactivated = 4,
        DisabledWithOutstandingDebts = 5
    }
}
