/*
 * Declares repository interfaces for workflows, their steps and their transitions, and binds each
 * to QMSDbContext through the generic repository. None of them adds members, so callers get only
 * the IGenericRepository operations.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    /// <summary>
    /// Each empty interface gives its entity a repository type of its own, which the matching class
    /// below implements.
    /// </summary>
    public interface IWorkflowRepository : IGenericRepository<Workflow>
    {
    }

    public interface IWorkflowStepRepository : IGenericRepository<WorkflowStep>
    {
    }

    public interface IWorkflowTransitionRepository : IGenericRepository<WorkflowTransition>
    {
    }

    public class WorkflowRepository : GenericRepository<Workflow, QMSDbContext>, IWorkflowRepository
    {
        public WorkflowRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class WorkflowStepRepository : GenericRepository<WorkflowStep, QMSDbContext>, IWorkflowStepRepository
    {
        public WorkflowStepRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class WorkflowTransitionRepository : GenericRepository<WorkflowTransition, QMSDbContext>, IWorkflowTransitionRepository
    {
        public WorkflowTransitionRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
