/*
 * Turns a charger connector code or an availability flag into the embedded resource path of an SVG
 * icon. GetCorrespondingIcon checks pipe-separated code lists for SType2 first, then matches
 * single codes exactly, and passes a file stem to FormatIconPath, which puts the shared EChargers
 * prefix before it and ".svg" after it.
 */
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helper
{
    public static class ChargerIconHelper
    {
        public static string GetAvailabilityIcon(bool state)
        {
            if (!state)
            {
                return _unavailableIcon;
            }

            return _availableIcon;
        }

        /// <summary>
        /// The charger argument must not be null, because calling Contains on null throws a
        /// NullReferenceException.
        /// </summary>
        public static string GetCorrespondingIcon(string charger)
        {
            // A code that contains "|" is treated as several connectors, and if any of them
            // contains "SType2" in any casing, that icon is used.
            if (charger.Contains("|") && charger.Contains("SType2", StringComparison.OrdinalIgnoreCase))
            {
                return FormatIconPath("SType2");
            }

            // These matches are exact and case-sensitive, so "ctype2", or a pipe list without
            // SType2, falls through to Default.
            switch (charger)
            {
                case "CTYPE2":
                    return FormatIconPath("CTYPE2");
                case "STYPE2":
                    return FormatIconPath("STYPE2");
                case "CCCS2":
                    return FormatIconPath("CCCS2");
                // CG105 is the only code here whose icon stem differs from the code itself.
                case "CG105":
                    return FormatIconPath("Chademo");
                case "SCEE-7-8":
                    return FormatIconPath("SCEE-7-8");
                case "S309-1P-16A":
                    return FormatIconPath("S309-1P-16A");
                default:
                    return FormatIconPath("Default");
            }
        }

        /// <summary>
        /// For example, "CG105" gives
        /// "BRIDATOR.FENREVO.Unterwegs.Common.Resources.EChargers.Chademo.svg".
        /// </summary>
        private static string FormatIconPath(string selectedIcon)
        {
            return _mainPath + selectedIcon + _datatype;
        }

        private static readonly string _availableIcon = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.CheckFull.svg";
        private static readonly string _datatype = ".svg";
        private static readonly string _mainPath = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.EChargers.";
        private static readonly string _unavailableIcon = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.MinusFull.svg";
    }
}
