/*
 * Returns the signed-in user's saved table layout for one screen, matching on both screen name and
 * user Id, mapped to a DTO.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class GetTableSettingsQueryHandler : IRequestHandler<GetTableSettingsQuery, MatTableSettingDto>
    {
        private readonly IMatTableSettingReposistory _matTableSettingReposistory;
        private readonly IMapper _mapper;
        private readonly UserInfoToken _userInfoToken;

        public GetTableSettingsQueryHandler(IMatTableSettingReposistory matTableSettingReposistory, IMapper mapper, UserInfoToken userInfoToken)
        {
            _matTableSettingReposistory = matTableSettingReposistory;
            _mapper = mapper;
            _userInfoToken = userInfoToken;
        }

        public async Task<MatTableSettingDto> Handle(GetTableSettingsQuery request, CancellationToken cancellationToken)
        {
            // No ordering is applied, so if several rows match the same screen and user, which one
            // is returned is not defined.
            MatTableSetting setting = await _matTableSettingReposistory.All
                .Where(c => c.ScreenName == request.ScreenName && c.UserId == _userInfoToken.Id)
                .FirstOrDefaultAsync();

            // A screen with no saved setting gets an empty DTO instead of null, so callers never
            // receive null.
            return setting is null ? new MatTableSettingDto() : _mapper.Map<MatTableSettingDto>(setting);
        }
    }
}
