namespace QualityManagement.MediatR
{
    /// <summary>Checks that the validators share.</summary>
    public static class ValidatorHelper
    {
        public static bool GuidNotEmpty(Guid id)
        {
            return id != Guid.Empty;
        }
    }
}
