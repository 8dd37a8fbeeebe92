/*
 * MediatR request carrying a month and year, whose handler returns a list of CalenderReminderDto.
 */
using MediatR;
using Newtonsoft.Json;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR;

public class GetOneTimeReminderQuery : IRequest<List<CalenderReminderDto>>
{
	public int Month { get; set; }
	public int Year { get;set; }
}
