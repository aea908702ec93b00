using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Annotations
{
  /// <summary>
  /// Specifies the kinds of implicit use of an entity.
  /// </summary>
  [Flags]
  public enum ImplicitUseKindFlags
  {
    /// <summary>Implicit access, assignment and instantiation with fixed constructor signature.</summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature, // 0x00000007
    /// <summary>Indicates implicit access to a member.</summary>
    Access = 0x00000001,
    /// <summary>Indicates implicit assignment to a member.</summary>
    Assign = 0x00000002,
    /// <summary>
    /// Indicates implicit instantiation of a type with fixed constructor signature.
    /// That means any unused constructor parameters won't be reported as such.
    /// </summary>
    InstantiatedWithFixedConstructorSignature = 0x00000004,
    /// <summary>Indicates implicit instantiation of a type.</summary>
    InstantiatedNoFixedConstructorSignature = 0x00000008,
  }
}
