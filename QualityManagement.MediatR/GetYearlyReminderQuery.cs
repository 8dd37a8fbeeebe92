using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR
{
    /// <summary>The caller's yearly reminders that fall in the month of Month and Year.</summary>
    public class GetYearlyReminderQuery : IRequest<List<CalenderReminderDto>>
    {
        public int Month { get; set; }
        public int Year { get; set; }
    }
}
