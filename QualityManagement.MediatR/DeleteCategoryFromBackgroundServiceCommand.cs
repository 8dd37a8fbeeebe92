/*
 * Request carrying the CategoryId to delete; its handler answers true on success.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class DeleteCategoryFromBackgroundServiceCommand : IRequest<bool>
    {
        public Guid CategoryId { get; set; }
    }
}
