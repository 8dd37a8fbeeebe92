using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace QualityManagement.Domain.Migrations
{
    /// <inheritdoc />
    public partial class Initial : Migration
    {
    }
}
