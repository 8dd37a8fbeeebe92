using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

#nullable disable

namespace QualityManagement.Domain.Migrations
{
    [DbContext(typeof(QMSDbContext))]
    [Migration("20251107045811_Initial_Data")]
    public partial class Initial_Data : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var migrationName = GetType();
            
            // Matches an embedded script such as
            // "QualityManagement.Domain.Migrations.20251107045811_Initial_Data.sql"; any 14-digit
            // prefix is accepted, and dots are escaped.
            var sqlRegex = new Regex(Regex.Escape(migrationName.Namespace!) + "\\.\\d{14}_" + Regex.Escape(migrationName.Name) + "\\.sql");
            // When no resource matches, this is null and the migration fails.
            string manifestResourceName = assembly.GetManifestResourceNames().FirstOrDefault(x => sqlRegex.IsMatch(x));
            
            using (var stream = assembly.GetManifestResourceStream(manifestResourceName!))
            using (var streamReader = new StreamReader(stream!))
            {
                string sql = streamReader.ReadToEnd();
                // The script runs inside the migration transaction.
                migrationBuilder.Sql(sql, suppressTransaction: false);
            }
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // بدون تغیر
        }
    }
}
