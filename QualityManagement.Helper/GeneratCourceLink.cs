namespace QualityManagement.Helper
{
    /// <summary>The link under which an employee opens an assigned course without logging in.</summary>
    public static class GeneratCourceLink
    {
        public static string GenerateLink(string value) => value.Replace("-", string.Empty).ToLowerInvariant();
    }
}
