using MediatR;
using QualityManagement.MediatR;

namespace QualityManagement.API
{
    /// <summary>
    /// At start and then every "EmailServiceIntervalMinutes" of appsettings: sends the course-assignment
    /// e-mails not yet sent, then the queued e-mails (SendEmail rows) not yet sent.
    /// </summary>
    public class EmailBackgroundService : BackgroundService
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<EmailBackgroundService> _logger;
        private readonly TimeSpan _interval;

        public EmailBackgroundService(IServiceProvider serviceProvider, IConfiguration configuration, ILogger<EmailBackgroundService> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
            _interval = TimeSpan.FromMinutes(configuration.GetValue("EmailServiceIntervalMinutes", 5));
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            using var timer = new PeriodicTimer(_interval);
            do
            {
                try
                {
                    using var scope = _serviceProvider.CreateScope();
                    var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();
                    await mediator.Send(new SendEmailSchedulerAssignCourseCommand(), stoppingToken);
                    await mediator.Send(new SendEmailSchedulerCommand(), stoppingToken);
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    _logger.LogError(ex, "The e-mail run failed.");
                }
            } while (await timer.WaitForNextTickAsync(stoppingToken));
        }
    }
}
