// Stands in for EFCore.BulkExtensions' DbContext bulk calls: each call is one EF Core SaveChanges over exactly the given rows, which stay untracked afterwards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace EFCore.BulkExtensions
{
    /// <summary>
    /// Bulk writes on a <see cref="DbContext"/>. Only the given rows are written (not their related
    /// rows), each call in one SaveChanges of its own, and the rows are not tracked afterwards.
    /// </summary>
    public static class DbContextBulkExtensions
    {
        /// <summary>Inserts the rows, in list order.</summary>
        public static Task BulkInsertAsync<T>(this DbContext context, IList<T> entities, CancellationToken cancellationToken = default) where T : class =>
            WriteAsync(context, entities, EntityState.Added, EntityState.Added, cancellationToken);

        /// <summary>Updates the rows that exist; rows missing from the table are skipped.</summary>
        public static Task BulkUpdateAsync<T>(this DbContext context, IList<T> entities, CancellationToken cancellationToken = default) where T : class =>
            WriteAsync(context, entities, EntityState.Modified, EntityState.Detached, cancellationToken);

        /// <summary>Updates the rows that exist and inserts the others.</summary>
        public static Task BulkInsertOrUpdateAsync<T>(this DbContext context, IList<T> entities, CancellationToken cancellationToken = default) where T : class =>
            WriteAsync(context, entities, EntityState.Modified, EntityState.Added, cancellationToken);

        /// <summary>Deletes the rows that exist.</summary>
        public static Task BulkDeleteAsync<T>(this DbContext context, IList<T> entities, CancellationToken cancellationToken = default) where T : class =>
            WriteAsync(context, entities, EntityState.Deleted, EntityState.Detached, cancellationToken);

        /// <summary>
        /// Gives each row <paramref name="whenExists"/> or <paramref name="whenMissing"/> by whether its
        /// key is in the table (Detached: left out), saves once and detaches the rows again. Navigations are not followed, so related rows are not written.
        /// </summary>
        private static async Task WriteAsync<T>(DbContext context, IList<T> entities, EntityState whenExists, EntityState whenMissing, CancellationToken cancellationToken) where T : class
        {
            var autoDetect = context.ChangeTracker.AutoDetectChangesEnabled;
            var entries = new List<Microsoft.EntityFrameworkCore.ChangeTracking.EntityEntry<T>>();
            try
            {
                context.ChangeTracker.AutoDetectChangesEnabled = false;
                foreach (var entity in entities)
                {
                    var entry = context.Entry(entity);
                    var target = whenExists == whenMissing || await ExistsAsync(context, entry, cancellationToken) ? whenExists : whenMissing;
                    if (target != EntityState.Detached)
                    {
                        entry.State = target;
                        entries.Add(entry);
                    }
                }

                await context.SaveChangesAsync(cancellationToken);
            }
            finally
            {
                foreach (var entry in entries)
                {
                    entry.State = EntityState.Detached;
                }

                context.ChangeTracker.AutoDetectChangesEnabled = autoDetect;
            }
        }

        /// <summary>Whether a row with the entity's primary key is in the table.</summary>
        private static Task<bool> ExistsAsync<T>(DbContext context, Microsoft.EntityFrameworkCore.ChangeTracking.EntityEntry<T> entry, CancellationToken cancellationToken) where T : class
        {
            var row = Expression.Parameter(typeof(T), "row");
            Expression match = null;
            foreach (var key in entry.Metadata.FindPrimaryKey().Properties)
            {
                var value = entry.Property(key.Name).CurrentValue;
                var column = Expression.Call(typeof(EF), nameof(EF.Property), new[] { key.ClrType }, row, Expression.Constant(key.Name));
                var equal = Expression.Equal(column, Expression.Constant(value, key.ClrType));
                match = match is null ? equal : Expression.AndAlso(match, equal);
            }

            return context.Set<T>().AsNoTracking().AnyAsync(Expression.Lambda<Func<T, bool>>(match, row), cancellationToken);
        }
    }
}
