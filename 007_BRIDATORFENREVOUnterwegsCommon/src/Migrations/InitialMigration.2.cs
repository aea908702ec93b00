using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database;

#nullable disable

namespace BRIDATOR.FENREVO.Unterwegs.Common.Migrations
{
    [DbContext(typeof(CommonDbContext))]
    [Migration("20220228143652_InitialMigration")]
    public partial class InitialMigration : Migration
    {
    }
}
