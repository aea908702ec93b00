/*
 * Reply to writing a push definition; both the action and the numeric definition id are nullable,
 * staying null when missing.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.EmergencyInfo.Models;
using Newtonsoft.Json;
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odin.Models
{
  public class PushWriteResponse
  {
    [JsonProperty("action")]
    public string? Action { get; set; }

    [JsonProperty("definition_id")]
    public int? DefinitionId { get; set; }
  }
}
