using Newtonsoft.Json;
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    /// <summary>
    /// Deserialized from the park-and-ride feed by Newtonsoft.Json. All fields except UpdateTime
    /// are nullable or reference types, so a key that is missing or null in the JSON leaves them
    /// null and does not fail.
    /// </summary>
    public class ParkAndDrive {
        // Abfahrtsverbund
        [JsonProperty("abm")]
        public string Abm { get; set; }

        // Erhalter, Betreiber Ast - betriebliche Erhaltung
        [JsonProperty("betriebliche_erhaltung")]
        public string BetrieblicheErhaltung { get; set; }


        // Kategorie "Park&Ride"
        [JsonProperty("category")]
        public string Category { get; set; }


        // Quersumme
        [JsonProperty("checksum")]
        public int? Checksum { get; set; }


        // Country Code
        [JsonProperty("country")]
        public string Country { get; set; }


        // Fahrtrichtung des Bauwerkes, nummerischer Wert
        [JsonProperty("direction")]
        public int? Direction { get; set; }


        // Fahrtrichtung des Bauwerkes, beschreibender Wert
        [JsonProperty("direction_txt")]
        public string DirectionText { get; set; }


        // das Parkplatz wurde im Zuge des P&R Ausbaus mit überdachter Fahrradabstellfläche versehen
        [JsonProperty("fahrradabstellflaeche")]
        public bool? Fahrradabstellflaeche { get; set; }


        // Gesellschaft im Betrieb
        [JsonProperty("gesellschaft_betrieb")]
        public string GesellschaftBetrieb { get; set; }


        // gibt an, ob an der P&R Anlage eine Haltestelle liegt.
        [JsonProperty("haltestelle")]
        public bool? Haltestelle { get; set; }


        // Routenplannerhaltestelle Id im Verbund
        [JsonProperty("haltestelle_id_routenplaner")]
        public string HaltestelleIdRoutenplaner { get; set; }


        // Ist das Bauwerk öffentlich zugänglich
        [JsonProperty("handycap_accessible")]
        public string HandycapAccessible { get; set; }


        // Internetterminal vorhanden
        [JsonProperty("internetterminal")]
        public bool? Internetterminal { get; set; }


        // KM des Bauwerkes Wert aus Schlüsselkilometerrechnung Abfahrtsdaten
        [JsonProperty("km")]
        public double? Km { get; set; }


        // WGS84-Breitengrad (Y-Wert), WGS84
        [JsonProperty("latitude")]
        public double? Latitude { get; set; }


        // WGS84-Längengrad (X-Wert), WGS84
        [JsonProperty("longitude")]
        public double? Longitude { get; set; }


        // Namen des Bauwerkes
        [JsonProperty("name")]
        public string Name { get; set; }


        // Anzahl der vorhandenen Abstellflächen
        [JsonProperty("number_parking_places")]
        public int? NumberParkingPlaces { get; set; }


        // eindeutige Identifizierung Park&Ride-Anlage
        [JsonProperty("park_id")]
        public string ParkId { get; set; }


        // Nummer der FENREVO-Region
        [JsonProperty("region")]
        public string Region { get; set; }


        // Schlüsselnummer Strecke
        [JsonProperty("road")]
        public string Road { get; set; }


        // die eindeutige Identifizierung einer Ast-Strecke
        [JsonProperty("road_id")]
        public int? RoadId { get; set; }


        // Strassenname
        [JsonProperty("roadname")]
        public string Roadname { get; set; }


        // allgemeiner Status des Bauwerkes, codiert analog zu Standardsymbole der Routenplanung. 300 = Bauwerk in Betrieb, 205 = Bauwerk gesperrt oder Behinderung auf Park&Drive-Anlage, 109 = Bauwerk teilweise gesperrt, 101 = Informationssymbole
        [JsonProperty("status")]
        public string Status { get; set; }


        // Details zum Status des Bauwerkes zB Parkplatz im Bau, Parkverbot oder sonstige Anmerkungen zum Status des Bauwerkes
        [JsonProperty("status_detail")]
        public string StatusDetail { get; set; }


        // Zeitpunkt der letzten Aktualisierung
        [JsonProperty("updatetime")]
        public DateTime UpdateTime { get; set; }



        // WLAN-Zugang vorhanden
        [JsonProperty("wlan")]
        public bool? Wlan { get; set; }
    }
}
