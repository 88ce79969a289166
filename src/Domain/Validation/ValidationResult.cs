namespace VALNEVIK.AccountRight.API.Core.Domain.Validation
{
    using System;
    using VALNEVIK.AccountRight.API.Core.Base;

    /// <summary>
    /// The result of one validation check: its error and its severity.
    /// </summary>
    [Serializable]
    public class ValidationResult
    {
        public ValidationResult(ValidationErrorCodes errorCode, string additionalDetails, Severity severity)
        {
            Error = new ValidationError { ErrorCode = errorCode, AdditionalDetails = additionalDetails };
            Severity = severity;
        }

        public ValidationError Error { get; private set; }

        public Severity Severity { get; private set; }
    }

    /// <summary>
    /// A validation error code with its details, such as the path of the member in error.
    /// </summary>
    [Serializable]
    public class ValidationError
    {
        public ValidationErrorCodes ErrorCode { get; set; }

        public string AdditionalDetails { get; set; }
    }
}
