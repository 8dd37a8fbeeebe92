/*
 * Request for the current user's saved table settings for one screen.
 */
using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR
{
    public class GetTableSettingsQuery : IRequest<MatTableSettingDto>
    {
        public string ScreenName { get; set; }
    }
}
