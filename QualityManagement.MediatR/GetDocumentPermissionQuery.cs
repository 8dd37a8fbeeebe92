using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR;

/// <summary>
/// 文件部门权限
/// </summary>
public class GetDocumentPermissionQuery : IRequest<List<DocumentPermissionDto>>
{
    /// <summary>
    /// 文件ID
    /// </summary>
    public Guid DocumentId { get; set; }
}
