/*
 * Holds the connection and sender details of one SMTP server. Several may exist: IsDefault marks
 * the default one, and IsDeleted keeps removed ones as rows.
 */
namespace QualityManagement.Data
{
    public class EmailSMTPSetting
    {
        public Guid Id { get; set; }
        public bool UseHttpsProtocol { get; set; }
        /// <summary>
        /// Optional, so the encryption type may stay unset.
        /// </summary>
        public string? EncryptionType { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public bool UseDefaultCredentials { get; set; }
        public bool FilterIpAddress { get; set; }
        public string EmailServerUserName { get; set; }
        public string EmailServerPassword { get; set; }
        public string? FromEmail { get; set; }
        public string? FromName { get; set; }
        public bool IsDefault { get; set; }
        public bool IsDeleted { get; set; }
    }
}
