/*
 * Relative push backend paths; the highway variant carries a version segment, and delete calls
 * append "/{pushId}/{definitionId}" to either.
 */
using Microsoft.EntityFrameworkCore;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odin
{
  public class OdinServiceMethods
  {
    public static readonly string HighwayPushDefinition = "pushdefinition/v3";

    public static readonly string PushDefinition = "pushdefinition";

    public static readonly string RegisterDevice = "push/install";
  }
}
