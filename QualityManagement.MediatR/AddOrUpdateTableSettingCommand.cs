/*
 * Request to store a screen's table settings, carried as one string under the screen's name.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class AddOrUpdateTableSettingCommand : IRequest<ServiceResponse<MatTableSettingDto>>
    {
        public string ScreenName { get; set; }
        public string Settings { get; set; }
    }
}
