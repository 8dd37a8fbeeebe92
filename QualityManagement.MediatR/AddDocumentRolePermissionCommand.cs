/*
 * MediatR request that carries several role permission entries at once and is answered with a
 * single DocumentRolePermissionDto.
 */
using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR;

	public class AddDocumentRolePermissionCommand : IRequest<DocumentRolePermissionDto>
	{
		public ICollection<DocumentRolePermissionDto> DocumentRolePermissions { get; set; }
	}
