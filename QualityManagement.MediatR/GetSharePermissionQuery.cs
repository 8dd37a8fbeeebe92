using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR;

/// <summary>
/// 共享
/// </summary>
public class GetSharePermissionQuery : IRequest<SharePermissionDto>
{
    /// <summary>
    /// 文件ID
    /// </summary>
    public Guid DocumentId { get; set; }
    /// <summary>
    /// 分类ID
    /// </summary>
    public Guid CategoryId { get; set; }
}
