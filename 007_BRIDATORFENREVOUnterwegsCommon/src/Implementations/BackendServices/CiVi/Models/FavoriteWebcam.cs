/*
 * A favorite webcam is identified only by its id string in CiVi JSON.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.CiVi.Models
{
    public class FavoriteWebcam
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
    }
}
