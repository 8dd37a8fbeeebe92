/*
 * Declares a MediatR request holding Id, Subject and Message that expects a List of
 * ReminderSchedulerDto in response.
 */
using MediatR;
using QualityManagement.Repository;
using QualityManagement.Data.Dto;
using System;
using System.Collections.Generic;

namespace QualityManagement.MediatR
{
    public class GetTop10ReminderNotificationQuery : IRequest<List<ReminderSchedulerDto>>
    {
        public Guid Id { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
    }
}
