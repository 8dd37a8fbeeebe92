/*
 * Declares two MediatR request messages; their response types show that one yields a list of
 * assigned course sessions and the other yields a single session's detail.
 */
using MediatR;
using QualityManagement.Common;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using System;
using System.Collections.Generic;

namespace QualityManagement.MediatR
{
    public class GetEmployeeCourseSessionByCourseIdCommand : IRequest<ServiceResponse<List<EmployeeAssignedCourseSessionDto>>>
    {
        /// <summary>
        /// Both ids are required, so every object initializer must set them or the code won't
        /// compile.
        /// </summary>
        public required Guid CourseId { get; set; }
        public required Guid EmployeeId { get; set; }
    }
    public class GetEmployeeCourseSessionByIdCommand : IRequest<ServiceResponse<EmployeeCourseSessionDetailDto>>
    {
        public required Guid Id { get; set; }
    }
}
