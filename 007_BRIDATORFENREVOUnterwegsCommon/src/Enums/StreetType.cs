namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    /// <summary>
    /// Street kinds; Highway is value 0, so an unset StreetType reads as Highway.
    /// </summary>
    public enum StreetType
    {
        Highway,
        Junction,
        Crossing,
        Zubringer
    }
}
