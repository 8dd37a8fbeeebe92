/*
 * Request to delete one root cause by Id; its handler answers with true on success or with an
 * error status.
 */
using AutoMapper;
using FluentValidation;
using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class DeleteCapaRootCauseCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
    }
}
