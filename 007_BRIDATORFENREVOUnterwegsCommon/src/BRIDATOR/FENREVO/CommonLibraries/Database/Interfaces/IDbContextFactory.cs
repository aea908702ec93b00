using BRIDATOR.FENREVO.CommonLibraries.Database.Implementations;

namespace BRIDATOR.FENREVO.CommonLibraries.Database.Interfaces
{
  /// <summary>
  /// Interface definition for a database context factory.
  /// </summary>
  public interface IDbContextFactory<T> where T : BaseDbContext
  {
    /// <summary>
    /// Creates a new database context instance.
    /// </summary>
    /// <returns>A new database context instance.</returns>
    T Create();
  }
}
