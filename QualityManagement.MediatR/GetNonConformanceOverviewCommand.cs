/*
 * Optional creation-date range; the status-count handler filters by it only when both dates are
 * given.
 */
namespace QualityManagement.MediatR;
using MediatR;
using QualityManagement.Data.Dto;
using System;
using System.Collections.Generic;

public class GetNonConformanceOverviewCommand : IRequest<List<NameCountDto>>
{
    public DateTime? FromDate { get; set; }
    public DateTime? ToDate { get; set; }
}
