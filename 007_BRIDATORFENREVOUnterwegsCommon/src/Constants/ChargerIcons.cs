/*
 * String keys for charger icons as compile-time constants; most values match their identifiers
 * exactly, but S309_1P_16A and SCEE_7_8 use hyphens in their text, so lookups must use the
 * hyphenated string.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Constants
{
    public static class ChargerIcons
    {
        public const string CCCS2 = "CCCS2";
        public const string CG105 = "CG105";
        public const string Chademo = "Chademo";
        public const string CTYPE2 = "CTYPE2";
        public const string Default = "Default";
        public const string S309_1P_16A = "S309-1P-16A";
        public const string SCEE_7_8 = "SCEE-7-8";
        public const string STYPE2 = "STYPE2";
        public const string TYPE2 = "TYPE2";
    }
}
