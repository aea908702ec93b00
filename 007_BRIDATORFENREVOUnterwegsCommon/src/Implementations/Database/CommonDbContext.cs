/*
 * Maps the road-traffic data set to Entity Framework Core tables and configures their keys and
 * relationships. Parking infos, traffic messages, construction sites, web cams, junctions and
 * park-and-drive entries each point at a road through the road's ExternalId, not its primary key.
 * Charging points are deleted with their station, and road sections with their route.
 * OnModelCreating applies this mapping through the static CreateModel and then hands the same
 * builder to the base context.
 */
using Microsoft.EntityFrameworkCore;

using BRIDATOR.FENREVO.CommonLibraries.Database.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database
{
    public class CommonDbContext : BaseDbContext
    {
        public DbSet<RouteTripInfoEntity> RouteTripInfos { get; set; }
        public DbSet<RoadModel> Roads { get; set; }
        public DbSet<DestinationEntity> Destinations { get; set; }
        public DbSet<ParkAndDriveEntity> ParkAndRide { get; set; }
        public DbSet<RouteEntity> Routes { get; set; }
        public DbSet<RoadSectionEntity> RoadSections { get; set; }
        public DbSet<ParkingInfoEntity> ParkingInfos { get; set; }
        public DbSet<WebCamModel> WebCameras { get; set; }
        public DbSet<TrafficMessageEntity> TrafficMessages { get; set; }
        public DbSet<ConstructionSiteEntity> ConstructionSites { get; set; }
        public DbSet<NewsEntity> News { get; set; }
        public DbSet<LastModifiedTokensEntity> LastModificationTokens { get; set; }
        public DbSet<EChargingStationEntity> EChargingStations { get; set; }
        public DbSet<SalesLocationEntity> SalesLocations { get; set; }
        public DbSet<JunctionEntity> Junctions { get; set; }
        public DbSet<UserInfoEntity> UserInfo { get; set; }
        public DbSet<HomeBlockItemModel> HomeBlocks { get; set; }

        /// <summary>
        /// Public and static, so this mapping can be applied to any ModelBuilder, not only from
        /// OnModelCreating on this context.
        /// </summary>
        public static void CreateModel(ModelBuilder modelBuilder)
        {
            // Roads are matched by ExternalId in the relationships below, so this index keeps each
            // ExternalId unique and usable as a principal key.
            modelBuilder.Entity<RoadModel>()
                .HasIndex(r => r.ExternalId)
                .IsUnique(true);

            // The foreign key holds a road ExternalId. With ClientSetNull, deleting a road nulls
            // RoadExternalId only on parking infos the context is tracking, and the database does
            // not change other rows.
            modelBuilder.Entity<ParkingInfoEntity>()
                .HasOne<RoadModel>(pi => pi.Road)
                .WithMany()
                .HasForeignKey(pi => pi.RoadExternalId)
                .HasPrincipalKey(r => r.ExternalId)
                .OnDelete(DeleteBehavior.ClientSetNull);

            // Traffic messages use the same road link and delete rule as parking infos.
            modelBuilder.Entity<TrafficMessageEntity>()
                .HasOne<RoadModel>(t => t.Road)
                .WithMany()
                .HasForeignKey(t => t.RoadExternalId)
                .HasPrincipalKey(r => r.ExternalId)
                .OnDelete(DeleteBehavior.ClientSetNull);

            // Construction sites link to roads the same way, and GetAllAsync in
            // ConstructionSiteDbService loads this Road navigation.
            modelBuilder.Entity<ConstructionSiteEntity>()
                .HasOne<RoadModel>(cs => cs.Road)
                .WithMany()
                .HasForeignKey(cs => cs.RoadExternalId)
                .HasPrincipalKey(r => r.ExternalId)
                .OnDelete(DeleteBehavior.ClientSetNull);

            // Web cams link to roads the same way as the other road-bound entities.
            modelBuilder.Entity<WebCamModel>()
                 .HasOne<RoadModel>(wc => wc.Road)
                 .WithMany()
                 .HasForeignKey(wc => wc.RoadExternalId)
                 .HasPrincipalKey(r => r.ExternalId)
                 .OnDelete(DeleteBehavior.ClientSetNull);

            // Charging points belong to their station: deleting a station cascades to bridator points,
            // matched by UniqueId.
            modelBuilder.Entity<ChargingPointEntity>()
                .HasOne(cp => cp.EChargingStation)
                .WithMany(e => e.ChargingPoints)
                .HasForeignKey(cp => cp.EChargingStationUniqueId)
                .HasPrincipalKey(e => e.UniqueId)
                .OnDelete(DeleteBehavior.Cascade);

            // Charging points use UniqueId as their principal key, so it is kept unique here.
            modelBuilder.Entity<EChargingStationEntity>()
                .HasIndex(e => e.UniqueId)
                .IsUnique(true);

            // Junctions use the same road link and delete rule as parking infos.
            modelBuilder.Entity<JunctionEntity>()
                .HasOne<RoadModel>(pi => pi.Road)
                .WithMany()
                .HasForeignKey(pi => pi.RoadExternalId)
                .HasPrincipalKey(r => r.ExternalId)
                .OnDelete(DeleteBehavior.ClientSetNull);

            modelBuilder.Entity<DestinationEntity>()
                .HasIndex(d => d.ExternalId)
                .IsUnique(true);

            modelBuilder.Entity<RouteEntity>()
                .HasIndex(r => r.ExternalId)
                .IsUnique(true);

            // The foreign key property is named RoadId, but because the principal key is
            // ExternalId it holds the road's ExternalId, not the road's Id.
            modelBuilder.Entity<ParkAndDriveEntity>()
                 .HasOne<RoadModel>(pnr => pnr.Road)
                 .WithMany()
                 .HasForeignKey(pi => pi.RoadId)
                 .HasPrincipalKey(r => r.ExternalId)
                 .OnDelete(DeleteBehavior.ClientSetNull);

            // Unlike roads, road sections join their route by the route's Id. Deleting a route
            // also deletes its sections.
            modelBuilder.Entity<RoadSectionEntity>()
                .HasOne<RouteEntity>(pnr => pnr.Route)
                .WithMany(r => r.RoadSections)
                .HasForeignKey(s => s.RouteId)
                .HasPrincipalKey(r => r.Id)
                .OnDelete(DeleteBehavior.Cascade);
        }


        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            #region model

            // The local mapping runs first and the base context's configuration afterwards, on the
            // same builder.
            CreateModel(modelBuilder);

            #endregion

            base.OnModelCreating(modelBuilder);
        }
    }
}
