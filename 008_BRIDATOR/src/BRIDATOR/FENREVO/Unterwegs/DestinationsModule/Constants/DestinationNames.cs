/*
 * Declares one string constant whose value is exactly its own name.
 */
namespace BRIDATOR.FENREVO.Unterwegs.DestinationsModule.Constants
{
    public static class DestinationNames
    {
        public const string DestinationAddressSelectionRegion = "DestinationAddressSelectionRegion";
    }
}
