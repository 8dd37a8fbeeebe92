/*
 * Parameterless request whose handler lists audits referenced by non-conformances.
 */
namespace QualityManagement.MediatR;
using MediatR;
using QualityManagement.Data.Dto;
using System.Collections.Generic;
public class GetAllNonConformanceAuditsCommand : IRequest<List<IdNameDto>>
{
}
