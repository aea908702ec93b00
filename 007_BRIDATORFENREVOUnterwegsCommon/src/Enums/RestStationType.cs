namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    /// <summary>
    /// Rest station categories; Unknown is value 0 and so the default.
    /// </summary>
    public enum RestStationType
    {
        Unknown,

        // Rastplatz
        Rp,

        // Rastanlagen
        Rs,

        // Parkplatz
        Pp
    }
}
