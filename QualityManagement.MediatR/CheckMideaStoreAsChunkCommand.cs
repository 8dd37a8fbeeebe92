using MediatR;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    /// <summary>Whether a media is stored in chunks.</summary>
    public class CheckMideaStoreAsChunkCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid SessionMediaId { get; set; }
    }
}
