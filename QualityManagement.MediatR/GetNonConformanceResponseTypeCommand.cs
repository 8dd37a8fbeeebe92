/*
 * Reads one non-conformance response type by id. The handler looks the record up, answers
 * Return404 when it is absent, and otherwise maps the entity to a DTO returned with
 * ReturnResultWith200. Any exception is logged and converted to Return500 without a message.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class GetNonConformanceResponseTypeCommand: IRequest<ServiceResponse<NonConformanceResponseTypeDto>>
    {
        /// <summary>
        /// The required modifier forces callers to set Id when they build the command. It does not
        /// stop them from passing an id that matches no record; the not-found branch below handles
        /// that case.
        /// </summary>
        public required Guid Id { get; set; }
    }

    public class GetNonConformanceResponseTypeCommandHandler : IRequestHandler<GetNonConformanceResponseTypeCommand, ServiceResponse<NonConformanceResponseTypeDto>>
    {
        private readonly INonConformanceResponseTypeRepository _nonConformanceResponseTypeRepository;
        private readonly IMapper _mapper;
        private readonly ILogger<GetNonConformanceResponseTypeCommandHandler> _logger;
        public GetNonConformanceResponseTypeCommandHandler(INonConformanceResponseTypeRepository _nonConformanceResponseTypeRepository
            , IMapper _mapper
            , ILogger<GetNonConformanceResponseTypeCommandHandler> _logger)
        {
            this._nonConformanceResponseTypeRepository = _nonConformanceResponseTypeRepository; ;
            this._mapper = _mapper;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<NonConformanceResponseTypeDto>> Handle(GetNonConformanceResponseTypeCommand request, System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                // This handler only reads: nothing is staged or saved, so it takes no unit of
                // work, unlike the add, update and delete handlers.
                var entity = await _nonConformanceResponseTypeRepository.FindAsync(request.Id);
                if (entity == null)
                {
                    return ServiceResponse<NonConformanceResponseTypeDto>.Return404();
                }
                return ServiceResponse<NonConformanceResponseTypeDto>.ReturnResultWith200(_mapper.Map<NonConformanceResponseTypeDto>(entity));

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error while Get NonConformanceResponseType");
                return ServiceResponse<NonConformanceResponseTypeDto>.Return500();
            }
        }
    }
}
