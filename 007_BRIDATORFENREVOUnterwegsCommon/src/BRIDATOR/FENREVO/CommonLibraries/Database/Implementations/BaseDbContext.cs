/*
 * Base for SQLite-backed contexts. When no options were supplied from outside, the context opens
 * the database file at StorageHelper's DatabasePath, so StorageHelper must be set before first
 * use.
 */
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace BRIDATOR.FENREVO.CommonLibraries.Database.Implementations
{
    public abstract class BaseDbContext : DbContext
    {
        public IStorageHelper StorageHelper { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Options the caller already configured take precedence and are left untouched.
            if (!optionsBuilder.IsConfigured)
                optionsBuilder.UseSqlite("Data Source=" + StorageHelper?.DatabasePath).EnableDetailedErrors()
                              .EnableSensitiveDataLogging();
        }
    }
}
