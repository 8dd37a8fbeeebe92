/*
 * Records an error reported by a client as a log row. The command carries a message and a stack
 * trace. The handler builds an NLog entity from them, stages it through the log repository and
 * commits it with the unit of work. It then answers with a success response that carries no data.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using QualityManagement.Common.UnitOfWork;

namespace QualityManagement.MediatR
{
    public class AddLogCommand : IRequest<ServiceResponse<NLogDto>>
    {
        public string ErrorMessage { get; set; }
        public string Stack { get; set; }
    }

    public class AddLogCommandHandler: IRequestHandler<AddLogCommand,ServiceResponse<NLogDto>>
    {
        private readonly INLogRepository _nLogRespository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        public AddLogCommandHandler(INLogRepository nLogRespository, IUnitOfWork<QMSDbContext> uow)
        {
            this._nLogRespository = nLogRespository;
            this._uow = uow;
        }

        public async Task<ServiceResponse<NLogDto>> Handle(AddLogCommand request, CancellationToken cancellationToken)
        {
            // The level and the source are fixed constants, so rows written here differ only in
            // message and stack. The id and the UTC timestamp are generated on the server, not
            // taken from the request.
            _nLogRespository.Add(new NLog
            {
                Id = Guid.NewGuid(),
                Logged = DateTime.UtcNow,
                Level = "Error",
                Message= request.ErrorMessage,
                Source="Angular",
                Exception= request.Stack
            });

            // Add only stages the row; nothing is stored until this save. No try/catch surrounds
            // the method, so an exception from saving reaches the caller instead of becoming a
            // response, and the save count is not inspected before ReturnSuccess.
            await _uow.SaveAsync(cancellationToken);
            return ServiceResponse<NLogDto>.ReturnSuccess();
           
        }
    }
}
