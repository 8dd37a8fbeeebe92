/*
 * EF Core migration of QMSDbContext in the Domain project whose Up hands itself and its builder to
 * Initial_Data.RunEmbeddedScript, the same call the MySQL migrations make.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace QualityManagement.Domain.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(QMSDbContext))]
    [Migration("20251107045800_Initial")]
    public partial class Initial : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            Initial_Data.RunEmbeddedScript(this, migrationBuilder);
        }
    }
}
