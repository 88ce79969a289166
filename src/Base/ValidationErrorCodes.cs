namespace VALNEVIK.AccountRight.API.Core.Base
{
    /// <summary>
    /// Codes of the validation errors reported for request bodies.
    /// </summary>
    public enum ValidationErrorCodes
    {
        /// <summary>
        /// A Uri value in the body is malformed.
        /// </summary>
        InvalidUriValue
    }
}
