namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Number comparisons written as text.
    /// </summary>
    public static class NumberHelper
    {
        /// <summary>
        /// Compares value with number by the operator text (">", ">=", "<", "<=", "!="; anything
        /// else means equal).
        /// </summary>
        public static bool Compare(int value, string comparisonOperator, int number)
        {
            switch (comparisonOperator?.Trim())
            {
                case ">": return value > number;
                case ">=": return value >= number;
                case "<": return value < number;
                case "<=": return value <= number;
                case "!=": return value != number;
                default: return value == number;
            }
        }
    }
}
