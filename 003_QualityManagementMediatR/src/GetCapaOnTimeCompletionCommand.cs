using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Entities;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    #region Command
    /// <summary>
    /// This  Class is to take GetCapaOnTimeCompletionCommand Command
    /// </summary>
    public class GetCapaOnTimeCompletionCommand : IRequest<decimal>
    {

    }
    #endregion
}
