using MediatR;
using QualityManagement.MediatR;

namespace QualityManagement.API
{
    /// <summary>
    /// Every "DocumentServiceIntervalMinutes" of appsettings: removes the document and folder
    /// permissions whose time is up, applies the documents' retention (archive or delete) and
    /// deletes what stayed in the archive past the archive's retention period, and reads the text
    /// of the new document versions for the search.
    /// </summary>
    public class DocumentBackgroundService : BackgroundService
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<DocumentBackgroundService> _logger;
        private readonly TimeSpan _interval;

        public DocumentBackgroundService(IServiceProvider serviceProvider, IConfiguration configuration, ILogger<DocumentBackgroundService> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
            _interval = TimeSpan.FromMinutes(configuration.GetValue("DocumentServiceIntervalMinutes", 60));
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            using var timer = new PeriodicTimer(_interval);
            while (await timer.WaitForNextTickAsync(stoppingToken))
            {
                try
                {
                    using var scope = _serviceProvider.CreateScope();
                    var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();
                    await mediator.Send(new CleanupExpiredPermissionsCommand(), stoppingToken);
                    await mediator.Send(new RunArchiveRetensionOnDocumentActionConfigurationCommand(), stoppingToken);
                    await mediator.Send(new ArchiveRetentionDocumentBackgroundServiceCommand(), stoppingToken);
                    await mediator.Send(new AddDocumentIndexContentCommand(), stoppingToken);
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    _logger.LogError(ex, "The document run failed.");
                }
            }
        }
    }
}
