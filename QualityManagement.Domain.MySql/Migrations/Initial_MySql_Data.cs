/*
 * Runs after Initial_MySql, whose id sorts earlier, and like it passes itself and its builder to
 * Initial_Data.RunEmbeddedScript as its whole Up.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using QualityManagement.Data;

#nullable disable

namespace QualityManagement.Domain.Migrations;

[DbContext(typeof(QMSDbContext))]
[Migration("20251107072846_Initial_MySql_Data")]
public partial class Initial_MySql_Data : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        Initial_Data.RunEmbeddedScript(this, migrationBuilder);
    }
}
