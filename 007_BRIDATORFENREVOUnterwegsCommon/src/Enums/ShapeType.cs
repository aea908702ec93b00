namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    /// <summary>
    /// Named shapes in declaration order; Undefined takes value 0 and is the default.
    /// </summary>
    public enum ShapeType
    {
        Undefined,
        Hexagon,
        Rectangle,
        AustrianStreet,
        EuropeanStreet,
        Square,
        DoubleCircle,
        CircleSquareBackground
    }
}
