/*
 * Parameterless MediatR request for all modules, answered with a wrapped list.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class GetAllModuleCommand : IRequest<ServiceResponse<List<ModuleDto>>>
    {
    }
}
