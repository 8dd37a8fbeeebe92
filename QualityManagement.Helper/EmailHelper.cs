using System.Net;
using System.Net.Mail;

namespace QualityManagement.Helper
{
    /// <summary>What an e-mail is and the SMTP server that sends it.</summary>
    public class SendEmailSpecification
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string? EncryptionType { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string FromAddress { get; set; }
        public string? FromName { get; set; }
        public string ToAddress { get; set; }
        public string? CCAddress { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    /// <summary>
    /// Sends an HTML e-mail through SMTP; To and CC may list several addresses (comma or semicolon).
    /// An EncryptionType of "ssl" or "tls" makes the connection secure; credentials go only with a
    /// user name.
    /// </summary>
    public class EmailHelper
    {
        public async Task SendEmail(SendEmailSpecification specification)
        {
            using var message = new MailMessage
            {
                From = new MailAddress(specification.FromAddress, specification.FromName),
                Subject = specification.Subject,
                Body = specification.Body,
                IsBodyHtml = true
            };
            foreach (var address in Addresses(specification.ToAddress))
            {
                message.To.Add(address);
            }
            foreach (var address in Addresses(specification.CCAddress))
            {
                message.CC.Add(address);
            }
            using var client = new SmtpClient(specification.Host, specification.Port)
            {
                EnableSsl = specification.EncryptionType?.ToLowerInvariant() is "ssl" or "tls"
            };
            if (!string.IsNullOrEmpty(specification.UserName))
            {
                client.Credentials = new NetworkCredential(specification.UserName, specification.Password);
            }
            await client.SendMailAsync(message);
        }

        private static IEnumerable<string> Addresses(string? addresses) =>
            (addresses ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    }
}
