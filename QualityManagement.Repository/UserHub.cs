using Microsoft.AspNetCore.SignalR;
using QualityManagement.Data.Dto;

namespace QualityManagement.Repository
{
    /// <summary>
    /// The clients' live channel: a client joins with its user id, so that handlers can reach that
    /// user's connection through IConnectionMappingRepository.
    /// </summary>
    public class UserHub : Hub<IHubClient>
    {
        private readonly IConnectionMappingRepository _connectionMappingRepository;

        public UserHub(IConnectionMappingRepository connectionMappingRepository)
        {
            _connectionMappingRepository = connectionMappingRepository;
        }

        public void Join(SignlarUser user)
        {
            user.ConnectionId = Context.ConnectionId;
            _connectionMappingRepository.AddUser(user);
        }

        public override Task OnDisconnectedAsync(Exception exception)
        {
            _connectionMappingRepository.RemoveUser(Context.ConnectionId);
            return base.OnDisconnectedAsync(exception);
        }
    }
}
