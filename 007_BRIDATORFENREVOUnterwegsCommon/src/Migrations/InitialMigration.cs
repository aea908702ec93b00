using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BRIDATOR.FENREVO.Unterwegs.Common.Migrations
{
    public partial class InitialMigration : Migration
    {
        /// <summary>
        /// Reverses this migration by dropping every table it created, which deletes all locally
        /// stored data in them.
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

            // These last four tables are dropped only after the ones above. If any earlier table
            // holds a foreign key to them, moving these drops earlier would make the database
            // reject the drop.
            migrationBuilder.DropTable(
                name: "E_ChargingStations");

            migrationBuilder.DropTable(
                name: "Routes");

            migrationBuilder.DropTable(
                name: "Roads");

            migrationBuilder.DropTable(
                name: "Destinations");
        }
    }
}
