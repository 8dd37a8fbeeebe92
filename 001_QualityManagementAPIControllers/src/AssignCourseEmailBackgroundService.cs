using MediatR;
using QualityManagement.MediatR;

namespace QualityManagement.API
{
    /// <summary>
    /// Tells employees of the courses assigned to them: at start and then every
    /// "AssignCourseEmailIntervalMinutes" of appsettings it sends the course-assignment e-mails not yet sent.
    /// </summary>
    public class AssignCourseEmailBackgroundService : BackgroundService
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<AssignCourseEmailBackgroundService> _logger;
        private readonly TimeSpan _interval;

        public AssignCourseEmailBackgroundService(IServiceProvider serviceProvider, IConfiguration configuration, ILogger<AssignCourseEmailBackgroundService> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
            _interval = TimeSpan.FromMinutes(configuration.GetValue("AssignCourseEmailIntervalMinutes", 5));
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            using var timer = new PeriodicTimer(_interval);
            do
            {
                try
                {
                    using var scope = _serviceProvider.CreateScope();
                    await scope.ServiceProvider.GetRequiredService<IMediator>().Send(new SendEmailSchedulerAssignCourseCommand(), stoppingToken);
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    _logger.LogError(ex, "The course-assignment e-mail run failed.");
                }
            } while (await timer.WaitForNextTickAsync(stoppingToken));
        }
    }
}
