/*
 * Keeps connected users in a ConcurrentDictionary keyed by user id and compared without regard to
 * case. Every caller of the instance shares this map.
 */
using System.Collections.Concurrent;
using QualityManagement.Data.Dto;

namespace QualityManagement.Repository
{
    /// <summary>Held in memory for the life of the program (registered as a singleton).</summary>
    public class ConnectionMappingRepository : IConnectionMappingRepository
    {
        private readonly ConcurrentDictionary<string, SignlarUser> _users = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// An id that is already present is overwritten, so only the latest entry per user is kept.
        /// </summary>
        public void AddUser(SignlarUser user) => _users[user.Id] = user;

        public void RemoveUser(string connectionId)
        {
            // Every entry with a matching ConnectionId is removed. ConcurrentDictionary allows
            // removal while its values are being enumerated.
            foreach (var user in _users.Values.Where(c => c.ConnectionId == connectionId))
            {
                _users.TryRemove(user.Id, out _);
            }
        }

        /// <summary>
        /// Guid.ToString gives lowercase. The ignore-case comparer still matches ids that were
        /// stored in uppercase.
        /// </summary>
        public SignlarUser GetUserInfoById(Guid id) => _users.TryGetValue(id.ToString(), out var user) ? user : null;

        public IEnumerable<SignlarUser> GetAllUsersExceptThis(SignlarUser user) =>
            _users.Values.Where(c => !string.Equals(c.Id, user.Id, StringComparison.OrdinalIgnoreCase)).ToList();
    }
}
