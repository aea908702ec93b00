namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// A tile that carries only bridator display text.
    /// </summary>
    public class TileModel
    {
        public string Text { get; set; }
    }
}
