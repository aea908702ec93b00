namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models.Enums
{
    /// <summary>
    /// Ticket kinds with fixed, non-sequential numbers: SondermautMultitrip is 22, VignetteOneDay
    /// is 20 and Unknown is 99, while 0 and 4 name no member, so the default value matches nothing.
    /// </summary>
    public enum TicketType
    {
        SondermautYearly = 1,

        SondermautTrips = 2,

        SondermautMultitrip = 22,

        VignetteYearly = 3,

        VignetteMonthly = 5,

        VignetteDaily = 6,

        VignetteMotorbikeYearly = 7,

        VignetteMotorbikeMonthly = 8,

        VignetteMotorbikeDaily = 9,

        VignetteOneDay = 20,

        Unknown = 99
    }
}
