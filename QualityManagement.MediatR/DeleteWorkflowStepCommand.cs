/*
 * Carries the Id of one workflow step to delete; DeleteWorkflowStepCommandHandler answers it with
 * a bool service response.
 */
using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;

namespace QualityManagement.MediatR
{
    public class DeleteWorkflowStepCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
    }
}
