/*
 * Keeps SignlarUser entries that are added, removed by connection id, looked up by user id, and
 * listed with one given user left out.
 */
using QualityManagement.Data.Dto;

namespace QualityManagement.Repository
{
    /// <summary>Which UserHub connection each signed-in user has.</summary>
    public interface IConnectionMappingRepository
    {
        void AddUser(SignlarUser user);
        void RemoveUser(string connectionId);
        SignlarUser GetUserInfoById(Guid id);
        IEnumerable<SignlarUser> GetAllUsersExceptThis(SignlarUser user);
    }
}
