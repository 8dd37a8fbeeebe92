/*
 * MediatR request that passes an AuditResource to its handler and expects an AuditList back.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Data.Resources;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAllAuditCommand : IRequest<AuditList>
    {
        public AuditResource auditResource { get; set; }
    }
}
