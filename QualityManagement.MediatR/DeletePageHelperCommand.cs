/*
 * Deletes a page helper by id, returning 404 when no entity has that id and 500 when the unit of
 * work saves no rows.
 */
using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class DeletePageHelperCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
    }

    public class DeletePageHelperCommandHandler(IPageHelperRepository _pageHelperRepository,
        IUnitOfWork<QMSDbContext> _uow) : IRequestHandler<DeletePageHelperCommand, ServiceResponse<bool>>
    {
        private IPageHelperRepository _pageHelperRepository = _pageHelperRepository;
        private IUnitOfWork<QMSDbContext> _uow = _uow;

        public async Task<ServiceResponse<bool>> Handle(DeletePageHelperCommand request, 
            CancellationToken cancellationToken)
        {
            // The lookup lets a missing id yield 404 before anything is staged for removal.
            var oldEntity = await _pageHelperRepository.FindAsync(request.Id);
            if (oldEntity is null)
                return ServiceResponse<bool>.Return404();

            _pageHelperRepository.Delete(request.Id);

            // The delete takes effect only on this save, and a result of zero or less becomes a
            // 500 rather than a success.
            int result = await _uow.SaveAsync();
            if (result <= 0) return ServiceResponse<bool>.Return500();

            return ServiceResponse<bool>.ReturnSuccess();
        }
    }
}
