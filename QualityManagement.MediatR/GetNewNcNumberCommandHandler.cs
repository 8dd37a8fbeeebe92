/*
 * Builds the next non-conformance number in the form prefix-year-sequence. The sequence comes from
 * the most recently created record, and the year comes from the current UTC clock.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class GetNewNcNumberCommandHandler(INonConformanceRepository nonConformanceRepository) :
    IRequestHandler<GetNewNcNumberCommand, string>
{
    private INonConformanceRepository _nonConformanceRepository = nonConformanceRepository;

    public async Task<string> Handle(GetNewNcNumberCommand request,
        CancellationToken cancellationToken)
    {
        var lastNC = await _nonConformanceRepository.All.OrderByDescending(c => c.CreatedDate).FirstOrDefaultAsync();

        // Assuming a prefix "NC" for Non-Conformance
        var prefix = "NC";
        var year = DateTime.UtcNow.Year;
        var sequence = 1;

        if (lastNC?.NCNumber is { } lastNcNumber)
        {
            var parts = lastNcNumber.Split('-');
            // A last number like "NC-X-0042" splits into three parts and yields 43, written
            // "0043". Any other shape, or no record at all, leaves the sequence at 1, and a change
            // of year does not reset it.
            if (parts.Length == 3 && int.TryParse(parts[2], out var lastSequence))
                sequence = lastSequence + 1;
        }

        var newNCNumber = $"{prefix}-{year}-{sequence:D4}";
        return newNCNumber;
    }
}
