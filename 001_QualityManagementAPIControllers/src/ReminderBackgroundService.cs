using MediatR;
using QualityManagement.MediatR;

namespace QualityManagement.API
{
    /// <summary>
    /// Fires the reminders that fall due: at start and then every "ReminderServiceIntervalMinutes"
    /// of appsettings it sends the repeated (daily) and the one-time (custom date) reminder runs.
    /// </summary>
    public class ReminderBackgroundService : BackgroundService
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<ReminderBackgroundService> _logger;
        private readonly TimeSpan _interval;

        public ReminderBackgroundService(IServiceProvider serviceProvider, IConfiguration configuration, ILogger<ReminderBackgroundService> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
            _interval = TimeSpan.FromMinutes(configuration.GetValue("ReminderServiceIntervalMinutes", 60));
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
                    await mediator.Send(new DailyReminderServicesQuery(), stoppingToken);
                    await mediator.Send(new CustomDateReminderServicesQuery(), stoppingToken);
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    _logger.LogError(ex, "The reminder run failed.");
                }
            } while (await timer.WaitForNextTickAsync(stoppingToken));
        }
    }
}
