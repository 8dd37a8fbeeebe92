/*
 * EF Core migration of QMSDbContext whose Up passes itself and its builder to
 * Initial_Data.RunEmbeddedScript; the Migration id places it in the order migrations run.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pomelo.EntityFrameworkCore.MySql.Metadata;

#nullable disable

namespace QualityManagement.Domain.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(QMSDbContext))]
    [Migration("20251107072800_Initial_MySql")]
    public partial class Initial_MySql : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            Initial_Data.RunEmbeddedScript(this, migrationBuilder);
        }
    }
}
