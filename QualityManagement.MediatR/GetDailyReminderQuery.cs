/*
 * Request returning a list of calendar reminder DTOs, selected by its integer Month and Year.
 */
using QualityManagement.Data.Dto;
using QualityManagement.Repository;
using QualityManagement.Helper;
using MediatR;

namespace QualityManagement.MediatR;

public class GetDailyReminderQuery : IRequest<List<CalenderReminderDto>>
{
    public int Month { get; set; }
    public int Year { get; set; }

}
