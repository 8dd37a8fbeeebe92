/*
 * Removes a risk category looked up by id and answers 404 when none matches. Any exception during
 * the lookup, deletion or save becomes a logged 500 response.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

/// <summary>
/// Deletes a risk category by id; a category that risks still use is refused by the database (500).
/// </summary>
public class DeleteRiskCategoryCommandHandler(IRiskCategoryRepository _riskCategoryRepository, IUnitOfWork<QMSDbContext> _uow,
    ILogger<DeleteRiskCategoryCommandHandler> _logger) : IRequestHandler<DeleteRiskCategoryCommand, ServiceResponse<bool>>
{
    public async Task<ServiceResponse<bool>> Handle(DeleteRiskCategoryCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // The lookup is a query over All filtered by Id, which honours the cancellation token;
            // the first match is taken.
            var entity = await _riskCategoryRepository.All.Where(c => c.Id == request.Id).FirstOrDefaultAsync(cancellationToken);
            if (entity == null)
            {
                return ServiceResponse<bool>.Return404("RiskCategory not found");
            }
            _riskCategoryRepository.Delete(entity);
            // Only a negative save count is a failure here; zero affected rows still returns 200.
            if (await _uow.SaveAsync(cancellationToken) < 0)
            {
                return ServiceResponse<bool>.Return500();
            }
            return ServiceResponse<bool>.ReturnResultWith200(true);
        }
        catch (Exception ex)
        {
            // The log keeps the exception details, while the caller only sees the fixed message.
            _logger.LogError(ex, "Error while deleting RiskCategory");
            return ServiceResponse<bool>.Return500("Error while deleting RiskCategory");
        }
    }
}
