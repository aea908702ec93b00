namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    /// <summary>
    /// An icon's image source and colour, both held as strings.
    /// </summary>
    public interface IIconInformation
    {
        string ImageSource { get; set; }

        string IconColor { get; set; }
    }
}
