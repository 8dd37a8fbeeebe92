/*
 * MediatR request that carries an AuditId and declares a reply of a ServiceResponse wrapping a
 * list of CapaRequestDto items.
 */
using System;
using System.Collections.Generic;
using MediatR;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;
using Microsoft.EntityFrameworkCore;

namespace QualityManagement.MediatR
{
    public class GetCapasByAuditIdCommand : IRequest<ServiceResponse<List<CapaRequestDto>>>
    {
        /// <summary>
        /// Identifies the audit whose CapaRequestDto items are wanted.
        /// </summary>
        public Guid AuditId { get; set; }
    }

   
}
