/*
 * Creates a non-conformance record and a matching log row from the command, but first rejects a
 * reused NcNumber or an unknown reporter so nothing is written in those cases. The request is
 * mapped to the entity and the entity to the log. Both are queued on their repositories, and a
 * single unit-of-work save writes them. Results come back as ServiceResponse codes: 409, 404, 201
 * with the mapped DTO, or 500 on a negative save status or on any exception, which is logged
 * first.
 */
namespace QualityManagement.MediatR;

using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using Microsoft.Extensions.Logging;
using System;

public class AddNonConformanceCommandHandler : IRequestHandler<AddNonConformanceCommand, ServiceResponse<NonConformanceDto>>
{
    private INonConformanceRepository _nonConformanceRepository;
    private INonConformanceLogRepository _nonConformanceLogRepository;
    private UserInfoToken _userInfoToken;
    private IUserRepository _userRepository;
    private IMapper _mapper;
    private IUnitOfWork<QMSDbContext> _uow;
    private ILogger<AddNonConformanceCommandHandler> _logger;

    public AddNonConformanceCommandHandler(
        INonConformanceRepository _nonConformanceRepository,
        INonConformanceLogRepository _nonConformanceLogRepository,
        UserInfoToken _userInfoToken,
        IUserRepository _userRepository,
        IMapper _mapper,
        IUnitOfWork<QMSDbContext> _uow,
        ILogger<AddNonConformanceCommandHandler> _logger)
    {
        this._nonConformanceRepository = _nonConformanceRepository;
        this._nonConformanceLogRepository = _nonConformanceLogRepository;
        this._userInfoToken = _userInfoToken;
        this._userRepository = _userRepository;
        this._mapper = _mapper;
        this._uow = _uow;
        this._logger = _logger;
    }

    public async Task<ServiceResponse<NonConformanceDto>> Handle(AddNonConformanceCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // Exact NcNumber match over the repository's All set; any hit ends the request with
            // 409 before mapping starts.
            if (await _nonConformanceRepository.All.Where(c => c.NCNumber == request.NcNumber).FirstOrDefaultAsync() is not null)
            {
                return ServiceResponse<NonConformanceDto>.Return409($"This {nameof(NonConformance)} Number already exist");
            }

            if (await _userRepository.FindAsync(request.ReportedById) is null)
            {
                return ServiceResponse<NonConformanceDto>.Return404("ReportedBy user not found");
            }

            var entity = _mapper.Map<NonConformance>(request);
            // A fresh key is assigned after mapping and before the log is mapped, so the log
            // mapping reads the entity with its final Id.
            entity.Id = Guid.NewGuid();

            // The log then gets its own new Id, the current UTC time, the caller from the user
            // token as creator, and the Created status, replacing whatever the mapping put in
            // those fields.
            var log = _mapper.Map<NonConformanceLog>(entity);
            log.Id = Guid.NewGuid();
            log.CreatedDate = DateTime.UtcNow;
            log.CreatedBy = _userInfoToken.Id;
            log.LogStatus = LogStatus.Created;

            // Both adds are only tracked until SaveAsync, so the record and its log row go to the
            // database in the same save.
            _nonConformanceRepository.Add(entity);
            this._nonConformanceLogRepository.Add(log);
            var status = await this._uow.SaveAsync(cancellationToken);
            if (status < 0)
            {
                return ServiceResponse<NonConformanceDto>.Return500();
            }
            return ServiceResponse<NonConformanceDto>.ReturnResultWith201(_mapper.Map<NonConformanceDto>(entity));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, $"Error while saving {nameof(NonConformance)}");

            return ServiceResponse<NonConformanceDto>.Return500($"Error while saving {nameof(NonConformance)}");
        }
    }
}
