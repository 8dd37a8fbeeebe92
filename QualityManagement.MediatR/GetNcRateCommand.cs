/*
 * Parameterless request answered with non-conformances per hundred audits.
 */
namespace QualityManagement.MediatR
{
    using global::MediatR;

    public class GetNcRateCommand : IRequest<decimal>
    {
        public GetNcRateCommand()
        {
            
        }
    }
}
