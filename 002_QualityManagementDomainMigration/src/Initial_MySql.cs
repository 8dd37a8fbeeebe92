using Microsoft.EntityFrameworkCore.Migrations;
using Pomelo.EntityFrameworkCore.MySql.Metadata;

#nullable disable

namespace QualityManagement.Domain.Migrations
{
    /// <inheritdoc />
    public partial class Initial_MySql : Migration
    {
    }
}
