using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Annotations
{
  /// <summary>Specify what is considered to be used implicitly.</summary>
  [Flags]
  public enum ImplicitUseTargetFlags
  {
    /// <summary>Only entity marked with attribute is considered used.</summary>
    Default = Itself, // 0x00000001
    /// <summary>Only entity marked with attribute is considered used.</summary>
    Itself = 1,
    /// <summary>Members of entity marked with attribute are considered used.</summary>
    Members = 2,
    /// <summary>Inherited entities are considered used.</summary>
    WithInheritors = 4,
    /// <summary>Entity marked with attribute and bridator members are considered used.</summary>
    WithMembers = Members | Itself, // 0x00000003
  }
}
