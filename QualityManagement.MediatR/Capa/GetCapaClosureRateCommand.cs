/*
 * MediatR request with no inputs, answered by a single decimal.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR.Capa
{
    public class GetCapaClosureRateCommand:IRequest<decimal>
    {
    }
}
