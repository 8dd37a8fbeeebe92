/*
 * MediatR request shaped like GetOneTimeReminderQuery, also answered with a list of
 * CalenderReminderDto.
 */
using MediatR;
using Newtonsoft.Json;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR;

public class GetQuarterlyReminderQuery : IRequest<List<CalenderReminderDto>>
{
	public int Month { get; set; }
	public int Year { get; set; }
}
