namespace QualityManagement.Data
{
    /// <summary>An e-mail in the queue of e-mails to send; IsSend tells whether it has gone out.</summary>
    public class SendEmail
    {
        public Guid Id { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public string? FromEmail { get; set; }
        public string? FromName { get; set; }
        public string Email { get; set; }
        public string? ToName { get; set; }
        public bool IsSend { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
