/*
 * Builds the SQLite schema behind CommonDbContext. Up first creates standalone tables and then the
 * tables whose foreign keys point at them. Charging points hang off E_ChargingStations.UniqueId,
 * and most road-side data hangs off Roads.ExternalId rather than Roads.Id. Destinations point at
 * Junctions, Routes point at two Destinations, and RoadSection points at Routes; the indexes are
 * created once every table exists. EF Core runs Up when this migration is applied and records it
 * under the Migration attribute's id, while the DbContext attribute binds it to CommonDbContext.
 * Down drops tables by name.
 */
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BRIDATOR.FENREVO.Unterwegs.Common.Migrations
{
    [DbContext(typeof(CommonDbContext))]
    [Migration("20220228143652_InitialMigration")]
    public partial class InitialMigration : Migration
    {
        /// <summary>
        /// Creates the tables of the current model (written by the EF Core migrations scaffolder
        /// from CommonDbContext; CommonDbContextModelSnapshot is the matching snapshot).
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each Id column here is INTEGER with the Sqlite:Autoincrement annotation, so SQLite
            // makes it the rowid key with AUTOINCREMENT. New rows get a number above any used
            // before in that table, and the ids of deleted rows are not handed out again. Booleans
            // are stored as INTEGER 0/1 and doubles as REAL. This table comes before
            // ChargingPoints because ChargingPoints' foreign key targets its UniqueId column.
            migrationBuilder.CreateTable(
                name: "E_ChargingStations",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    City = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    FreeParking = table.Column<bool>(type: "INTEGER", nullable: false),
                    GreenEnergy = table.Column<bool>(type: "INTEGER", nullable: false),
                    Label = table.Column<string>(type: "TEXT", nullable: true),
                    Latitude = table.Column<double>(type: "REAL", nullable: false),
                    Longitude = table.Column<double>(type: "REAL", nullable: false),
                    OpeningHoursText = table.Column<string>(type: "TEXT", nullable: true),
                    Organization = table.Column<string>(type: "TEXT", nullable: true),
                    StationId = table.Column<string>(type: "TEXT", nullable: true),
                    Street = table.Column<string>(type: "TEXT", nullable: true),
                    Telephone = table.Column<string>(type: "TEXT", nullable: true),
                    UniqueId = table.Column<int>(type: "INTEGER", nullable: false),
                    Website = table.Column<string>(type: "TEXT", nullable: true),
                    Zip = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Two keys coexist here: Id is the row's own identity, while UniqueId is a
                    // separate int that other tables refer to. The alternate key on UniqueId is
                    // what lets ChargingPoints use that column as a foreign key target.
                    table.PrimaryKey("PK_E_ChargingStations", x => x.Id);
                    // The constraint is part of the CREATE TABLE, so uniqueness holds from the
                    // first insert: a second station with UniqueId 42 is rejected. UniqueId is NOT
                    // NULL, so every station needs a value.
                    table.UniqueConstraint("AK_E_ChargingStations_UniqueId", x => x.UniqueId);
                });

            // HomeBlocks has no foreign keys. Order is a reserved SQL word, but the provider
            // quotes column names in the SQL it generates, so it works as a column name. Order has
            // no unique constraint, so two blocks may share the same order value.
            migrationBuilder.CreateTable(
                name: "HomeBlocks",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IsVisible = table.Column<bool>(type: "INTEGER", nullable: false),
                    Order = table.Column<int>(type: "INTEGER", nullable: false),
                    ResourceName = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The only constraint is the primary key, so the schema itself allows
                    // duplicate ResourceName values and rows with a null ResourceName.
                    table.PrimaryKey("PK_HomeBlocks", x => x.Id);
                });

            // LastModifiedTokens stores a Token string next to a FunctionName, and both columns
            // accept null.
            migrationBuilder.CreateTable(
                name: "LastModifiedTokens",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    FunctionName = table.Column<string>(type: "TEXT", nullable: true),
                    Token = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // No unique constraint or index is put on FunctionName, so the database allows
                    // several rows with the same name. Any one-row-per-name rule has to be kept by
                    // the code that writes this table.
                    table.PrimaryKey("PK_LastModifiedTokens", x => x.Id);
                });

            // PublicationDate is a DateTime held in a TEXT column, because the EF Core SQLite
            // provider stores dates as formatted strings. Sorting on it inside SQL is a string
            // comparison, which follows date order only while every value is written in the same
            // format.
            migrationBuilder.CreateTable(
                name: "News",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    PublicationDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Teaser = table.Column<string>(type: "TEXT", nullable: true),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    UrlImg = table.Column<string>(type: "TEXT", nullable: true),
                    UrlNews = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // News has no foreign keys and no uniqueness beyond Id, so the same title or
                    // URL can be stored more than once.
                    table.PrimaryKey("PK_News", x => x.Id);
                });

            // Roads is the parent of most road-related tables. KmFrom and KmTo are decimals stored
            // as TEXT by the SQLite provider, so the exact digits survive, but a comparison done
            // inside SQLite compares strings: "10.5" sorts before "9.0". ExternalId is a NOT NULL
            // int and is the column other tables link to.
            migrationBuilder.CreateTable(
                name: "Roads",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    BackgroundColorAltSign = table.Column<string>(type: "TEXT", nullable: true),
                    BackgroundColorSign = table.Column<string>(type: "TEXT", nullable: true),
                    BorderColorSign = table.Column<string>(type: "TEXT", nullable: true),
                    CountryCode = table.Column<string>(type: "TEXT", nullable: true),
                    DirectionFromTxt = table.Column<string>(type: "TEXT", nullable: true),
                    DirectionToTxt = table.Column<string>(type: "TEXT", nullable: true),
                    ExternalId = table.Column<int>(type: "INTEGER", nullable: false),
                    FontcolorAltSign = table.Column<string>(type: "TEXT", nullable: true),
                    FontColorSign = table.Column<string>(type: "TEXT", nullable: true),
                    IsHighway = table.Column<bool>(type: "INTEGER", nullable: false),
                    KmFrom = table.Column<decimal>(type: "TEXT", nullable: true),
                    KmTo = table.Column<decimal>(type: "TEXT", nullable: true),
                    ParentRoadId = table.Column<int>(type: "INTEGER", nullable: true),
                    RoadLongTxt = table.Column<string>(type: "TEXT", nullable: true),
                    RoadShortTxt = table.Column<string>(type: "TEXT", nullable: true),
                    RoadTxt = table.Column<string>(type: "TEXT", nullable: true),
                    ShapeSign = table.Column<string>(type: "TEXT", nullable: true),
                    SortOrder = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // ConstructionSites, Junctions, ParkAndDrive, ParkingInfos, TrafficMessages
                    // and WebCameras all point their road foreign key at ExternalId rather than at
                    // Id. A road therefore keeps the same linking value whatever Id SQLite assigns
                    // it.
                    table.PrimaryKey("PK_Roads", x => x.Id);
                    // Because the alternate key sits on ExternalId, inserting a road whose
                    // ExternalId already exists fails; a second row with ExternalId 7 is rejected.
                    table.UniqueConstraint("AK_Roads_ExternalId", x => x.ExternalId);
                });

            // RouteTripInfos has no foreign key. RouteExtrernalId is a plain TEXT column that the
            // database does not check against any other table. DelayMinutes and Minutes are NOT
            // NULL, so every row carries both numbers, and null cannot stand for an unknown delay.
            migrationBuilder.CreateTable(
                name: "RouteTripInfos",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DelayIcon = table.Column<string>(type: "TEXT", nullable: true),
                    DelayMinutes = table.Column<int>(type: "INTEGER", nullable: false),
                    IsRouteDelayed = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsSameRoute = table.Column<bool>(type: "INTEGER", nullable: false),
                    Minutes = table.Column<int>(type: "INTEGER", nullable: false),
                    RouteExtrernalId = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RouteTripInfos", x => x.Id);
                });

            // SalesLocations stands alone. RegionIds is a single TEXT column, so several region
            // ids would share one string whose format the schema does not fix. Updatetime is TEXT
            // rather than DateTime.
            migrationBuilder.CreateTable(
                name: "SalesLocations",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    City = table.Column<string>(type: "TEXT", nullable: true),
                    Fax = table.Column<string>(type: "TEXT", nullable: true),
                    HasDivi = table.Column<bool>(type: "INTEGER", nullable: false),
                    HasGo = table.Column<bool>(type: "INTEGER", nullable: false),
                    HasVignette = table.Column<bool>(type: "INTEGER", nullable: false),
                    Latitude = table.Column<double>(type: "REAL", nullable: false),
                    Longitude = table.Column<double>(type: "REAL", nullable: false),
                    OpeningHoursText = table.Column<string>(type: "TEXT", nullable: true),
                    Phone = table.Column<string>(type: "TEXT", nullable: true),
                    PhotoUrl = table.Column<string>(type: "TEXT", nullable: true),
                    PosName = table.Column<string>(type: "TEXT", nullable: true),
                    RegionIds = table.Column<string>(type: "TEXT", nullable: true),
                    Street = table.Column<string>(type: "TEXT", nullable: true),
                    Updatetime = table.Column<string>(type: "TEXT", nullable: true),
                    Zip = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // Zip is an INTEGER NOT NULL here, unlike the TEXT Zip of E_ChargingStations,
                    // so its value is held as a number. HasDivi, HasGo and HasVignette are NOT
                    // NULL 0/1 flags.
                    table.PrimaryKey("PK_SalesLocations", x => x.Id);
                });

            // UserInfo has no foreign keys. The Current* position columns are nullable, so a row
            // can exist before any location is known, while MapType is a NOT NULL int. POIFilters
            // is a byte array kept as a BLOB, so its content cannot be filtered by SQL.
            migrationBuilder.CreateTable(
                name: "UserInfo",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CurrentAddress = table.Column<string>(type: "TEXT", nullable: true),
                    CurrentLatitude = table.Column<double>(type: "REAL", nullable: true),
                    CurrentLocationId = table.Column<string>(type: "TEXT", nullable: true),
                    CurrentLongitude = table.Column<double>(type: "REAL", nullable: true),
                    DeviceId = table.Column<string>(type: "TEXT", nullable: true),
                    MapType = table.Column<int>(type: "INTEGER", nullable: false),
                    POIFilters = table.Column<byte[]>(type: "BLOB", nullable: true),
                    RegistrationId = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Keyed only by Id, so DeviceId and RegistrationId carry no uniqueness rule
                    // and the schema allows more than one row per device.
                    table.PrimaryKey("PK_UserInfo", x => x.Id);
                });

            // ChargingPoints is created after E_ChargingStations, which its foreign key
            // references. EChargingStationUniqueId holds the station's UniqueId value, not its Id,
            // and is nullable, so a point may exist without a station. CapacityKwh is a NOT NULL
            // REAL.
            migrationBuilder.CreateTable(
                name: "ChargingPoints",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AuthenticationMode = table.Column<string>(type: "TEXT", nullable: true),
                    CapacityKwh = table.Column<double>(type: "REAL", nullable: false),
                    ConnectorType = table.Column<string>(type: "TEXT", nullable: true),
                    EChargingStationUniqueId = table.Column<int>(type: "INTEGER", nullable: true),
                    PoiId = table.Column<string>(type: "TEXT", nullable: true),
                    PoiSource = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ChargingPoints", x => x.Id);
                    // With ReferentialAction.Cascade, deleting a station also deletes every
                    // charging point whose EChargingStationUniqueId equals that station's
                    // UniqueId. Removing the station with UniqueId 42 removes all points carrying
                    // 42, while points holding null belong to no station and are left alone.
                    table.ForeignKey(
                        name: "FK_ChargingPoints_E_ChargingStations_EChargingStationUniqueId",
                        column: x => x.EChargingStationUniqueId,
                        principalTable: "E_ChargingStations",
                        principalColumn: "UniqueId",
                        onDelete: ReferentialAction.Cascade);
                });

            // ConstructionSites links to a road through RoadExternalId, which matches
            // Roads.ExternalId rather than Roads.Id. The Km* distances and their
            // latitude/longitude pairs are NOT NULL REAL columns, so each row carries a start,
            // centre and end point. The phase and roadwork times are TEXT strings, and WebcamIds
            // packs several ids into one TEXT value.
            migrationBuilder.CreateTable(
                name: "ConstructionSites",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    BeginLocationText = table.Column<string>(type: "TEXT", nullable: true),
                    Direction = table.Column<int>(type: "INTEGER", nullable: false),
                    DirectionText = table.Column<string>(type: "TEXT", nullable: true),
                    EndLocationText = table.Column<string>(type: "TEXT", nullable: true),
                    Icon = table.Column<string>(type: "TEXT", nullable: true),
                    ImageMostAffectedSection = table.Column<string>(type: "TEXT", nullable: true),
                    IsCounterDirectionAffected = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsMovingRoadwork = table.Column<bool>(type: "INTEGER", nullable: false),
                    KmCenter = table.Column<double>(type: "REAL", nullable: false),
                    KmCenterLatitude = table.Column<double>(type: "REAL", nullable: false),
                    KmCenterLongitude = table.Column<double>(type: "REAL", nullable: false),
                    KmFrom = table.Column<double>(type: "REAL", nullable: false),
                    KmFromLatitude = table.Column<double>(type: "REAL", nullable: false),
                    KmFromLongitude = table.Column<double>(type: "REAL", nullable: false),
                    KmTo = table.Column<double>(type: "REAL", nullable: false),
                    KmToLatitude = table.Column<double>(type: "REAL", nullable: false),
                    KmToLongitude = table.Column<double>(type: "REAL", nullable: false),
                    PhaseEndTime = table.Column<string>(type: "TEXT", nullable: true),
                    PhaseStartTime = table.Column<string>(type: "TEXT", nullable: true),
                    RampText = table.Column<string>(type: "TEXT", nullable: true),
                    RoadExternalId = table.Column<int>(type: "INTEGER", nullable: true),
                    RoadworkDurationText = table.Column<string>(type: "TEXT", nullable: true),
                    RoadworkEndTime = table.Column<string>(type: "TEXT", nullable: true),
                    RoadworkOnRamp = table.Column<bool>(type: "INTEGER", nullable: false),
                    RoadworkReason = table.Column<string>(type: "TEXT", nullable: true),
                    RoadworkStartTime = table.Column<string>(type: "TEXT", nullable: true),
                    RoadworkText = table.Column<string>(type: "TEXT", nullable: true),
                    SpeedLimit = table.Column<int>(type: "INTEGER", nullable: false),
                    VideoUrl = table.Column<string>(type: "TEXT", nullable: true),
                    WebcamIds = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ConstructionSites", x => x.Id);
                    // No onDelete is given, so this foreign key gets ReferentialAction.NoAction.
                    // While SQLite foreign key enforcement is on, deleting a Roads row that
                    // construction sites still point at is refused instead of cascading. Rows with
                    // a null RoadExternalId are never checked.
                    table.ForeignKey(
                        name: "FK_ConstructionSites_Roads_RoadExternalId",
                        column: x => x.RoadExternalId,
                        principalTable: "Roads",
                        principalColumn: "ExternalId");
                });

            // Junctions is created before Destinations, which references its Id. Direction and
            // Type are NOT NULL ints, and the four Direction*Ramp* columns are separate NOT NULL
            // flags.
            migrationBuilder.CreateTable(
                name: "Junctions",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Direction = table.Column<int>(type: "INTEGER", nullable: false),
                    Direction1RampOff = table.Column<bool>(type: "INTEGER", nullable: false),
                    Direction1RampOn = table.Column<bool>(type: "INTEGER", nullable: false),
                    Direction2RampOff = table.Column<bool>(type: "INTEGER", nullable: false),
                    Direction2RampOn = table.Column<bool>(type: "INTEGER", nullable: false),
                    Km = table.Column<double>(type: "REAL", nullable: false),
                    Latitude = table.Column<double>(type: "REAL", nullable: false),
                    Longitude = table.Column<double>(type: "REAL", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    RoadExternalId = table.Column<int>(type: "INTEGER", nullable: true),
                    Type = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Junctions", x => x.Id);
                    // Same rule as for construction sites: without an onDelete action, a road
                    // cannot be removed while junctions still point at its ExternalId. A junction
                    // with a null RoadExternalId belongs to no road.
                    table.ForeignKey(
                        name: "FK_Junctions_Roads_RoadExternalId",
                        column: x => x.RoadExternalId,
                        principalTable: "Roads",
                        principalColumn: "ExternalId");
                });

            // ParkAndDrive names its road link RoadId, yet it also points at Roads.ExternalId, not
            // Roads.Id. Every column except Id and UpdateTime is nullable, including Latitude,
            // Longitude and Km. UpdateTime is stored as TEXT like the other DateTime values.
            migrationBuilder.CreateTable(
                name: "ParkAndDrive",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Abm = table.Column<string>(type: "TEXT", nullable: true),
                    BetrieblicheErhaltung = table.Column<string>(type: "TEXT", nullable: true),
                    Category = table.Column<string>(type: "TEXT", nullable: true),
                    Checksum = table.Column<int>(type: "INTEGER", nullable: true),
                    Country = table.Column<string>(type: "TEXT", nullable: true),
                    Direction = table.Column<int>(type: "INTEGER", nullable: true),
                    DirectionText = table.Column<string>(type: "TEXT", nullable: true),
                    Fahrradabstellflaeche = table.Column<bool>(type: "INTEGER", nullable: true),
                    GesellschaftBetrieb = table.Column<string>(type: "TEXT", nullable: true),
                    Haltestelle = table.Column<bool>(type: "INTEGER", nullable: true),
                    HaltestelleIdRoutenplaner = table.Column<string>(type: "TEXT", nullable: true),
                    HandycapAccessible = table.Column<string>(type: "TEXT", nullable: true),
                    Internetterminal = table.Column<bool>(type: "INTEGER", nullable: true),
                    Km = table.Column<double>(type: "REAL", nullable: true),
                    Latitude = table.Column<double>(type: "REAL", nullable: true),
                    Longitude = table.Column<double>(type: "REAL", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    NumberParkingPlaces = table.Column<int>(type: "INTEGER", nullable: true),
                    ParkId = table.Column<string>(type: "TEXT", nullable: true),
                    Region = table.Column<string>(type: "TEXT", nullable: true),
                    RoadAbbreviation = table.Column<string>(type: "TEXT", nullable: true),
                    RoadId = table.Column<int>(type: "INTEGER", nullable: true),
                    RoadName = table.Column<string>(type: "TEXT", nullable: true),
                    Status = table.Column<string>(type: "TEXT", nullable: true),
                    StatusDetail = table.Column<string>(type: "TEXT", nullable: true),
                    UpdateTime = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Wlan = table.Column<bool>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ParkAndDrive", x => x.Id);
                    // RoadId holds a road's ExternalId value: for a road with Id 3 and ExternalId
                    // 1001, the matching park-and-drive rows carry 1001. Without an onDelete
                    // action, that road cannot be deleted while such rows exist.
                    table.ForeignKey(
                        name: "FK_ParkAndDrive_Roads_RoadId",
                        column: x => x.RoadId,
                        principalTable: "Roads",
                        principalColumn: "ExternalId");
                });

            // ParkingInfos keeps most service details in nullable columns, so a null flag reads as
            // unknown rather than false. Km, Latitude and Longitude are NOT NULL. The
            // ParkingSpaces* and Electric*_Kw values are nullable INTEGER longs, and Direction is
            // a long here while other road tables use int.
            migrationBuilder.CreateTable(
                name: "ParkingInfos",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Address = table.Column<string>(type: "TEXT", nullable: true),
                    Atm = table.Column<bool>(type: "INTEGER", nullable: true),
                    City = table.Column<string>(type: "TEXT", nullable: true),
                    CoachFriendly = table.Column<bool>(type: "INTEGER", nullable: true),
                    Country = table.Column<string>(type: "TEXT", nullable: true),
                    Defibrillator = table.Column<bool>(type: "INTEGER", nullable: true),
                    Direction = table.Column<long>(type: "INTEGER", nullable: true),
                    DirectionTxt = table.Column<string>(type: "TEXT", nullable: true),
                    Electric = table.Column<bool>(type: "INTEGER", nullable: true),
                    Electric50_Kw = table.Column<long>(type: "INTEGER", nullable: true),
                    ElectricAbove50_Kw = table.Column<long>(type: "INTEGER", nullable: true),
                    ElectricComment = table.Column<string>(type: "TEXT", nullable: true),
                    EmergencyInfo = table.Column<string>(type: "TEXT", nullable: true),
                    FastfoodHours = table.Column<string>(type: "TEXT", nullable: true),
                    FastfoodName = table.Column<string>(type: "TEXT", nullable: true),
                    FastfoodStatus = table.Column<bool>(type: "INTEGER", nullable: true),
                    FastfoodUrlImg = table.Column<string>(type: "TEXT", nullable: true),
                    FoodHours = table.Column<string>(type: "TEXT", nullable: true),
                    FoodName = table.Column<string>(type: "TEXT", nullable: true),
                    FoodStatus = table.Column<bool>(type: "INTEGER", nullable: true),
                    FoodUrlImg = table.Column<string>(type: "TEXT", nullable: true),
                    GasolineHours = table.Column<string>(type: "TEXT", nullable: true),
                    GasolineName = table.Column<string>(type: "TEXT", nullable: true),
                    GasolineStatus = table.Column<bool>(type: "INTEGER", nullable: true),
                    GasolineUrlImg = table.Column<string>(type: "TEXT", nullable: true),
                    GeneralStatus = table.Column<string>(type: "TEXT", nullable: true),
                    HandicapAccessible = table.Column<bool>(type: "INTEGER", nullable: true),
                    HighwayMaintenance = table.Column<string>(type: "TEXT", nullable: true),
                    HotelHours = table.Column<string>(type: "TEXT", nullable: true),
                    HotelName = table.Column<string>(type: "TEXT", nullable: true),
                    HotelStatus = table.Column<bool>(type: "INTEGER", nullable: true),
                    ImageSource = table.Column<string>(type: "TEXT", nullable: true),
                    Internetterminal = table.Column<bool>(type: "INTEGER", nullable: true),
                    Km = table.Column<double>(type: "REAL", nullable: false),
                    Latitude = table.Column<double>(type: "REAL", nullable: false),
                    Longitude = table.Column<double>(type: "REAL", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    ParkingImage = table.Column<string>(type: "TEXT", nullable: true),
                    ParkingRecordId = table.Column<string>(type: "TEXT", nullable: true),
                    ParkingSpacesCar = table.Column<long>(type: "INTEGER", nullable: true),
                    ParkingSpacesTruck = table.Column<long>(type: "INTEGER", nullable: true),
                    Playground = table.Column<bool>(type: "INTEGER", nullable: true),
                    PostalCode = table.Column<string>(type: "TEXT", nullable: true),
                    RoadExternalId = table.Column<int>(type: "INTEGER", nullable: true),
                    ServiceId = table.Column<string>(type: "TEXT", nullable: true),
                    ShopHours = table.Column<string>(type: "TEXT", nullable: true),
                    ShopName = table.Column<string>(type: "TEXT", nullable: true),
                    ShopStatus = table.Column<bool>(type: "INTEGER", nullable: true),
                    ShopUrlImg = table.Column<string>(type: "TEXT", nullable: true),
                    Shower = table.Column<bool>(type: "INTEGER", nullable: true),
                    Source = table.Column<string>(type: "TEXT", nullable: true),
                    Toilet = table.Column<bool>(type: "INTEGER", nullable: true),
                    Type = table.Column<string>(type: "TEXT", nullable: true),
                    Webcams = table.Column<string>(type: "TEXT", nullable: true),
                    Wifi = table.Column<bool>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ParkingInfos", x => x.Id);
                    // Links to Roads.ExternalId through RoadExternalId with no cascading delete,
                    // like the other road-side tables, so parking rows must be removed or unlinked
                    // before their road goes.
                    table.ForeignKey(
                        name: "FK_ParkingInfos_Roads_RoadExternalId",
                        column: x => x.RoadExternalId,
                        principalTable: "Roads",
                        principalColumn: "ExternalId");
                });

            // TrafficMessages keeps AmId, AmVersion, EventAmId and PrognosisDuration as NOT NULL
            // longs. No unique constraint covers AmId or MessageId, so the schema allows repeated
            // values there. Direction is TEXT here, and UpdateTime and ValidityFrom are strings
            // rather than DateTime columns.
            migrationBuilder.CreateTable(
                name: "TrafficMessages",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AmId = table.Column<long>(type: "INTEGER", nullable: false),
                    AmVersion = table.Column<long>(type: "INTEGER", nullable: false),
                    Direction = table.Column<string>(type: "TEXT", nullable: true),
                    DirectionTxt = table.Column<string>(type: "TEXT", nullable: true),
                    DiversionTxt = table.Column<string>(type: "TEXT", nullable: true),
                    EventAmId = table.Column<long>(type: "INTEGER", nullable: false),
                    EventTxt = table.Column<string>(type: "TEXT", nullable: true),
                    Icon = table.Column<string>(type: "TEXT", nullable: true),
                    ImpactPrimaryTxt = table.Column<string>(type: "TEXT", nullable: true),
                    ImpactSecondaryTxt = table.Column<string>(type: "TEXT", nullable: true),
                    IsTotalClosure = table.Column<bool>(type: "INTEGER", nullable: false),
                    KmFrom = table.Column<double>(type: "REAL", nullable: false),
                    KmFromLatitude = table.Column<double>(type: "REAL", nullable: false),
                    KmFromLongitude = table.Column<double>(type: "REAL", nullable: false),
                    KmTo = table.Column<double>(type: "REAL", nullable: false),
                    KmToLatitude = table.Column<double>(type: "REAL", nullable: false),
                    KmToLongitude = table.Column<double>(type: "REAL", nullable: false),
                    KmTxt = table.Column<string>(type: "TEXT", nullable: true),
                    MessageId = table.Column<string>(type: "TEXT", nullable: true),
                    MessageTxt = table.Column<string>(type: "TEXT", nullable: true),
                    PrognosisDuration = table.Column<long>(type: "INTEGER", nullable: false),
                    RecommendationTxt = table.Column<string>(type: "TEXT", nullable: true),
                    ReroutingTxt = table.Column<string>(type: "TEXT", nullable: true),
                    RoadExternalId = table.Column<int>(type: "INTEGER", nullable: true),
                    Source = table.Column<string>(type: "TEXT", nullable: true),
                    TunnelClosureTxt = table.Column<string>(type: "TEXT", nullable: true),
                    TypeEvent = table.Column<string>(type: "TEXT", nullable: true),
                    TypeEventDetails = table.Column<string>(type: "TEXT", nullable: true),
                    UpdateTime = table.Column<string>(type: "TEXT", nullable: true),
                    ValidityFrom = table.Column<string>(type: "TEXT", nullable: true),
                    WebcamIds = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TrafficMessages", x => x.Id);
                    // Without onDelete the link to Roads.ExternalId is NO ACTION. Messages must be
                    // deleted or set to a null RoadExternalId before their road can be deleted.
                    table.ForeignKey(
                        name: "FK_TrafficMessages_Roads_RoadExternalId",
                        column: x => x.RoadExternalId,
                        principalTable: "Roads",
                        principalColumn: "ExternalId");
                });

            // WebCameras is the one table whose primary key is a caller-supplied string, WcsId, so
            // inserts must provide it and no autoincrement applies. Every TEXT column here is NOT
            // NULL. ImageHeight, ImageWidth and Kilometers are decimals stored as TEXT, while
            // Height and Width are ints.
            migrationBuilder.CreateTable(
                name: "WebCameras",
                columns: table => new
                {
                    WcsId = table.Column<string>(type: "TEXT", nullable: false),
                    Direction = table.Column<string>(type: "TEXT", nullable: false),
                    Height = table.Column<int>(type: "INTEGER", nullable: false),
                    ImageHeight = table.Column<decimal>(type: "TEXT", nullable: false),
                    ImageUrl = table.Column<string>(type: "TEXT", nullable: false),
                    ImageWidth = table.Column<decimal>(type: "TEXT", nullable: false),
                    IsFavorite = table.Column<bool>(type: "INTEGER", nullable: false),
                    Kilometers = table.Column<decimal>(type: "TEXT", nullable: false),
                    Latitude = table.Column<double>(type: "REAL", nullable: false),
                    Longitude = table.Column<double>(type: "REAL", nullable: false),
                    RoadExternalId = table.Column<int>(type: "INTEGER", nullable: true),
                    StreamUrl = table.Column<string>(type: "TEXT", nullable: false),
                    Text = table.Column<string>(type: "TEXT", nullable: false),
                    Width = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The key is on WcsId, so two cameras with the same WcsId cannot coexist, and
                    // saving a camera again under its WcsId is an update of that row rather than a
                    // new one.
                    table.PrimaryKey("PK_WebCameras", x => x.WcsId);
                    // Cameras link to Roads.ExternalId like the other road-side tables, with the
                    // same NO ACTION rule when a road is deleted.
                    table.ForeignKey(
                        name: "FK_WebCameras_Roads_RoadExternalId",
                        column: x => x.RoadExternalId,
                        principalTable: "Roads",
                        principalColumn: "ExternalId");
                });

            // Destinations is created after Junctions, whose Id its JunctionId column references.
            // ExternalId is nullable TEXT with a unique index added below. Latitude, Longitude,
            // Type and UsageTimestamp are NOT NULL, and UsageTimestamp is stored as TEXT.
            migrationBuilder.CreateTable(
                name: "Destinations",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Address = table.Column<string>(type: "TEXT", nullable: true),
                    DestinationId = table.Column<string>(type: "TEXT", nullable: true),
                    ExternalId = table.Column<string>(type: "TEXT", nullable: true),
                    IconColor = table.Column<string>(type: "TEXT", nullable: true),
                    ImageSource = table.Column<string>(type: "TEXT", nullable: true),
                    JunctionId = table.Column<long>(type: "INTEGER", nullable: true),
                    Latitude = table.Column<double>(type: "REAL", nullable: false),
                    LocationId = table.Column<string>(type: "TEXT", nullable: true),
                    Longitude = table.Column<double>(type: "REAL", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Type = table.Column<int>(type: "INTEGER", nullable: false),
                    UsageTimestamp = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Destinations", x => x.Id);
                    // The Junctions foreign key has no onDelete, so a junction still referenced by
                    // a destination cannot be deleted while enforcement is on. A destination with
                    // a null JunctionId is not tied to any junction.
                    table.ForeignKey(
                        name: "FK_Destinations_Junctions_JunctionId",
                        column: x => x.JunctionId,
                        principalTable: "Junctions",
                        principalColumn: "Id");
                });

            // Routes is created after Destinations because both DestinationFromId and
            // DestinationToId reference Destinations.Id. OriginalCoordinatesJson keeps coordinates
            // as one JSON string, TravelType is a NOT NULL int, and ExternalId gets a unique index
            // below.
            migrationBuilder.CreateTable(
                name: "Routes",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DestinationFromId = table.Column<long>(type: "INTEGER", nullable: true),
                    DestinationToId = table.Column<long>(type: "INTEGER", nullable: true),
                    ExternalId = table.Column<string>(type: "TEXT", nullable: true),
                    IsDataFromBackendAvailable = table.Column<bool>(type: "INTEGER", nullable: false),
                    OriginalCoordinatesJson = table.Column<string>(type: "TEXT", nullable: true),
                    TravelType = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Routes", x => x.Id);
                    // Two separate foreign keys point at the same Destinations table, one for each
                    // end of the route. Both columns are nullable, so a route may lack either end,
                    // and the schema does not stop From and To from naming the same destination.
                    table.ForeignKey(
                        name: "FK_Routes_Destinations_DestinationFromId",
                        column: x => x.DestinationFromId,
                        principalTable: "Destinations",
                        principalColumn: "Id");
                    // Neither key has onDelete, so a destination used as the start or end of any
                    // route cannot be deleted until those routes are removed or unlinked.
                    table.ForeignKey(
                        name: "FK_Routes_Destinations_DestinationToId",
                        column: x => x.DestinationToId,
                        principalTable: "Destinations",
                        principalColumn: "Id");
                });

            // RoadSection is created last because it references Routes. RoadName and Direction are
            // free text rather than links to Roads, while FromKm and ToKm are NOT NULL REAL
            // distances.
            migrationBuilder.CreateTable(
                name: "RoadSection",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    RoadName = table.Column<string>(type: "TEXT", nullable: true),
                    Direction = table.Column<string>(type: "TEXT", nullable: true),
                    FromKm = table.Column<double>(type: "REAL", nullable: false),
                    ToKm = table.Column<double>(type: "REAL", nullable: false),
                    RouteId = table.Column<long>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RoadSection", x => x.Id);
                    // Cascade means deleting a route deletes its sections with it: removing route
                    // 5 removes every RoadSection whose RouteId is 5. Sections with a null RouteId
                    // are left alone.
                    table.ForeignKey(
                        name: "FK_RoadSection_Routes_RouteId",
                        column: x => x.RouteId,
                        principalTable: "Routes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Indexes are created only after all tables exist. This one covers the ChargingPoints
            // foreign key, so finding a station's points, or cascading a station delete, reads
            // matching rows without scanning the table.
            migrationBuilder.CreateIndex(
                name: "IX_ChargingPoints_EChargingStationUniqueId",
                table: "ChargingPoints",
                column: "EChargingStationUniqueId");

            // Non-unique, since many construction sites may share one road's ExternalId. It speeds
            // up lookups of a road's sites and the NO ACTION check when a road is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_ConstructionSites_RoadExternalId",
                table: "ConstructionSites",
                column: "RoadExternalId");

            // Unique index on a nullable column. SQLite treats NULLs as distinct in unique
            // indexes, so any number of destinations may have a null ExternalId, but two rows with
            // the same non-null value, such as "abc", are rejected.
            migrationBuilder.CreateIndex(
                name: "IX_Destinations_ExternalId",
                table: "Destinations",
                column: "ExternalId",
                unique: true);

            // Covers the Junctions foreign key, so the destinations of a junction are found
            // without a table scan.
            migrationBuilder.CreateIndex(
                name: "IX_Destinations_JunctionId",
                table: "Destinations",
                column: "JunctionId");

            // Adds a named unique index on the same column that the alternate key already covers;
            // either of them rejects a repeated UniqueId.
            migrationBuilder.CreateIndex(
                name: "IX_E_ChargingStations_UniqueId",
                table: "E_ChargingStations",
                column: "UniqueId",
                unique: true);

            // Indexes the Junctions road link for lookups of a road's junctions and for the check
            // made when a road is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Junctions_RoadExternalId",
                table: "Junctions",
                column: "RoadExternalId");

            // Indexes ParkAndDrive.RoadId, the column holding a road's ExternalId.
            migrationBuilder.CreateIndex(
                name: "IX_ParkAndDrive_RoadId",
                table: "ParkAndDrive",
                column: "RoadId");

            // Indexes the ParkingInfos road link, which is non-unique because a road can have many
            // parking areas.
            migrationBuilder.CreateIndex(
                name: "IX_ParkingInfos_RoadExternalId",
                table: "ParkingInfos",
                column: "RoadExternalId");

            // Unique index on the Roads column that the road-side foreign keys target, beside the
            // alternate key declared with the table.
            migrationBuilder.CreateIndex(
                name: "IX_Roads_ExternalId",
                table: "Roads",
                column: "ExternalId",
                unique: true);

            // Covers RoadSection.RouteId, which the cascade from Routes uses to find the sections
            // to delete.
            migrationBuilder.CreateIndex(
                name: "IX_RoadSection_RouteId",
                table: "RoadSection",
                column: "RouteId");

            // Indexes the start destination of routes; together with the DestinationToId index
            // below, either end of a route can be searched without a full scan.
            migrationBuilder.CreateIndex(
                name: "IX_Routes_DestinationFromId",
                table: "Routes",
                column: "DestinationFromId");

            migrationBuilder.CreateIndex(
                name: "IX_Routes_DestinationToId",
                table: "Routes",
                column: "DestinationToId");

            // Unique on the nullable ExternalId: several routes may have no ExternalId, but a
            // non-null value may appear only once.
            migrationBuilder.CreateIndex(
                name: "IX_Routes_ExternalId",
                table: "Routes",
                column: "ExternalId",
                unique: true);

            // Indexes the TrafficMessages road link for lookups of a road's messages.
            migrationBuilder.CreateIndex(
                name: "IX_TrafficMessages_RoadExternalId",
                table: "TrafficMessages",
                column: "RoadExternalId");

            // Indexes the WebCameras road link, the last index Up creates.
            migrationBuilder.CreateIndex(
                name: "IX_WebCameras_RoadExternalId",
                table: "WebCameras",
                column: "RoadExternalId");
        }

        /// <summary>
        /// Down drops tables by name, and where both ends of a link are listed it drops the
        /// dependent table first. ChargingPoints goes before E_ChargingStations, ParkingInfos and
        /// WebCameras go before Roads, and Routes goes before Destinations.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "ChargingPoints");

            migrationBuilder.DropTable(
                name: "HomeBlocks");

            migrationBuilder.DropTable(
                name: "LastModifiedTokens");

            migrationBuilder.DropTable(
                name: "ParkingInfos");

            migrationBuilder.DropTable(
                name: "RouteNotifications");

            migrationBuilder.DropTable(
                name: "SalesLocations");

            migrationBuilder.DropTable(
                name: "TruckParkingInfos");

            migrationBuilder.DropTable(
                name: "UserInfo");

            migrationBuilder.DropTable(
                name: "WebCameras");

            migrationBuilder.DropTable(
                name: "E_ChargingStations");

            // Routes is dropped ahead of Destinations because both of its foreign keys reference
            // Destinations.Id.
            migrationBuilder.DropTable(
                name: "Routes");

            migrationBuilder.DropTable(
                name: "Roads");

            migrationBuilder.DropTable(
                name: "Destinations");
        }
    }
}
