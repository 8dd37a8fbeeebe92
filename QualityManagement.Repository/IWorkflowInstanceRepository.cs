/*
 * Declares the WorkflowInstance repository contract, adding one awaitable call that takes a list
 * of category ids.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;

namespace QualityManagement.Repository
{
    public interface IWorkflowInstanceRepository : IGenericRepository<WorkflowInstance>
    {
        Task CancelWorkflowInstancesByCategoryAsync(List<Guid> categoryIds);
    }
}
