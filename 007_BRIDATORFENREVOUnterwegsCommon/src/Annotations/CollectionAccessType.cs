using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Annotations
{
  /// <summary>
  /// Possible types of resulting collection content modification.
  /// </summary>
  [Flags]
  public enum CollectionAccessType
  {
    /// <summary>
    /// No <see cref="T:System.Collections.Generic.ICollection`1" /> content usage is expected.
    /// </summary>
    None = 0,

    /// <summary>
    /// Method only reads collection content.
    /// </summary>
    Read = 1,

    /// <summary>
    /// Method can change collection content.
    /// </summary>
    ModifyExistingContent = 2,

    /// <summary>
    /// Method can change collection content by adding new elements.
    /// </summary>
    UpdatedContent = ModifyExistingContent | 4, // 0x00000006
  }
}
