/*
 * Holds phone numbers as string constants in one static class, grouped into general emergency
 * numbers and special service numbers.
 */
namespace BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.Constants
{
    /// <summary>
    /// Because these are const, each value is copied into calling code at compile time, so a
    /// changed number only reaches other assemblies once they are rebuilt.
    /// </summary>
    public static class PhoneNumbers
    {
        #region General emergency numbers

        public const string ARBOE = "123";
        public const string DocStop = "0800 03627867";
        public const string EuropeanEmergencyCall = "112";
        public const string FireServices = "122";
        public const string OEAMTC = "120";
        public const string Police = "133";
        public const string Rescue = "144";

        #endregion

        #region Special (emergency) numbers

        public const string ConstructionSiteOmbudsman = "050 000 00001";
        public const string GoDirect = "050 000 00002";
        public const string ServiceCenter = "0800 000 00 000";

        #endregion
    }
}
