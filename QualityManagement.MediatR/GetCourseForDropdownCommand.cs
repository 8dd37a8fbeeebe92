/*
 * Request for course id and name pairs, carrying a search text that defaults to empty.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class GetCourseForDropdownCommand : IRequest<List<IdNameDto>>
{
    public string Query { get; set; } = string.Empty;
}
