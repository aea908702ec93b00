/*
 * Four kinds numbered 0 to 3; RoadOrCarriagewayOrLaneManagement is 0 and the default.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    public enum MessageType
    {
        RoadOrCarriagewayOrLaneManagement,
        AbnormalTraffic,
        Accident,
        Roadworks
    }
}
