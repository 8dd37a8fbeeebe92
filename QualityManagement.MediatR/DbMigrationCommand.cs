/*
 * Applies any pending Entity Framework Core migrations to the database behind the unit of work's
 * context when this command is sent. The handler returns true once that finishes, and exceptions
 * reach the caller.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;

namespace QualityManagement.MediatR
{
    public class DbMigrationCommand : IRequest<bool>
    {
    }

    public class DbMigrationCommandHandler : IRequestHandler<DbMigrationCommand, bool>
    {
        private readonly IUnitOfWork<QMSDbContext> _uow;
        public DbMigrationCommandHandler(IUnitOfWork<QMSDbContext> uow)
        {
            _uow = uow;
        }

        public async Task<bool> Handle(DbMigrationCommand request, CancellationToken cancellationToken)
        {
            await _uow.Context.Database.MigrateAsync();

            return true;
        }
    }
}
