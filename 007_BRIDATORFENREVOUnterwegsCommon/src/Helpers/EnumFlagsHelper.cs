using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Helpers for [Flags] enums.
    /// </summary>
    public static class EnumFlagsHelper
    {
        /// <summary>
        /// The single-bit members set in the value, in declaration order.
        /// </summary>
        public static IEnumerable<Enum> GetAssignedFlags(Enum value)
        {
            return Enum.GetValues(value.GetType()).Cast<Enum>()
                .Where(flag =>
                {
                    var bits = Convert.ToUInt64(flag);
                    return bits != 0 && (bits & (bits - 1)) == 0 && value.HasFlag(flag);
                });
        }
    }
}
