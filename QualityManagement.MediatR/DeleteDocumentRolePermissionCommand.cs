/*
 * MediatR request that names one role permission by its Id and is answered with a
 * DocumentRolePermissionDto.
 */
using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR;

public class DeleteDocumentRolePermissionCommand : IRequest<DocumentRolePermissionDto>
{
    public Guid Id { get; set; }
}
