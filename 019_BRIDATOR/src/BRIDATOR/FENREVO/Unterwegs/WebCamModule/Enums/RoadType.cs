using System;
using System.ComponentModel;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.Enums
{
    /// <summary>
    /// Roadtypes the webcam service can return
    /// </summary>
    public enum RoadType
    {
        /// <summary>
        /// Unknown Type
        /// </summary>
        Unknown = 99,


        /// <summary>
        /// Motorway
        /// </summary>
        [Description("Autobahn")]
        A = 0,


        /// <summary>
        /// Expressway
        /// </summary>
        [Description("Schnellstraße")]
        S,


        /// <summary>
        /// Road Type B
        /// </summary>
        [Description("Bundesstraße")]
        B,


        /// <summary>
        /// Road Type L
        /// </summary>
        [Description("Landesstraße")]
        L

    }
}
