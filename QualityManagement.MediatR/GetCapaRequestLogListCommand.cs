using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using QualityManagement.Repository;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    #region Command
    /// <summary>
    ///  This class is to take GetCapaRequestLogListCommand Command
    /// </summary>
    public class GetCapaRequestLogListCommand : IRequest<CapaRequestLogList>
    {
        public CapaRequestLogResource CapaRequestLogResource { get; set; }
    }

    #endregion

    /// <summary>
    /// This is Class for GetCapaRequestLogListCommandHandler that Handles GetCapaRequestLogListCommand
    /// </summary>
    public class GetCapaRequestLogListCommandHandler : IRequestHandler<GetCapaRequestLogListCommand, CapaRequestLogList>
    {
        private readonly ICapaRequestLogRepository _capaRequestLogRepository;

        /// <summary>
        /// Constructor of this handler 
        /// </summary>
        /// <param name="_capaRequestLogRepository"></param>
        public GetCapaRequestLogListCommandHandler(ICapaRequestLogRepository _capaRequestLogRepository)
        {
            this._capaRequestLogRepository = _capaRequestLogRepository;
        }

        /// <summary>
        ///  This Handle method is used To Get Capa Request Log  List.
        /// </summary>
        /// <param name="request">It contains a CapaRequestLogResource object.</param>
        /// <param name="cancellationToken"></param>
        /// <returns>returns CapaRequestLogList Object.</returns>

        public async Task<CapaRequestLogList> Handle(GetCapaRequestLogListCommand request, CancellationToken cancellationToken)
        {
            return await _capaRequestLogRepository.GetCapaRequestLog(request.CapaRequestLogResource);

        }
    }
}
