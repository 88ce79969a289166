namespace VALNEVIK.AccountRight.API.Core.Base
{
    /// <summary>
    /// How severe a validation result is.
    /// </summary>
    public enum Severity
    {
        Error
    }
}
