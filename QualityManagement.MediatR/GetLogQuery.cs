/*
 * Query message asking for one log entry by its Guid id, answered with an NLogDto wrapped in a
 * ServiceResponse.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;

namespace QualityManagement.MediatR
{
    public class GetLogQuery : IRequest<ServiceResponse<NLogDto>>
    {
        public Guid Id { get; set; }
    }
}
