/*
 * MediatR request that carries several user permission entries in one batch and is answered with a
 * single DocumentUserPermissionDto.
 */
using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR;

    public class AddDocumentUserPermissionCommand : IRequest<DocumentUserPermissionDto>
    {
    public ICollection<DocumentUserPermissionDto> DocumentUserPermissions { get; set; }
}
