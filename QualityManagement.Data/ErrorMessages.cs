/*
 * Each text is const, so it can be an attribute argument and is copied into every assembly that
 * uses it at compile time; an edit reaches those assemblies only when they are rebuilt.
 */
namespace QualityManagement.Data
{
    /// <summary>The messages that the requests' validation attributes give.</summary>
    public static class ErrorMessages
    {
        public const string useHttpsProtocolRequirErrKey = "Use HTTPS protocol is required.";
        public const string emailHostRequireErrKey = "Email host is required.";
        public const string emialPortRequireErrKey = "Email port is required.";
        public const string useDefaultCredentialsRequiredErrKey = "Use default credentials is required.";
        public const string filterIpAddressRequiredErrKey = "Filter IP address is required.";
        public const string emailServerUserNameRequiredErrKey = "Email server user name is required.";
        public const string emailServerPasswordRequiredErrKey = "Email server password is required.";
    }
}
