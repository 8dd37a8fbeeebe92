/*
 * Saves one user's table settings for a screen by updating the existing record or adding a new
 * one. It looks up the record that matches the request's screen name and the current user's id,
 * then either overwrites its Settings or stages a new record. The repository only stages the
 * change; nothing persists until the unit of work saves. A save that writes rows returns 200 with
 * the mapped record, otherwise 500.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class AddOrUpdateTableSettingCommandHandler : IRequestHandler<AddOrUpdateTableSettingCommand, ServiceResponse<MatTableSettingDto>>
    {
        private readonly IMatTableSettingReposistory _matTableSettingReposistory;
        private readonly IMapper _mapper;
        private readonly UserInfoToken _userInfoToken;
        private readonly IUnitOfWork<QMSDbContext> _uow;

        public AddOrUpdateTableSettingCommandHandler(IMatTableSettingReposistory matTableSettingReposistory, IMapper mapper, UserInfoToken userInfoToken, IUnitOfWork<QMSDbContext> _uow)
        {
            _matTableSettingReposistory = matTableSettingReposistory;
            _mapper = mapper;
            _userInfoToken = userInfoToken;
            this._uow = _uow;
        }

        public async Task<ServiceResponse<MatTableSettingDto>> Handle(AddOrUpdateTableSettingCommand request, CancellationToken cancellationToken)
        {
            // The filter limits the lookup to the calling user's rows, so users never share
            // settings. FirstOrDefaultAsync gives null when no row matches, which selects the
            // insert branch.
            var settings = await _matTableSettingReposistory.All
                .Where(c => c.ScreenName == request.ScreenName && c.UserId == _userInfoToken.Id)
                .FirstOrDefaultAsync();

            if (settings is not null)
            {
                // Only Settings changes, because ScreenName and UserId already match the request.
                settings.Settings  = request.Settings;
                _matTableSettingReposistory.Update(settings);
            }
            else
            {
                settings = new MatTableSetting
                {
                    ScreenName = request.ScreenName,
                    UserId = _userInfoToken.Id,
                    Settings = request.Settings,
                };
                _matTableSettingReposistory.Add(settings);
            }

            return await _uow.SaveAsync() > 0
                ? ServiceResponse<MatTableSettingDto>.ReturnResultWith200(_mapper.Map<MatTableSettingDto>(settings))
                : ServiceResponse<MatTableSettingDto>.Return500();
        }
    }
}
