/*
 * Carries the Id of the non-conformance that the delete handler flags.
 */
namespace QualityManagement.MediatR;

using MediatR;
using QualityManagement.Helper;
using System;

public class DeleteNonConformanceCommand : IRequest<ServiceResponse<bool>>
{
    public Guid Id { get; set; }
}
