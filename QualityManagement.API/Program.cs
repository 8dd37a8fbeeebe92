using System.Text;
using FluentValidation;
using MediatR;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;
using QualityManagement.API;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.MediatR;
using QualityManagement.Repository;

var builder = WebApplication.CreateBuilder(args);
var configuration = builder.Configuration;
var services = builder.Services;

var jwtSettings = configuration.GetSection("JwtSettings").Get<JwtSettings>();
services.AddSingleton(jwtSettings);

// "DatabaseProvider" picks SQL Server or MySQL; each applies only its own migrations.
var connectionString = configuration.GetConnectionString("DbConnectionString");
services.AddDbContext<QMSDbContext>(options =>
{
    if (configuration["DatabaseProvider"] == "SqlServer")
        options.UseSqlServer(connectionString);
    else
        options.UseMySql(connectionString, ServerVersion.Parse(configuration["MySqlServerVersion"]),
            mySql => mySql.MigrationsAssembly("QualityManagement.Domain.MySql"));
});
services.AddIdentityCore<User>()
    .AddRoles<Role>()
    .AddEntityFrameworkStores<QMSDbContext>()
    .AddDefaultTokenProviders();

services.AddScoped(typeof(IUnitOfWork<>), typeof(UnitOfWork<>));
services.AddScoped<UserInfoToken>();
services.AddSingleton<PathHelper>();
services.AddSingleton<LocalStorageService>();
services.AddSingleton<StorageServiceFactory>();
services.AddSingleton<EmailHelper>();
// Every repository X is registered for its interface IX.
foreach (var repository in typeof(DepartmentRepository).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract))
{
    var repositoryInterface = repository.GetInterfaces().FirstOrDefault(i => i.Name == "I" + repository.Name);
    if (repositoryInterface != null)
        services.AddScoped(repositoryInterface, repository);
}
// The hub's connection map lives as long as the program.
services.AddSingleton<IConnectionMappingRepository, ConnectionMappingRepository>();
services.AddSignalR();
services.AddSingleton<IPropertyMappingService, PropertyMappingService>();

services.AddMediatR(cfg =>
{
    cfg.RegisterServicesFromAssembly(typeof(DbMigrationCommand).Assembly);
    cfg.AddOpenBehavior(typeof(ValidationBehavior<,>));
});
services.AddValidatorsFromAssembly(typeof(DbMigrationCommand).Assembly, includeInternalTypes: true);
services.AddAutoMapper(cfg => { }, typeof(Program).Assembly);

services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
    .AddJwtBearer(options =>
    {
        options.MapInboundClaims = false;
        options.TokenValidationParameters = new TokenValidationParameters
        {
            ValidateIssuer = true,
            ValidIssuer = jwtSettings.Issuer,
            ValidateAudience = true,
            ValidAudience = jwtSettings.Audience,
            ValidateLifetime = true,
            ValidateIssuerSigningKey = true,
            IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwtSettings.Key))
        };
    });
// A request field is required where its validator or [Required] says so, not by its nullability.
services.AddControllers(options => options.SuppressImplicitRequiredAttributeForNonNullableReferenceTypes = true);
// The scheduler and clean-up requests that nothing else starts.
// Reminders: the repeated (daily) and the one-time (custom date) runs fire the reminders that fall due.
services.AddSingleton<IHostedService>(sp => new RequestSchedulerService(sp, "ReminderServiceIntervalMinutes", 60, true,
    () => new DailyReminderServicesQuery(), () => new CustomDateReminderServicesQuery()));
// E-mails: the course-assignment e-mails, then the queued e-mails (SendEmail rows) not yet sent.
services.AddSingleton<IHostedService>(sp => new RequestSchedulerService(sp, "EmailServiceIntervalMinutes", 5, true,
    () => new SendEmailSchedulerAssignCourseCommand(), () => new SendEmailSchedulerCommand()));
// Documents: removes the permissions whose time is up, applies the documents' retention (archive or
// delete), deletes what stayed in the archive past its retention, and reads the text of new versions.
services.AddSingleton<IHostedService>(sp => new RequestSchedulerService(sp, "DocumentServiceIntervalMinutes", 60, false,
    () => new CleanupExpiredPermissionsCommand(), () => new RunArchiveRetensionOnDocumentActionConfigurationCommand(),
    () => new ArchiveRetentionDocumentBackgroundServiceCommand(), () => new AddDocumentIndexContentCommand()));

var app = builder.Build();

app.UseAuthentication();
// Fills the scoped UserInfoToken from the caller's token.
app.Use(async (context, next) =>
{
    if (Guid.TryParse(context.User.FindFirst("Id")?.Value, out var userId))
    {
        var userInfoToken = context.RequestServices.GetRequiredService<UserInfoToken>();
        userInfoToken.Id = userId;
        userInfoToken.Email = context.User.FindFirst("Email")?.Value;
    }
    await next();
});
app.UseAuthorization();
app.MapControllers();
app.MapHub<UserHub>("/userHub");

using (var scope = app.Services.CreateScope())
{
    await scope.ServiceProvider.GetRequiredService<IMediator>().Send(new DbMigrationCommand());
}

app.Run();

public partial class Program
{
}
