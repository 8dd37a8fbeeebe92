namespace QualityManagement.Helper
{
    /// <summary>The "JwtSettings" section of appsettings: how bearer tokens are signed and checked.</summary>
    public class JwtSettings
    {
        public string Key { get; set; }
        public string Issuer { get; set; }
        public string Audience { get; set; }
        public int MinutesToExpiration { get; set; }
    }
}
