/*
 * Declares image helpers that return raw byte arrays: a destination pin picture and an SVG-to-PNG
 * conversion with optional size arguments.
 */
#nullable enable

using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service
{
    public interface IMapDrawingService
    {
        public byte[] GetDestinationPinPicture(DestinationModel destinationModel, int desiredSize = 100);

        public byte[] SvgToPngToByteArray(string path, int desiredWidth = 0, int desiredHeight = 0);
    }
}
