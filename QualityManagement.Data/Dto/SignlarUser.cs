namespace QualityManagement.Data.Dto
{
    /// <summary>A user connected to UserHub, by the id that the client gives when it joins.</summary>
    public class SignlarUser
    {
        public string Id { get; set; }
        public string ConnectionId { get; set; }
    }
}
