/*
 * Turns one JSON point-of-interest object into the subclass its "type" value names. The base class
 * carries the shared keys and points Json.NET at PointOfInterestConverter. The converter loads the
 * object, matches "type" against the KnownType subclasses by name, then fills a new instance
 * through a reader copied from the incoming one. Writing through the converter is switched off.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Ioc;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip.PointOfIntereset
{
    /// <summary>
    /// These four KnownType entries are the only subclasses ReadJson can produce; a new subclass
    /// needs an entry here and a PointOfInterestType member spelled like its name.
    /// </summary>
    [JsonConverter(typeof(PointOfInterestConverter))]
    [KnownType(typeof(MotorwayStation))]
    [KnownType(typeof(WebCam))]
    [KnownType(typeof(TruckStop))]
    [KnownType(typeof(ChargingStation))]
    public class PointOfInterest
    {
        /// <summary>
        /// Filled from the same key the converter uses to pick the subclass, through the private
        /// setter that JsonProperty opens to Json.NET.
        /// </summary>
        [JsonProperty("type")]
        public PointOfInterestType Type { get; private set; }

        [JsonProperty("updatetime")]
        public string UpdateTime { get; set; }

        [JsonProperty("checksum")]
        public long? Checksum { get; set; }

        [JsonProperty("gip_link_id")]
        public long? GipLinkId { get; set; }
    }

    public class PointOfInterestConverter : JsonConverter
    {
        /// <summary>
        /// Resolved from the Prism container when the converter is created, so the container must
        /// be set up before the first deserialization.
        /// </summary>
        private readonly ILoggerProxy _logger = IContainerProviderExtensions.Resolve<ILoggerProxy>(ContainerLocator.Container);

        /// <summary>
        /// With CanWrite false, Json.NET serializes these types without the converter and never
        /// calls WriteJson.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }

        /// <summary>
        /// JObject.Load has already consumed the original reader, so Populate runs over a fresh
        /// reader on the loaded object that carries over the culture, date, float and depth
        /// settings.
        /// </summary>
        public static JsonReader CopyReaderForObject(JsonReader reader, JObject jObject)
        {
            JsonReader jObjectReader = jObject.CreateReader();
            jObjectReader.Culture = reader.Culture;
            jObjectReader.DateFormatString = reader.DateFormatString;
            jObjectReader.DateParseHandling = reader.DateParseHandling;
            jObjectReader.DateTimeZoneHandling = reader.DateTimeZoneHandling;
            jObjectReader.FloatParseHandling = reader.FloatParseHandling;
            jObjectReader.MaxDepth = reader.MaxDepth;
            jObjectReader.SupportMultipleContent = reader.SupportMultipleContent;
            return jObjectReader;
        }

        public override bool CanConvert(Type objectType)
        {
            return Attribute.GetCustomAttributes(objectType).Any(v => v is KnownTypeAttribute);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null yields a null reference rather than an instance.
            if (reader.TokenType == JsonToken.Null) { return null; }
            JObject item = JObject.Load(reader);
            JToken typeAsString = item.GetValue("type");
            foreach (KnownTypeAttribute subTypes in Attribute.GetCustomAttributes(objectType).OfType<KnownTypeAttribute>())
            {
                var subType = subTypes.Type;
                if (subType == null || !objectType.IsAssignableFrom(subType)) { continue; }
                // Both sides parse case-insensitively into PointOfInterestType. For example, with
                // "type" equal to "webcam", WebCam matches only if the enum has a member spelled
                // WebCam in any casing. A missing or unparsable "type" fails every candidate.
                if (Enum.TryParse(typeAsString?.ToString(), true, out PointOfInterestType parsedTypAsEnum) && Enum.TryParse<PointOfInterestType>(subType.Name.Replace("Model", ""), true, out PointOfInterestType subTypeAsEnum) && parsedTypAsEnum == subTypeAsEnum)
                {
                    // Needs a public parameterless constructor, which each subclass has
                    // implicitly.
                    var result = Activator.CreateInstance(subType);
                    using (var subReader = CopyReaderForObject(reader, item))
                    {
                        serializer.Populate(subReader, result);
                        return result;
                    }
                }
            }
            // Reached when no candidate matched; the caller gets null, not an exception.
            _logger.Error("Could not serialize to KnownTypes and assign to base class {0} reference", objectType.ToString());
            return null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
        }
    }
}
