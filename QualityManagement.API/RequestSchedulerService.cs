using MediatR;

namespace QualityManagement.API
{
    /// <summary>
    /// Sends, in order, the scheduler and clean-up requests that nothing else starts: every interval
    /// (a setting of appsettings, in minutes), and at start too where runAtStart is set. A run that
    /// fails is logged and the next one comes at the next interval.
    /// </summary>
    public class RequestSchedulerService : BackgroundService
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<RequestSchedulerService> _logger;
        private readonly string _intervalSetting;
        private readonly TimeSpan _interval;
        private readonly bool _runAtStart;
        private readonly Func<IBaseRequest>[] _requests;

        public RequestSchedulerService(IServiceProvider serviceProvider, string intervalSetting, int defaultMinutes, bool runAtStart, params Func<IBaseRequest>[] requests)
        {
            _serviceProvider = serviceProvider;
            _logger = serviceProvider.GetRequiredService<ILogger<RequestSchedulerService>>();
            _intervalSetting = intervalSetting;
            _interval = TimeSpan.FromMinutes(serviceProvider.GetRequiredService<IConfiguration>().GetValue(intervalSetting, defaultMinutes));
            _runAtStart = runAtStart;
            _requests = requests;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            using var timer = new PeriodicTimer(_interval);
            if (!_runAtStart && !await timer.WaitForNextTickAsync(stoppingToken))
            {
                return;
            }
            do
            {
                try
                {
                    using var scope = _serviceProvider.CreateScope();
                    var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();
                    foreach (var request in _requests)
                    {
                        await mediator.Send(request(), stoppingToken);
                    }
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    _logger.LogError(ex, "The scheduled run of {IntervalSetting} failed.", _intervalSetting);
                }
            } while (await timer.WaitForNextTickAsync(stoppingToken));
        }
    }
}
